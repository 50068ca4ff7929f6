/*
 * Slides a tutorial backdrop in from the left, holds it, slides it out to the right, and reports
 * each stage to the root actor. StartMoveIn, StartAnimation and StartMoveOut each queue steps in
 * the inherited sequence and one callback in nextAction. Update runs that callback when
 * NextAction() reports true, sending OnMoveInCompleted, OnDirectionFinished or OnMoveOutCompleted
 * to rootController. StoreRootController must therefore run before any of these callbacks fires.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UI = UnityEngine.UI;

public class Tutorial03BackController : CutScequencer
{
	private GameObject rootController;
	private System.Collections.Generic.Queue<UnityAction> nextAction;

	private void Start ()
	{
		nextAction = new System.Collections.Generic.Queue<UnityAction> ();
		InitializePosition ();
	}

	void Update ()
	{
		bool fire = NextAction ();
		if (fire) {
			UnityAction func = nextAction.Dequeue ();
			func.Invoke ();
		}
	}

	void InitializePosition ()
	{
		RectTransform rect = GetComponent<RectTransform> ();
		// x = -640 is where the Seq1 slide starts.
		rect.localPosition = new Vector3 (-640, 0, 0);
	}

	public void StoreRootController (GameObject go)
	{
		rootController = go;
	}

	public void StartMoveIn ()
	{
		sequence.Enqueue (InitMoveIn);
		sequence.Enqueue (Seq1);
		nextAction.Enqueue (OnMoveInFinished);
		next = true;
	}

	public void OnMoveInFinished ()
	{
		rootController.SendMessage ("OnMoveInCompleted");
	}

	public void StartAnimation ()
	{
		sequence.Enqueue (Seq2);
		nextAction.Enqueue (OnAnimationFinished);
		next = true;
	}

	public void OnAnimationFinished ()
	{
		rootController.SendMessage ("OnDirectionFinished");
	}

	public void StartMoveOut ()
	{
		sequence.Enqueue (Seq3);
		nextAction.Enqueue (OnMoveOutFinished);
		next = true;
	}

	public void OnMoveOutFinished ()
	{
		rootController.SendMessage ("OnMoveOutCompleted");
	}

	void InitMoveIn ()
	{
		InitializePosition ();
		// This step starts no tween, so it sets next itself to let the sequence continue.
		next = true;
	}

	void Seq1 ()
	{
		UI.TweenPos.Tween (gameObject, 0.24f, 
			                   new Vector3 (-640, 0, 0), 
			                   new Vector3 (0, 0, 0), 
			                   UI.TweenMain.Style.Once, 
			                   UI.TweenMain.Method.EaseOut, OnPhaseFinished, UI.CSpace.Anchored);
	}

	void Seq2 ()
	{
		// A 3.6 s tween with the empty Progress callback acts as the hold time before
		// OnPhaseFinished.
		UI.TweenFunction.Tween (gameObject, 3.6f, Progress, OnPhaseFinished);
	}

	void Seq3 ()
	{
		UI.TweenPos.Tween (gameObject, 0.24f, 
			                   new Vector3 (0, 0, 0), 
			                   new Vector3 (640, 0, 0), 
			                   UI.TweenMain.Style.Once, 
			                   UI.TweenMain.Method.EaseOut, OnPhaseFinished, UI.CSpace.Anchored);
	}

	public void Progress (float t)
	{
		
	}
}
