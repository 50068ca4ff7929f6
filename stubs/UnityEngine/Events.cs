// Stand-in for Unity's UnityEvent: listeners added in code, and "persistent" ones that a scene wires (AddPersistentListener).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

	public abstract class UnityEventBase
	{
		List<Delegate> persistent = new List<Delegate>(), calls = new List<Delegate>();
		List<UnityEventCallState> states = new List<UnityEventCallState>();

		public void RemoveAllListeners() => calls.Clear();
		public int GetPersistentEventCount() => persistent.Count;
		public void SetPersistentListenerState(int index, UnityEventCallState state) => states[index] = state;

		protected void AddCall(Delegate call, bool inScene)
		{
			if (!inScene) {
				calls.Add(call);
				return;
			}
			persistent.Add(call);
			states.Add(UnityEventCallState.RuntimeOnly);
		}
		protected void RemoveCall(Delegate call) => calls.Remove(call);
		protected Delegate[] Targets() => persistent.Where((d, i) => states[i] != UnityEventCallState.Off).Concat(calls).ToArray();

		// A clone keeps the scene's listeners, moved to the cloned objects.
		internal UnityEventBase Clone(Func<object, object> remap)
		{
			var c = (UnityEventBase)MemberwiseClone();
			c.persistent = persistent.Select(d => d.Target is Object t && !ReferenceEquals(remap(t), t) ? Delegate.CreateDelegate(d.GetType(), remap(t), d.Method) : d).ToList();
			c.states = new List<UnityEventCallState>(states);
			c.calls = new List<Delegate>();
			return c;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => AddCall(call, false);
		public void AddPersistentListener(UnityAction call) => AddCall(call, true);
		public void RemoveListener(UnityAction call) => RemoveCall(call);
		public void Invoke()
		{
			foreach (UnityAction a in Targets()) a();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => AddCall(call, false);
		public void AddPersistentListener(UnityAction<T0> call) => AddCall(call, true);
		public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in Targets()) a(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Empty in this stub; Unity's UIBehaviour declares protected virtual Awake, OnEnable, Start,
	/// OnDisable, OnDestroy and IsActive.
	/// </summary>
	public class UIBehaviour : MonoBehaviour { }
}
