/*
 * Base lifecycle for a cut actor: start, move in, show, finish, move out. Steps inside the actor
 * go through SendMessage("Ignite", {state, event}) to any listening component on the same
 * GameObject, while readiness and move-out completion are reported to the "Game Controller"
 * object. Subclasses override the empty hooks.
 */
using UnityEngine;

public class DirectionActor : MonoBehaviour
{
	protected string content_;
	protected GameObject gameController_;
	protected RectTransform ownRect_;

	// Use this for initialization
	void Start ()
	{
		// Found by name; if absent it stays null and the controller notifications are skipped.
		gameController_ = GameObject.Find ("Game Controller");
		ownRect_ = gameObject.GetComponent<RectTransform> ();
		Helper.HideContent (gameObject);
	}

	protected virtual void LoadResources (string content)
	{
	}

	public virtual void StartDirection (string content)
	{
		content_ = content;
		LoadResources (content_);
		// DontRequireReceiver keeps this silent when nothing on this GameObject handles Ignite.
		SendMessage ("Ignite", new string[]{ "FSM", "READY TO START" }, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnReadied ()
	{
		if (gameController_ != null) {
			gameController_.SendMessage ("OnDirectionReadied", gameObject);
		}
	}

	public virtual void ActMoveIn (float value)
	{
	}

	public virtual void OnMoveInCompleted ()
	{
		SendMessage ("Ignite", new string[]{ "SHOW CUT", "SHOW CUT WAITING" }, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnDirectionBegan ()
	{
	}

	public virtual void OnDirectionFinished ()
	{
		SendMessage ("Ignite", new string[]{ "FSM", "MOVE OUT" }, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnDirectionProgressed (float value)
	{
	}

	public virtual void ActMoveOut (float value)
	{
	}

	public virtual void OnMoveOutCompleted ()
	{
		if (gameController_ != null) {
			gameController_.SendMessage ("OnDirectionMoveOutCompleted", gameObject);
		}
	}
}
