/*
 * Scrolls a foreground panel from x = 960 to 320 on a repeating 0.24-second linear tween. The
 * tween is kept in t1 so that OnMoveOutCompleted can destroy it and stop the loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cut06BackForeController : CutScequencer {
	private GameObject rootController = null;
	
	private TweenPos t1 = null;
	
	// Update is called once per frame
	void Update () {
		// This only advances queued steps; the drained result is ignored.
		NextAction();
	}
	
	public void StoreRootController(GameObject go) {
		rootController = go;
	}
	
	public void StartAnimation() {
		Init();
		sequence.Enqueue(Seq1);
		next = true;
	}
	
	public void OnMoveOutCompleted() {
		Destroy(t1);
	}
	
	void Init() {
		RectTransform rt = GetComponent<RectTransform>();
		rt.localPosition = new Vector3(960f, 0, 0);
	}
	
	void Seq1() {
		t1 = TweenPos.Tween(gameObject, 0.24f, new Vector3(960f, 0, 0), new Vector3(320f, 0, 0), TweenMain.Style.Loop, TweenMain.Method.Linear, OnPhaseFinished, CSpace.Anchored);
	}
}
