// Replacement for the old class-based FlatBuffers C# runtime, handing on to Google.FlatBuffers.
using System;

namespace FlatBuffers
{
	public class ByteBuffer : Google.FlatBuffers.ByteBuffer
	{
		public ByteBuffer(byte[] buffer) : base(buffer) {}
	}

	public abstract class Table
	{
		protected int bb_pos;
		protected ByteBuffer bb;

		Google.FlatBuffers.Table Inner { get { return new Google.FlatBuffers.Table(bb_pos, bb); } }

		protected int __offset(int vtableOffset) { return Inner.__offset(vtableOffset); }
		protected int __indirect(int offset) { return Inner.__indirect(offset); }
		protected string __string(int offset) { return Inner.__string(offset); }
		protected int __vector_len(int offset) { return Inner.__vector_len(offset); }
		protected int __vector(int offset) { return Inner.__vector(offset); }
		protected ArraySegment<byte>? __vector_as_arraysegment(int offset) { return Inner.__vector_as_arraysegment(offset); }
	}

	public struct Offset<T> where T : class
	{
		public int Value;
		public Offset(int value) { Value = value; }
	}

	public struct StringOffset
	{
		public int Value;
		public StringOffset(int value) { Value = value; }
	}

	public struct VectorOffset
	{
		public int Value;
		public VectorOffset(int value) { Value = value; }
	}

	public class FlatBufferBuilder : Google.FlatBuffers.FlatBufferBuilder
	{
		public FlatBufferBuilder(int initialSize) : base(initialSize) {}

		public void StartObject(int numfields) { StartTable(numfields); }
		public int EndObject() { return EndTable(); }
		public new VectorOffset EndVector() { return new VectorOffset(base.EndVector().Value); }
		public new StringOffset CreateString(string s) { return new StringOffset(base.CreateString(s).Value); }
	}
}
