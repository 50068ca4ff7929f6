// Stand-in for Unity's small types: vectors, Rect, Color, Mathf, Random, Screen, Application, Debug, Resources, JsonUtility, assets, Animator, CanvasGroup, Canvas.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMax => x + width;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color clear => new Color(0f, 0f, 0f, 0f);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
	}

	public static class Random
	{
		public static float Range(float min, float max) => min + (float)Engine.random.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : Engine.random.Next(min, max);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 here; Unity reports the real screen size.
		/// </summary>
		public static int width => 720;
		public static int height => 1280;
	}

	public static class Application
	{
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("LUREGIRLS_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".luregirls", "client");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// Both only print a line here; Unity opens the URL or quits the application.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() => Console.WriteLine("Application.Quit");
	}

	public static class Debug
	{
		// the host runs a development build: its console is the log
		public static bool isDebugBuild => true;
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	// Reads the Resources folder beside the program.
	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(Root, path);
			// Only a TextAsset is ever made, so any other T gives null, and the path must match
			// the file's stored name, while Unity takes the path without the extension.
			return File.Exists(file) ? new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) } as T : null;
		}

		// A sheet is a folder: one sprite per file, named after it.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => new Sprite(Path.GetFileNameWithoutExtension(f)) { size = PngSize(f) } as T).ToArray();
		}

		static Vector2 PngSize(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			return b.Length < 24 ? new Vector2(0f, 0f) : new Vector2(BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20)));
		}
	}

	// Public fields only, like Unity's serializer.
	public static class JsonUtility
	{
		/// <summary>
		/// Private fields marked SerializeField are left out here, though Unity's JsonUtility
		/// writes them.
		/// </summary>
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };
		public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

		sealed class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
				=> objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList();
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; }
	}

	public class Sprite : Object
	{
		internal Vector2 size;
		public Sprite(string name) { this.name = name; }
	}

	public class Animator : Behaviour
	{
		public string lastTrigger { get; private set; }
		/// <summary>
		/// Only records the name here; Unity sets the trigger parameter on the controller.
		/// </summary>
		public void SetTrigger(string name) => lastTrigger = name;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class Canvas : Behaviour
	{
		/// <summary>
		/// Does nothing here; Unity rebuilds canvas layouts at once.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}
}
