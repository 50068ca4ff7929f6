/*
 * Animates a tutorial finger hint through the inherited step sequencer. Start makes the image
 * transparent. StartAnimation places it at from, fades it in over 0.12 s and loops a 0.6 s
 * ease-out slide to to, a jump to (0, 960) and a 0.36 s pause. StartMoveOut fades it out over 0.12
 * s. Each Start* call queues one callback in nextAction, which Update runs when NextAction()
 * reports true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UI = UnityEngine.UI;

public class Tutorial03FingerController : CutScequencer
{
	private GameObject rootController;
	private System.Collections.Generic.Queue<UnityAction> nextAction;
	public Vector3 from = new Vector3(148, -136, 0);
	public Vector3 to = new Vector3(376, -84, 0);

	// Use this for initialization
	void Start ()
	{
		nextAction = new System.Collections.Generic.Queue<UnityAction> ();
		Image image = GetComponent<Image> ();
		image.color = new Color (1, 1, 1, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool fire = NextAction ();
		if (fire) {
			UnityAction func = nextAction.Dequeue ();
			func.Invoke ();
		}
	}

	public void StoreRootController (GameObject go)
	{
		rootController = go;
	}

	public void StartAnimation ()
	{
		sequence.Enqueue (Seq1);
		nextAction.Enqueue (OnAnimationFinished);
		next = true;
	}

	public void OnAnimationFinished ()
	{
	}

	void Seq1 ()
	{
		RectTransform rect = GetComponent<RectTransform> ();
		rect.localPosition = new Vector3 (from.x, from.y, 0);
		// With no callback, the fade-in runs alongside the first slide started on the next line.
		UI.TweenAlpha.Tween (gameObject, 0.12f, 0.0f, 1.0f, null);
		Seq1Move ();
	}

	void Seq1Move ()
	{
		UI.TweenPos.Tween (gameObject, 0.6f, 
			                   new Vector3 (from.x, from.y, 0), 
			                   new Vector3 (to.x, to.y, 0), 
			                   UI.TweenMain.Style.Once, 
			                   UI.TweenMain.Method.EaseOut, 
			                   Seq1Wait, UI.CSpace.Anchored);
	}

	void Seq1Wait ()
	{
		RectTransform rect = GetComponent<RectTransform> ();
		rect.localPosition = new Vector3 (0, 960, 0);
		// The empty function tween works as a 0.36 s delay, and its completion restarts Seq1Move,
		// so the loop has no end of its own.
		UI.TweenFunction.Tween (gameObject, 0.36f, DoNothing, Seq1Move);
	}

	void DoNothing (float t)
	{
	}

	public void StartMoveOut ()
	{
		sequence.Enqueue (Seq2);
		nextAction.Enqueue (OnMoveOutFinished);
		next = true;
	}

	public void OnMoveOutFinished ()
	{
	}

	void Seq2 ()
	{
		UI.TweenAlpha.Tween (gameObject, 0.12f, 1.0f, 0.0f, OnAnimationFinished);
	}
}
