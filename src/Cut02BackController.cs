/*
 * Slides this background in from the left and out to the right for cut 2. StartMoveIn and
 * StartMoveOut set moveType to 1 or 2 and queue tween phases. Update watches NextAction and, when
 * it returns true, sends OnMoveInCompleted or OnMoveOutCompleted to the stored root controller
 * through the matching method.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script on the  background performance in cut 2.
/// cut2での背景演出 Script
/// </summary>
public class Cut02BackController : CutScequencer
{
    GameObject rootController;
    /// <summary>
    /// 0 means no pending notice, 1 a pending move-in, 2 a pending move-out.
    /// </summary>
    int moveType;

    // Update is called once per frame
    void Update()
    {
        bool hasNext = this.NextAction();
       
        if (hasNext)
        {
            if (moveType == 1)
            {
                // Cleared before the call so the notice is sent only once per move.
                moveType = 0;
                this.OnMoveInFinished();
            }

            if (moveType == 2)
            {
                moveType = 0;
                this.OnMoveOutFinished();
            }
        }
    }

    public void StoreRootController(GameObject go)
    {
        this.rootController = go;
    }

    public void StartMoveIn()
    {
        moveType = 1;
        sequence.Enqueue(InitMoveIn);
        sequence.Enqueue(Seq1);
        next = true;
    }

    public void OnMoveInFinished()
    {

        rootController.SendMessage("OnMoveInCompleted");
    }

    public void StartMoveOut()
    {
        moveType = 2;
        sequence.Enqueue(Seq2);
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

        // Raises next itself, as it starts no tween carrying OnPhaseFinished.
        next = true;
    }

    void Seq1()
    {
        TweenPos.Tween(gameObject, 0.24f, new Vector3(-640.0f, 0.0f, 0.0f), 
                   new Vector3(0.0f, 0.0f, 0.0f),
                   TweenMain.Style.Once, 
                   TweenMain.Method.EaseOut,
                   OnPhaseFinished,
                   CSpace.Anchored);
    }

    void Seq2()
    {
        // Exit: from the centre to x 640, continuing the rightward motion.
        TweenPos.Tween(gameObject, 0.24f, new Vector3(0.0f, 0.0f, 0.0f), 
                   new Vector3(640.0f, 0.0f, 0.0f),
                   TweenMain.Style.Once, 
                   TweenMain.Method.EaseOut,
                   OnPhaseFinished,
                   CSpace.Anchored);
    }
}
