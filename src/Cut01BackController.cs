/*
 * Slides this background in from the left and out to the right, as a cut's move-in and move-out.
 * Each Start method queues tween phases on the inherited sequence and a completion callback in
 * nextAction. Update runs that callback once NextAction returns true, and the callback sends
 * OnMoveInCompleted or OnMoveOutCompleted to the stored root controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 背景のスライド演出 script
/// </summary>
public class Cut01BackController : CutScequencer
{
    GameObject rootController;

    /// <summary>
    /// Created in Start, so StartMoveIn and StartMoveOut must not run before Start.
    /// </summary>
    Queue<UnityAction> nextAction;

    void Start()
    {
        this.nextAction = new Queue<UnityAction>();
    }

    // Update is called once per frame
    void Update()
    {
        // At most one queued callback runs per frame.
        if (this.NextAction() && this.nextAction.Count > 0)
        {
            UnityAction a = this.nextAction.Dequeue();
            a();
        }
    }

    public void StoreRootController(GameObject go)
    {
        this.rootController = go;
    }

    public void StartMoveIn()
    {
        sequence.Enqueue(InitMoveIn);
        sequence.Enqueue(Seq1);

        this.nextAction.Enqueue(this.OnMoveInFinished);
        next = true;
    }

    public void OnMoveInFinished()
    {
        rootController.SendMessage("OnMoveInCompleted");
    }

    public void StartMoveOut()
    {
        sequence.Enqueue(Seq2);
        this.nextAction.Enqueue(this.OnMoveOutFinished);

        next = true;
    }

    public void OnMoveOutFinished()
    {
        rootController.SendMessage("OnMoveOutCompleted");
    }

    // それぞれのフェーズを定義

    void InitMoveIn()
    {
        RectTransform rect = GetComponent<RectTransform>();
        
        // 画面左外に退避
        rect.localPosition = new Vector3(-640.0f, 0.0f, 0.0f);

        // Raises next itself because, unlike Seq1 and Seq2, it starts no tween carrying
        // OnPhaseFinished.
        next = true;
    }

    void Seq1()
    {
        TweenPos.Tween(gameObject, 0.24f, 
                       new Vector3(-640.0f, 0.0f, 0.0f), 
                       new Vector3(0.0f, 0.0f, 0.0f),
                       TweenMain.Style.Once, 
                       TweenMain.Method.EaseOut,
                       OnPhaseFinished,
                       CSpace.Anchored); 
    }

    void Seq2()
    {
        // Reverse of Seq1: from the centre to x 640 over the same 0.24.
        TweenPos.Tween(gameObject, 0.24f, 
                       new Vector3(0.0f, 0.0f, 0.0f), 
                       new Vector3(640.0f, 0.0f, 0.0f),
                       TweenMain.Style.Once, 
                       TweenMain.Method.EaseOut,
                       OnPhaseFinished,
                       CSpace.Anchored); 
    }
}
