/*
 * Plays the tutorial-style cut with the bgm08 track, reporting action "cut04" to the direction
 * controller. The back slide-in starts the girl, the girl's finish sends the back panel and the
 * girl out, and the back slide-out stops the looping fore panel and hides the cut.
 */
using UnityEngine;
using System.Collections.Generic;

// McTct001
public class CutType4 : DirectionActor {
	public GameObject backBack = null;
	public GameObject backFore = null;
	public GameObject girl = null;
	
	private string order = null;
	
	protected override void LoadResources(string content) {
		order = content;
	}
	
	public override void StartDirection(string content) {
		content_ = content;
		LoadResources(content_);
		
		Helper.ShowContent(gameObject);
		
		// Each child is given the root controller by name just before it starts.
		backBack.SendMessage("StoreRootController", gameObject);
		backBack.SendMessage("StartMoveIn");

		backFore.SendMessage("StoreRootController", gameObject);
		backFore.SendMessage("StartAnimation");
		
		// The girl only gets the root here; it does not start until OnMoveInCompleted arrives from
		// the back panel.
		girl.SendMessage("StoreRootController", gameObject);

		SoundController.Instance.PlayBGMById("bgm08");
	}
	
	public override void OnMoveInCompleted() {
		girl.SendMessage("StartAnimation");
	}
	
	public override void OnDirectionFinished() {
		backBack.SendMessage("StartMoveOut");
		girl.SendMessage("StartMoveOut");

		GameObject director = DirectionController.Instance.gameObject;
		if (director != null) {
			Dictionary<string, object> dic = new Dictionary<string, object>();
            // The object and the action name travel together in one dictionary because SendMessage
            // passes a single argument.
            dic.Add("gObj", gameObject);
            dic.Add("action", "cut04");
			director.SendMessage("OnDirectionSucceeded", dic);
		}
	}
	
	public override void OnMoveOutCompleted() {
		backFore.SendMessage("OnMoveOutCompleted");
		Helper.HideContent(gameObject);
		base.OnMoveOutCompleted();
	}
}
