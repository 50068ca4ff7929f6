// Stand-in for Unity's Object: null-equality of destroyed objects, Destroy, DontDestroyOnLoad, FindObjectOfType, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		internal virtual bool Dead => destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.Dead, bn = (object)b == null || b.Dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		/// <summary>
		/// Walks up to the root and marks that; Unity works only on root objects and, for a child,
		/// logs a warning and keeps nothing.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			while (g.up != null) g = g.up;
			g.keep = true;
		}

		public static Object FindObjectOfType(Type type) => Engine.All(true).SelectMany(g => g.Components()).FirstOrDefault(type.IsInstanceOfType);

		// Deep clone: children, components, field values; references inside the template point into the clone.
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject top = CloneTree(src, null, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			top.name = src.name + "(Clone)";
			top.transform.localPosition = src.transform.position;
			// Awake goes to every component of the clone, inactive objects included; Unity calls
			// Awake only for objects active in the hierarchy.
			foreach (GameObject g in top.Tree(false))
				foreach (Component c in g.Components()) Engine.Message(c, "Awake");
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Component c in src.Components())
				if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (GameObject k in src.Kids()) CloneTree(k, g.transform, map);
			return g;
		}

		// Game classes: public fields, as Unity serializes them; the engine's own classes: all their state.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool all = t.Assembly == typeof(Object).Assembly;
				// Only public fields are copied for game classes; Unity's Instantiate also copies
				// private fields marked [SerializeField].
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
			if (v is UnityEventBase e) return e.Clone(x => Remap(x, map));
			if (v is IList l) {
				IList copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < l.Count; i++) {
					object x = Remap(l[i], map);
					if (i < copy.Count) copy[i] = x; else copy.Add(x);
				}
				return copy;
			}
			return v;
		}
	}
}
