/*
 * Parses each input line into one command and drives the loaded scene with it. wait hands a time
 * to the engine. tap and type find an object by path and go through Engine.Run with a message or
 * with typing. show prints object trees with what each object displays, and scene prints the scene
 * name. Find matches a root by name and then walks child names, and Child picks the n-th sibling
 * of a name. FindPath lets names hold spaces by trying the longest run of words first. Unknown
 * commands, objects, methods and fields are reported as "Error:" lines on the output.
 */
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
		// Empty entries are dropped, so runs of spaces count as one; a blank line or one starting
		// with # does nothing.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return;
		}
		switch (words[0]) {
		case "wait":
			// With no time given the wait is 0 seconds; the invariant culture makes "0.5" parse
			// the same in any locale.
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
				// The rest of the line, spaces included, is one path, so "show Canvas/Start
				// Button" looks up a single object named "Start Button".
				GameObject go = Find(string.Join(" ", words, 1, words.Length - 1));
				if (go == null) {
					output.WriteLine("Error: no object " + string.Join(" ", words, 1, words.Length - 1));
				} else {
					Show(go.transform, 0, output);
				}
			} else {
				// With no path, every active root is printed as its own tree at depth 0.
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

	// "A/B/C": the root named A (the first found), then its descendants by path; "B#2" is the second B among its siblings.
	public static GameObject Find(string path)
	{
		// At most two parts: "A/B/C" gives the root name "A" and the rest "B/C".
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject root in Engine.roots) {
			if (root.name != parts[0]) {
				continue;
			}
			if (parts.Length == 1) {
				return root;
			}
			Transform child = root.transform;
			foreach (string part in parts[1].Split('/')) {
				// Once a step finds nothing, child stays null for the remaining parts, and the
				// loop goes on to the next root with the same name.
				child = child != null ? Child(child, part) : null;
			}
			if (child != null) {
				return child.gameObject;
			}
		}
		return null;
	}

	// "name", or "name#n": the n-th child of that name, counting from 1.
	static Transform Child(Transform parent, string part)
	{
		int hash = part.LastIndexOf('#'), n;
		// With no '#', or no number after it, the whole part goes to Transform.Find, so a name
		// that holds '#' still matches.
		if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out n)) {
			return parent.Find(part);
		}
		// "Item#2" keeps the children named "Item" in sibling order, skips one and takes the next;
		// a count past the end gives null.
		return parent.Cast<Transform>().Where(t => t.name == part.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
	}

	// The longest run of words from words[1] that names an object (names may hold spaces); its word count in used.
	static GameObject FindPath(string[] words, out int used)
	{
		// Counts down from all words after the command: "tap Main Menu OnTap" tries "Main Menu
		// OnTap", then "Main Menu", then "Main"; used ends at 0 when nothing matches.
		for (used = words.Length - 1; used > 0; used--) {
			GameObject go = Find(string.Join(" ", words, 1, used));
			if (go != null) {
				return go;
			}
		}
		return null;
	}

	// tap <object path> <method> [argument]: the message the scene's button sends.
	static void Tap(string[] words, TextWriter output)
	{
		int used;
		GameObject go = FindPath(words, out used);
		// At least one word must follow the path to serve as the method name.
		if (go == null || words.Length < used + 2) {
			output.WriteLine("Error: no object or method in " + string.Join(" ", words));
			return;
		}
		string method = words[used + 1];
		string argument = words.Length > used + 2 ? string.Join(" ", words, used + 2, words.Length - used - 2) : null;
		// Looks at public and non-public instance methods on every MonoBehaviour. One parameter is
		// required when an argument was given, none otherwise. This only checks that a receiver
		// exists and gives its parameter type; SendMessage makes the call.
		MethodInfo target = go.GetComponents<MonoBehaviour>()
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument != null ? 1 : 0));
		if (target == null) {
			output.WriteLine("Error: no method " + method + " on " + go.name);
			return;
		}
		if (argument == null) {
			Engine.Run(() => go.SendMessage(method));
			return;
		}
		// The argument text is converted to the first parameter's type of the method found, so "3"
		// becomes the int 3 for an int parameter.
		object value = Argument(target.GetParameters()[0].ParameterType, argument);
		Engine.Run(() => go.SendMessage(method, value));
	}

	// Words become the receiver's parameter: a number, a flag, text, or an object path for a component.
	static object Argument(System.Type type, string word)
	{
		// Components and GameObjects are given as object paths and resolved with Find; a path that
		// names nothing gives null.
		if (typeof(Component).IsAssignableFrom(type)) {
			GameObject go = Find(word);
			return go != null ? go.GetComponent(type) : null;
		}
		if (type == typeof(GameObject)) {
			return Find(word);
		}
		if (type == typeof(string[])) {
			// A string[] parameter gets the words split on single spaces, matching
			// FsmEventIgniter.Ignite's { FSM name, event name }.
			return word.Split(' ');
		}
		if (type == typeof(string) || type == typeof(object)) {
			return word;
		}
		// Other types go through Convert.ChangeType with the invariant culture: "true" gives a
		// bool and "1.5" a float.
		return Convert.ChangeType(word, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// type &lt;input field path&gt; &lt;text&gt;: the words after the path are joined by single
	/// spaces and typed into the object's InputField; no words give an empty string.
	/// </summary>
	static void Type(string[] words, TextWriter output)
	{
		int used;
		GameObject go = FindPath(words, out used);
		InputField field = go != null ? go.GetComponent<InputField>() : null;
		if (field == null) {
			output.WriteLine("Error: no input field in " + string.Join(" ", words));
			return;
		}
		string text = string.Join(" ", words, used + 1, words.Length - used - 1);
		Engine.Run(() => field.Type(text));
	}

	// The active tree, with what each object shows.
	static void Show(Transform t, int depth, TextWriter output)
	{
		// The line's suffix gathers, in order: quoted text with newlines written as \n, the sprite
		// name in brackets, the last animator trigger in angle brackets and a slider value in
		// parentheses.
		string shown = "";
		Text text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) {
			shown += " \"" + text.text.Replace("\n", "\\n") + "\"";
		}
		Image image = t.GetComponent<Image>();
		if (image != null && image.sprite != null) {
			shown += " [" + image.sprite.name + "]";
		}
		Animator animator = t.GetComponent<Animator>();
		if (animator != null && animator.lastTrigger != null) {
			shown += " <" + animator.lastTrigger + ">";
		}
		Slider slider = t.GetComponent<Slider>();
		if (slider != null) {
			shown += " (" + slider.value + ")";
		}
		RectTransform rect = t.GetComponent<RectTransform>();
		CanvasGroup cover = t.GetComponent<CanvasGroup>();
		// An object anchored at or past the top or right edge, or under a CanvasGroup with alpha
		// 0, is marked " (hidden)" and its children are not printed.
		bool hidden = rect.anchorMin.y >= 1f || rect.anchorMin.x >= 1f || (cover != null && cover.alpha == 0f);
		output.WriteLine(new string(' ', depth * 2) + t.name + shown + (hidden ? " (hidden)" : ""));
		if (hidden) {
			return;
		}
		// Only children whose own active flag is set are printed, in sibling order, two spaces
		// deeper per level.
		foreach (Transform child in t) {
			if (child.gameObject.activeSelf) {
				Show(child, depth + 1, output);
			}
		}
	}
}
