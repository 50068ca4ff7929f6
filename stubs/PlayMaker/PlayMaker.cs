// Stand-in for PlayMaker's runtime: the types the game's action names, and a PlayMakerFSM that runs the handlers a scene gives it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; } = new Fsm();
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		/// <summary>
		/// Empty here; in PlayMaker it marks the action finished.
		/// </summary>
		public void Finish() { }
	}

	public class Fsm
	{
		/// <summary>
		/// Does nothing here; in PlayMaker this fires the event on the state machine.
		/// </summary>
		public void Event(FsmEvent fsmEvent) { }
	}

	public class FsmEvent { }

	public class FsmFloat
	{
		public float Value { get; set; }
	}

	public class FsmBool
	{
		public bool Value { get; set; }
	}

	public enum ActionCategory { Tween }
	public enum UIHint { Variable }

	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	public sealed class RequiredFieldAttribute : Attribute { }

	public sealed class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint) { }
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName;
	readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();
	readonly Dictionary<string, float> floats = new Dictionary<string, float>();

	public void On(string eventName, Action handler)
	{
		handlers.TryGetValue(eventName, out Action before);
		handlers[eventName] = before + handler;
	}

	public void SendEvent(string eventName)
	{
		if (handlers.TryGetValue(eventName, out Action handler)) handler();
	}

	public void SetFloat(string variable, float value) => floats[variable] = value;
	public float GetFloat(string variable) => floats.TryGetValue(variable, out float value) ? value : 0f;
}
