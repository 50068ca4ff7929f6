/*
 * Moves the tutorial background panel through three phases on request: sliding in from the left, a
 * 3.6 second timed hold, and sliding out to the right. Each Start method queues its steps into the
 * inherited sequence, queues a matching finish handler and sets next. Update runs one queued
 * handler each time NextAction returns true, and each handler sends a completion message to the
 * root controller. StoreRootController must be called before any handler runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial01BackController : CutScequencer {

	private GameObject rootController;
	private Queue<UnityEngine.Events.UnityAction> nextAction;
	
	public Tutorial01BackController() {}

	/// <summary>
	/// The action queue must exist before Update polls it, and the panel starts off-screen at x
	/// -640.
	/// </summary>
	private void Start() {
		this.nextAction = new Queue<UnityEngine.Events.UnityAction>();

		this.InitializePosition();
	}
	
	private void Update () {
		// Handlers run in the order their phases were requested.
		bool action = this.NextAction();
		if (action) {
			UnityEngine.Events.UnityAction actionHandler = this.nextAction.Dequeue();
			actionHandler();
		}
	}

	private void InitializePosition() {
		RectTransform rect = this.GetComponent<RectTransform>();
		rect.localPosition = new Vector3(-640.0f, 0.0f, 0.0f);
	}

	public void StoreRootController(GameObject go) {
		this.rootController = go;
	}

	public void StartMoveIn() {
		
		// InitMoveIn snaps the panel back to x -640 before Seq1 slides it to 0, so a repeated
		// move-in also starts from the left.
		this.sequence.Enqueue(this.InitMoveIn);
		this.sequence.Enqueue(this.Seq1);
		
		this.nextAction.Enqueue(this.OnMoveInFinished);
		
		this.next = true;
	}
	
	public void OnMoveInFinished() {
		this.rootController.SendMessage("OnMoveInCompleted");
	}

	public void StartAnimation() {
		
		this.sequence.Enqueue(this.Seq2);
		
		this.nextAction.Enqueue(this.OnAnimationFinished);
		
		this.next = true;
	}
	
	public void OnAnimationFinished() {
		this.rootController.SendMessage("OnDirectionFinished");
	}
	
	public void StartMoveOut() {
		
		this.sequence.Enqueue(this.Seq3);
		
		this.nextAction.Enqueue(this.OnMoveOutFinished);
		
		this.next = true;
	}
	
	public void OnMoveOutFinished() {
		this.rootController.SendMessage("OnMoveOutCompleted");
	}
#region Delegates
	
	private void InitMoveIn() {
		this.InitializePosition();
		// Sets next directly because this step starts no tween whose callback would call
		// OnPhaseFinished.
		next = true;
	}
	
	private void Seq1() {
		UnityEngine.UI.TweenPos.Tween(this.gameObject, 0.24f, new Vector3(-640.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.EaseOut, OnPhaseFinished, UnityEngine.UI.CSpace.Anchored);
	}
	
	private void Seq2() {
		// The hold is a 3.6 second function tween. Its per-frame Progress does nothing, so only
		// its completion callback has an effect.
		UnityEngine.UI.TweenFunction.Tween(this.gameObject, 3.6f, this.Progress, OnPhaseFinished);
	}

	private void Seq3() {
		// The move-out slides from x 0 to x 640 over 0.24 seconds.
		UnityEngine.UI.TweenPos.Tween(this.gameObject, 0.24f, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(640.0f, 0.0f, 0.0f), UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.EaseOut, OnPhaseFinished, UnityEngine.UI.CSpace.Anchored);
	}
	
	public void Progress(float t) {}
#endregion
}
