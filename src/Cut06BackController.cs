/*
 * Slides a background panel in from x = 640 to the centre and later out to x = -640, telling the
 * root object when each slide ends. moveType remembers which slide is running, so Update sends
 * OnMoveInCompleted or OnMoveOutCompleted once the CutScequencer queue has drained.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cut06BackController : CutScequencer {
	private GameObject rootController = null;
	
	private int moveType = 0;
	
	// Update is called once per frame
	void Update () {
		bool dqFlag = NextAction();
		if (dqFlag) {
			if (moveType == 1) {
				// The flag is reset before reporting so that the same finish is reported only
				// once.
				moveType = 0;
				OnMoveInFinished();
			}
			if (moveType == 2) {
				moveType = 0;
				OnMoveOutFinished();
			}
		}
	}
	
	public void StoreRootController(GameObject go) {
		rootController = go;
	}
	
	public void StartMoveIn() {
		moveType = 1;
		sequence.Enqueue(InitMoveIn);
		sequence.Enqueue(Seq1);
		next = true;
	}
	
	public void OnMoveInFinished() {
		rootController.SendMessage("OnMoveInCompleted");
	}
	
	public void StartMoveOut() {
		moveType = 2;
		sequence.Enqueue(Seq2);
		next = true;
	}
	
	public void OnMoveOutFinished() {
		rootController.SendMessage("OnMoveOutCompleted");
	}
	
	void InitMoveIn() {
		RectTransform rt = GetComponent<RectTransform>();
		rt.localPosition = new Vector3(640, 0, 0);
		// This step has no tween to call OnPhaseFinished, so it advances the queue itself; without
		// this line Seq1 would never start.
		next = true;
	}
	
	void Seq1() {
		TweenPos.Tween(gameObject, 0.24f, new Vector3(640, 0, 0), new Vector3(0, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
	
	void Seq2() {
		TweenPos.Tween(gameObject, 0.24f, new Vector3(0, 0, 0), new Vector3(-640, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
}
