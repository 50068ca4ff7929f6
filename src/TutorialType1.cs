/*
 * Plays tutorial 01 through two child objects instead of the base FSM steps. StartDirection shows
 * the content, passes this GameObject to the children through StoreRootController and starts
 * backBack's move-in. Messages sent back to this actor then start both animations, then both
 * move-outs together with a success report, and finally hide the content.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialType1 : DirectionActor
{
	public GameObject backBack;
	public GameObject finger;
	string signature = "tutorial01";
	protected override void LoadResources (string content)
	{
	}
		
	public override void StartDirection (string content)
	{
		content_ = content;
		LoadResources (content_);
		Helper.ShowContent (gameObject);
		BroadcastMessage ("StoreRootController", gameObject);
		backBack.SendMessage ("StartMoveIn");
	}
		
	public override void OnMoveInCompleted ()
	{
		backBack.SendMessage ("StartAnimation");
		finger.SendMessage ("StartAnimation");
	}

	public override void OnDirectionFinished ()
	{
		backBack.SendMessage ("StartMoveOut");
		finger.SendMessage ("StartMoveOut");

		GameObject dc = DirectionController.Instance.gameObject;
		if (dc != null) {
			Dictionary<string, object> dic = new Dictionary<string, object> ();
			dic.Add ("gObj", gameObject);
			// CoinContainer prices this action from its coin table.
			dic.Add ("action", signature);
			dc.SendMessage ("OnDirectionSucceeded", dic);
		}
	}

	public override void OnMoveOutCompleted ()
	{
		Helper.HideContent (gameObject);
		base.OnMoveOutCompleted ();
	}
}
