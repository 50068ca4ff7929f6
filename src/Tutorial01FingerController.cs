/*
 * Fades the tutorial finger image in and out on request using the inherited sequence. Start makes
 * the image transparent and creates the action queue. StartAnimation queues a 0.12 second fade-in
 * and StartMoveOut a 0.12 second fade-out, each paired with a handler that Update runs when
 * NextAction returns true. Both handlers have empty bodies, so the controller stored by
 * StoreRootController receives no messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial01FingerController : CutScequencer {

	private GameObject rootController;
	private Queue<UnityEngine.Events.UnityAction> nextAction;
	
	public Tutorial01FingerController() {}

	private void Start() {
		this.nextAction = new Queue<UnityEngine.Events.UnityAction>();
		
		Image image = this.GetComponent<Image>();
		image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}
	
	private void Update () {
		bool action = this.NextAction();
		if (action) {
			UnityEngine.Events.UnityAction actionHandler = this.nextAction.Dequeue();
			actionHandler();
		}
	}

	public void StoreRootController(GameObject go) {
		this.rootController = go;
	}
	
	public void StartAnimation() {
		
		this.sequence.Enqueue(this.Seq1);
		
		this.nextAction.Enqueue(this.OnAnimationFinished);
		
		this.next = true;
	}
	
	public void OnAnimationFinished() {
	}

	private void Seq1() {
		Image image = this.GetComponent<Image>();
		// Alpha is reset to 0 before the fade, so a repeated animation also starts from invisible.
		image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		UnityEngine.UI.TweenAlpha.Tween(this.gameObject, 0.12f, 0.0f, 1.0f, this.OnAnimationFinished);
	}
	
	public void StartMoveOut() {
		
		this.sequence.Enqueue(this.Seq2);
		
		this.nextAction.Enqueue(this.OnMoveOutFinished);
		
		this.next = true;
	}
	
	public void OnMoveOutFinished() {
	}

	private void Seq2() {
		UnityEngine.UI.TweenAlpha.Tween(this.gameObject, 0.12f, 1.0f, 0.0f, this.OnAnimationFinished);
	}
}
