/*
 * Decodes byte-pair-encoded data: a 4-byte big-endian output size and a 2-byte block size, then
 * blocks that each start with a 2-byte header. The header's top bit says a pair table follows and
 * its low 15 bits give the body length. decode reads each block's body and pair table into the
 * fields, and decodeBlock expands them, with the result appended to the output array.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BPE
{
	private const int PAIRCODE_BUFFSIZE = 256;
	private const int BLOCK_SIZE = 4096;

	private int[] pairTable1 = new int[PAIRCODE_BUFFSIZE];
	private int[] pairTable2 = new int[PAIRCODE_BUFFSIZE];
	private int[] workbuf = new int[0];

	private int unsignedByte(int value)
	{
	  return value & 0xff;
	}

	/// <summary>
	/// Expands workbuf[0..bodySize) with a stack: a code is a literal byte when pairTable1 maps it
	/// to itself, otherwise its right half is pushed and its left half is expanded first. Example:
	/// with 200→(65,66), body [200] emits 65 then 66.
	/// </summary>
	private byte[] decodeBlock(int blockSize, int bodySize)
	{
		List<byte> buffer = new List<byte>();

	    Stack<int> pairs = new Stack<int>();

	    int i = 0;
	    while (i < bodySize || pairs.Count != 0) {
	      int code;
	      if (pairs.Count == 0) {
	        code = workbuf[i++];
	      } else {
	        code = pairs.Pop();
	      }

	      while (true) {
	        if (code == pairTable1[code]) {
	          buffer.Add((byte)code);
	          break;
	        }

	        pairs.Push(pairTable2[code]);
	        code = pairTable1[code];
	      }
	    }

	    return buffer.ToArray();
	}

	public byte[] decode(byte[] source)
	{
		int ip = 0;

		// ビッグエンディアンで格納されているため、バイト配列から手動でintに変換する
		int originalSize = unsignedByte(source[ip++]);
		originalSize = (originalSize << 8) + unsignedByte(source[ip++]);
		originalSize = (originalSize << 8) + unsignedByte(source[ip++]);
		originalSize = (originalSize << 8) + unsignedByte(source[ip++]);

		var buffer = new byte[originalSize];
		int dp = 0;

   		int blockSize = unsignedByte(source[ip++]);
		blockSize = (blockSize << 8) + unsignedByte(source[ip++]);
   		workbuf = new int[blockSize + 16];

		while (ip < source.Length) {

			// u16型は2バイト
			int blockHeader = unsignedByte(source[ip++]) & 0xff;
			blockHeader = (blockHeader << 8) + unsignedByte(source[ip++]);

			int modeBit = (blockHeader >> 15) & 0x01;

			// 最上位ビットは解析用ビットなので除く
			int bodySize = blockHeader & 0x7fff;

			// 前のブロックの情報をクリア
			Array.Clear(workbuf, 0, workbuf.Length);

			// BPEエンコードされていない生データ
			for (int i = 0; i < bodySize; ++i) {
				workbuf[i] = unsignedByte(source[ip++]);
			}

			// Pair tables are reset for each block, so every code is a literal unless this block's
			// table redefines it.
			for (int i = 0; i < pairTable1.Length; ++i) {
				pairTable1[i] = i;
			}
			Array.Clear(pairTable2, 0, pairTable2.Length);

			if (modeBit > 0) {
				int pairCount = unsignedByte(source[ip++]);
				for (int j = 0; j < pairCount; ++j) {
					int pairCode = unsignedByte(source[ip++]);
					pairTable1[pairCode] = unsignedByte(source[ip++]);
					pairTable2[pairCode] = unsignedByte(source[ip++]);
				}
			}

			var decoded = decodeBlock(blockSize, bodySize);
			
			Array.Copy(decoded, 0, buffer, dp, decoded.Length);
			dp += decoded.Length;
		}
		return buffer;
	}
}
