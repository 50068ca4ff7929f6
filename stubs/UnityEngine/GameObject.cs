// Stand-in for Unity's GameObject, Component, MonoBehaviour and Transform/RectTransform: the object tree, components, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal GameObject up;
		internal readonly List<GameObject> kids = new List<GameObject>();
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, keep;

		public GameObject(string name)
		{
			this.name = name;
			// Unity gives a new GameObject a plain Transform; here every object gets a
			// RectTransform, which transform returns as comps[0].
			Attach(new RectTransform());
			lock (Engine.gate) Engine.top.Add(this);
		}

		/// <summary>
		/// Any string is accepted here, while Unity throws when a tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform => (Transform)comps[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (up == null || up.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable and OnDisable on the components.
		/// </summary>
		public void SetActive(bool value) => active = value;

		internal List<GameObject> Siblings => up != null ? up.kids : Engine.top;
		internal GameObject[] Kids() { lock (Engine.gate) return kids.ToArray(); }
		internal Component[] Components() { lock (Engine.gate) return comps.ToArray(); }
		internal Component Attach(Component c)
		{
			c.go = this;
			lock (Engine.gate) comps.Add(c);
			return c;
		}
		internal IEnumerable<GameObject> Tree(bool activeOnly)
		{
			if (activeOnly && !active) yield break;
			yield return this;
			foreach (GameObject k in Kids())
				foreach (GameObject g in k.Tree(activeOnly)) yield return g;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
			Engine.Message(c, "Awake");
			return c;
		}
		public T GetComponent<T>() => Components().OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => Components().FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => Components().OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.Components()).OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> Engine.Send(new[] { this }, "SendMessage", methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> Engine.Send(Tree(true), "BroadcastMessage", methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

		public static GameObject Find(string name) => Engine.All(true).FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All(true).Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		internal override bool Dead => destroyed || go.destroyed;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> go.BroadcastMessage(methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, null, options);
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) => Debug.Log(message);

		// Runs the named IEnumerator method up to its first yield, then on from frame to frame.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Methods(GetType(), methodName)
				.FirstOrDefault(x => x.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = (IEnumerator)Engine.Call(m, this, null) };
			Engine.Resume(co);
			return co;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent => go.up?.transform;
		public Vector3 position {
			// Adds the parent's position only; Unity also applies the parents' rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// By name or by "a/b/c" path, inactive children too.
		public Transform Find(string n)
		{
			GameObject g = go;
			foreach (string part in n.Split('/')) {
				g = g.Kids().FirstOrDefault(k => k.name == part);
				if (g == null) return null;
			}
			return g.transform;
		}
		public Transform FindChild(string n) => Find(n);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			lock (Engine.gate) {
				go.Siblings.Remove(go);
				go.up = p?.go;
				go.Siblings.Add(go);
			}
			if (worldPositionStays) position = world;
		}
		public void SetAsFirstSibling()
		{
			lock (Engine.gate) {
				go.Siblings.Remove(go);
				go.Siblings.Insert(0, go);
			}
		}
		public IEnumerator GetEnumerator() => go.Kids().Select(k => k.transform).ToArray().GetEnumerator();
	}

	// rect: sized by sizeDelta around the pivot.
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Ignores the anchors: in Unity the size also grows with the parent's rect when anchorMin
		/// and anchorMax differ.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}
