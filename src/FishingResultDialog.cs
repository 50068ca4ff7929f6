/*
 * Runs the fishing result dialog. LoadResources refreshes the child views by broadcast and queues
 * extra pages for achieved missions and level-ups, then the dialog fades and slides in on the
 * result page. Each close-button press shows the next queued page, missions before levelUp, and
 * when none remain the dialog fades and slides out to OnMoveOutCompleted. The close button stays
 * disabled while either tween runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using net.dallelin.luregirlsconverter.model;

public class FishingResultDialog : DirectionActor {
	public RectTransform dialogMover;
    public RectTransform coinView = null;
    Queue<string> contentQueue = new Queue<string>();
	
	protected override void LoadResources(string content) {
		// InventoryController 経由でミッション報告の欄にミッションの結果を反映させるようにしておく
		BroadcastMessage("RefreshFishingResultDialog", DirectionController.Instance, SendMessageOptions.DontRequireReceiver);

		// coinView に対してもミッションのチェックが走ったあとに RefreshCoinView が実行されることを期待する
		RewardCoin rcom = coinView.GetComponent<RewardCoin>();
		rcom.StartCounting(PlayRecord.Instance.playerProf.coin);
		
		PlayRecord pr = PlayRecord.Instance;
		// 達成ミッションがある場合
		if (pr.achievedMissions.Length > 0) {
			// ミッション報告の欄にミッションの結果を反映させるために実行する
			BroadcastMessage("RefreshMissionReport", SendMessageOptions.DontRequireReceiver);
			contentQueue.Enqueue("missions");
		}
		
		int playerLevel = pr.playerProf.level;
		// プレイヤーレベルが上がってない場合は 0 (非アクティブ) にする
		if (playerLevel <= DirectionController.Instance.prevPlayerLevel) {
			playerLevel = 0;
		}
		int lureLevel = Helper.LookupLure(pr.lures, pr.playerProf.lureId).level;
		// ルアーレベルが上がってない場合は 0 (非アクティブ) にする
		if (lureLevel <= DirectionController.Instance.prevLureLevel) {
			lureLevel = 0;
		}
		// A zero level tells receivers that the level did not rise. For example, player level 6
		// after 5 passes 6, while lure level 3 after 3 passes 0, which LureLevelUpContent takes as
		// its cue to deactivate.
		if ((0 < playerLevel) || (0 < lureLevel)) {
			// ルアーレベルの報告を更新するために実行する
			BroadcastMessage("RefreshPlayerLevelUpDescription", playerLevel, SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("RefreshLureLevelUpDescription", lureLevel, SendMessageOptions.DontRequireReceiver);
			contentQueue.Enqueue("levelUp");			
		}
	}
	
	public override void StartDirection(string content) {
		content_ = content;
		LoadResources(content_);
		// アニメーション開始前はいったん不可視にしておく
		Helper.HideContent(gameObject);
		
		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = 0;
		// Forces the layout to rebuild while the dialog is hidden and transparent, before the
		// first frame of the fade-in.
		Canvas.ForceUpdateCanvases();
		
		OnReadied();
	}
	
	public override void OnReadied() {
		// 鍵カッコ表示開始
		BroadcastMessage("SetResultDialogContent", "result", SendMessageOptions.DontRequireReceiver);
		
		BroadcastMessage("SetCloseButtonInteractable", false, SendMessageOptions.DontRequireReceiver);

		Helper.ShowContent(gameObject);
		TweenFunction.Tween(gameObject, 0.24f, 0.0f, 1.0f, ActMoveIn, OnMoveInCompleted);
	}
	
	/* アニメーション関連 */
	public override void ActMoveIn(float value) {
		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = value;
		value = 1.0f - value;
		// At value 0.25 the alpha is 0.25 and the dialog sits 360 units up; it reaches y = 0 at
		// value 1.
		float pos = 480 * value;
		dialogMover.localPosition = new Vector3(0, pos ,0);
	}
	
	public override void OnMoveInCompleted() {
		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = 1;
		BroadcastMessage("SetCloseButtonInteractable", true, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnCloseResultButtonPressed() {
		// Pages appear in the order LoadResources queued them; the result page was already shown
		// by OnReadied.
		if (0 < contentQueue.Count) {
			string message = contentQueue.Dequeue();
			BroadcastMessage("SetResultDialogContent", message, SendMessageOptions.DontRequireReceiver);
		}
		else {
			FinishResultDialog();
		}
	}
	
	public void FinishResultDialog() {
		BroadcastMessage("SetCloseButtonInteractable", false, SendMessageOptions.DontRequireReceiver);
		TweenFunction.Tween(gameObject, 0.24f, 0.0f, 1.0f, ActMoveOut, OnMoveOutCompleted);		
	}
	
	public override void ActMoveOut(float value) {
		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = 1.0f - value;
		
		// Rises by up to half the screen height; on a 1080-pixel screen, value 0.5 gives y = 270
		// with alpha 0.5.
		float pos = (Screen.height * 0.5f) * value;
		dialogMover.localPosition = new Vector3(0, pos ,0);
	}
}
