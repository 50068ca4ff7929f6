using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The commands a player gives: wait, tap, type, show, scene.
public static class Commands
{
	public static void Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return;
		}
		switch (words[0]) {
		case "wait":
			Engine.Wait(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 0f);
			break;
		case "tap":
			Tap(words, output);
			break;
		case "type":
			Type(words, output);
			break;
		case "show":
			if (words.Length > 1) {
				GameObject go = Find(words[1]);
				if (go == null) {
					output.WriteLine("Error: no object " + words[1]);
				} else {
					Show(go.transform, 0, output);
				}
			} else {
				foreach (GameObject root in Engine.roots) {
					if (root.activeSelf) {
						Show(root.transform, 0, output);
					}
				}
			}
			break;
		case "scene":
			output.WriteLine(Engine.sceneName);
			break;
		default:
			output.WriteLine("Error: unknown command " + words[0]);
			break;
		}
	}

	// "A/B/C": the root named A (the first found), then its descendants by path.
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject root in Engine.roots) {
			if (root.name != parts[0]) {
				continue;
			}
			if (parts.Length == 1) {
				return root;
			}
			Transform child = root.transform.Find(parts[1]);
			if (child != null) {
				return child.gameObject;
			}
		}
		return null;
	}

	// tap <object path> <method> [argument]: the message the scene's button sends.
	static void Tap(string[] words, TextWriter output)
	{
		string[] rest = words.Length > 2 ? words[2].Split(new[] { ' ' }, 2) : new string[0];
		GameObject go = words.Length > 1 ? Find(words[1]) : null;
		if (go == null || rest.Length == 0) {
			output.WriteLine("Error: no object " + (words.Length > 1 ? words[1] : ""));
			return;
		}
		string method = rest[0];
		MethodInfo target = go.GetComponents<MonoBehaviour>()
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (rest.Length > 1 ? 1 : 0));
		if (target == null) {
			output.WriteLine("Error: no method " + method + " on " + words[1]);
			return;
		}
		if (rest.Length == 1) {
			Engine.Run(() => go.SendMessage(method));
			return;
		}
		object value = Argument(target.GetParameters()[0].ParameterType, rest[1]);
		Engine.Run(() => go.SendMessage(method, value));
	}

	// Words become the receiver's parameter: a number, a flag, text, or an object path for a component.
	static object Argument(System.Type type, string word)
	{
		if (typeof(Component).IsAssignableFrom(type)) {
			GameObject go = Find(word);
			return go != null ? go.GetComponent(type) : null;
		}
		if (type == typeof(GameObject)) {
			return Find(word);
		}
		if (type == typeof(string[])) {
			return word.Split(' ');
		}
		if (type == typeof(string) || type == typeof(object)) {
			return word;
		}
		return Convert.ChangeType(word, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void Type(string[] words, TextWriter output)
	{
		GameObject go = words.Length > 1 ? Find(words[1]) : null;
		InputField field = go != null ? go.GetComponent<InputField>() : null;
		if (field == null) {
			output.WriteLine("Error: no input field " + (words.Length > 1 ? words[1] : ""));
			return;
		}
		string text = words.Length > 2 ? words[2] : "";
		Engine.Run(() => field.Type(text));
	}

	// The active tree, with what each object shows.
	static void Show(Transform t, int depth, TextWriter output)
	{
		string shown = "";
		Text text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) {
			shown += " \"" + text.text.Replace("\n", "\\n") + "\"";
		}
		Image image = t.GetComponent<Image>();
		if (image != null && image.sprite != null) {
			shown += " [" + image.sprite.name + "]";
		}
		Slider slider = t.GetComponent<Slider>();
		if (slider != null) {
			shown += " (" + slider.value + ")";
		}
		RectTransform rect = t.GetComponent<RectTransform>();
		bool hidden = rect.anchorMin.y >= 1f || rect.anchorMin.x >= 1f;
		output.WriteLine(new string(' ', depth * 2) + t.name + shown + (hidden ? " (hidden)" : ""));
		if (hidden) {
			return;
		}
		foreach (Transform child in t) {
			if (child.gameObject.activeSelf) {
				Show(child, depth + 1, output);
			}
		}
	}
}
