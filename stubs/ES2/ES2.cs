// Stand-in for Easy Save 2: one file per name in persistentDataPath (a JSON object of tag -> string).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class ES2
{
	static readonly object sync = new object();

	// "p.bytes?encrypt=true&...&tag=user" -> file path and tag
	static string Parse(string identifier, out string tag)
	{
		string[] parts = identifier.Split('?');
		tag = "";
		if (parts.Length > 1)
			foreach (string p in parts[1].Split('&'))
				if (p.StartsWith("tag=")) tag = p.Substring(4);
		return Path.Combine(Application.persistentDataPath, parts[0]);
	}

	static Dictionary<string, string> Read(string path)
	{
		return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
	}

	public static void Save<T>(T param, string identifier)
	{
		lock (sync) {
			string tag;
			string path = Parse(identifier, out tag);
			Dictionary<string, string> all = Read(path);
			// Only strings can be saved: any other T throws InvalidCastException here, unlike Easy
			// Save 2, which saves many types.
			all[tag] = (string)(object)param;
			File.WriteAllText(path, JsonConvert.SerializeObject(all));
		}
	}

	public static T Load<T>(string identifier)
	{
		lock (sync) {
			string tag;
			return (T)(object)Read(Parse(identifier, out tag))[tag];
		}
	}

	public static bool Exists(string identifier)
	{
		lock (sync) {
			string tag;
			return Read(Parse(identifier, out tag)).ContainsKey(tag);
		}
	}
}
