/*
 * Animates the character panel of a story cut: it slides in from x = 960 to the centre, holds
 * there, and later slides out to x = -960, telling a root object when the entrance is done. Start
 * sizes and places the portrait of the player's current lure. StoreRootController must come before
 * StartAnimation so that Init has already put the panel at the x that Seq1 starts from. The tween
 * steps then advance one per OnPhaseFinished through the CutScequencer queue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class Cut05CharController : CutScequencer {
	const float STAGE_WING_START_X = 960;
	const float STAGE_WING_START_Y = 0;
	const float STAGE_WING_END_X = -960;
	const float STAGE_WING_END_Y = 0;
	
	private GameObject rootController = null;
	
	private Queue<UnityAction> nextAction = null;

	// Use this for initialization
	void Start () {
		// Callbacks here run only after the tween queue has drained, and Update takes at most one
		// of them per frame.
		nextAction = new Queue<UnityAction>();

		// キャラクターはストーリー構成として必ず出現するのでそのどちらかはnullになることはない
		Transform character = transform.FindChild("Character");
		if (character != null) {
			PlayRecord pr = PlayRecord.Instance;
			Image image = character.GetComponent<Image>();
			image.sprite = CharacterUtil.Instance.LoadPortrait(pr.playerProf.lureId);
			image.SetNativeSize();
			RectTransform bg = GetComponent<RectTransform>();
			float bgHeight = bg.rect.height * 0.5f;
			RectTransform rt = character.GetComponent<RectTransform>();
			float yOffset = CharacterUtil.Instance.GetDisplayOffset("cut05", pr.playerProf.lureId);
			// Lowers the portrait by half of this object's rect height and raises it by the
			// per-lure offset; for example, height 1080 and offset 100 give y = -440.
			rt.localPosition = new Vector3(0.0f, yOffset - bgHeight, 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// NextAction returns true only when a step has finished with no step left, so
		// OnAnimationFinished runs one frame after Seq2 ends; after Seq5 the callback queue is
		// empty and nothing more runs.
		if (NextAction() && nextAction.Count > 0) {
			UnityAction action = nextAction.Dequeue();
			action();
		}
	}
	
	public void StoreRootController(GameObject go) {
		rootController = go;
		Init();
	}
	
	public void StartAnimation() {
		sequence.Enqueue(Seq1);
		sequence.Enqueue(Seq2);
		nextAction.Enqueue(OnAnimationFinished);
		next = true;
	}
	
	public void OnAnimationFinished() {
		rootController.SendMessage("OnDirectionFinished");
	}
	
	public void StartMoveOut() {
		sequence.Enqueue(Seq5);
		next = true;
	}
	
	void Init() {
		RectTransform rt = GetComponent<RectTransform>();
		rt.localPosition = new Vector3(STAGE_WING_START_X, 0, 0);
	}
	
	void Seq1() {
		TweenPos.Tween(gameObject, 0.48f, new Vector3(STAGE_WING_START_X, 0, 0), new Vector3(0, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
	
	void Seq2() {
		// The start and end points are the same, so this step only holds the panel still for 0.72
		// seconds before the next step.
		TweenPos.Tween(gameObject, 0.72f, new Vector3(0, 0, 0), new Vector3(0, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
	
	void Seq5() {
		TweenPos.Tween(gameObject, 0.24f, new Vector3(0, 0, 0), new Vector3(STAGE_WING_END_X, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
}
