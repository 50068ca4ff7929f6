/*
 * Animates the character panel of the tutorial cut. It enters from x = 960 at 1.5 times scale,
 * pauses, shrinks to 0.45 while rising to y = 60, pauses again, and later slides out to the left.
 * StoreRootController must run first, because Init sets the start position and scale that the
 * first tweens expect. The steps then advance through CutScequencer's queue, and once they drain,
 * Update runs OnAnimationFinished to tell the root object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

using System.Collections.Generic;

using net.dallelin.luregirlsconverter.model;

/// <summary>ストーリー構成(チュートリアル)のキャラクタの制御</summary>
public class Cut06CharController : CutScequencer {
	static readonly float STAGE_WING_START_X = 960f;
	static readonly float STAGE_WING_START_Y = 0;
	static readonly float STAGE_WING_END_X = -960f;
	static readonly float STAGE_WING_END_Y = 0;
	
	private GameObject rootController = null;
	
	private Queue<UnityAction> nextAction = null;
	
	// Use this for initialization
	void Start () {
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
			float yOffset = CharacterUtil.Instance.GetDisplayOffset("cut06", pr.playerProf.lureId);
			// Places the portrait half of this object's rect height below its origin, raised by
			// the per-lure offset for cut06; for example, height 1080 and offset 100 give y =
			// -440.
			rt.localPosition = new Vector3(0.0f, yOffset - bgHeight, 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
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
		sequence.Enqueue(Seq3);
		sequence.Enqueue(Seq4);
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
		rt.localScale = new Vector3(1.5f, 1.5f, 1f);
	}
	
	void Seq1() {
		TweenPos.Tween(gameObject, 0.48f, new Vector3(STAGE_WING_START_X, 0, 0), new Vector3(0, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
	
	void Seq2() {
		// The start and end points match, so this step only holds the panel at the centre for 0.48
		// seconds.
		TweenPos.Tween(gameObject, 0.48f, new Vector3(0, 0, 0), new Vector3(0, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
	
	void Seq3() {
		TweenPos.Tween(gameObject, 0.48f, new Vector3(0, 0, 0), new Vector3(0, 60f, 0), TweenMain.Style.Once, TweenMain.Method.Linear, OnPhaseFinished, CSpace.Anchored);
		// Only the position tween passes OnPhaseFinished; the scale tween has the same 0.48-second
		// length, so both should end as the queue advances.
		TweenScale.Tween(gameObject, 0.48f, new Vector3(1.5f, 1.5f, 1f), new Vector3(0.45f, 0.45f, 1f), TweenMain.Style.Once, TweenMain.Method.Linear, null);
	}
	
	void Seq4() {
		TweenPos.Tween(gameObject, 0.96f, new Vector3(0, 60f, 0), new Vector3(0, 60f, 0), TweenMain.Style.Once, TweenMain.Method.Linear, OnPhaseFinished, CSpace.Anchored);
	}
	
	void Seq5() {
		// Starts from (0, 60), the point where Seq4 holds the panel, and ends at (-960, 0).
		TweenPos.Tween(gameObject, 0.24f, new Vector3(0, 60f, 0), new Vector3(STAGE_WING_END_X, 0, 0), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished, CSpace.Anchored);
	}
}
