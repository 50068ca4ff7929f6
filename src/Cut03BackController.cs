/*
 * Moves this background in from the left and out to the right for cut 3. StartMoveIn and
 * StartMoveOut record 1 or 2 in moveType and queue their tween phases. Each frame Update asks
 * NextAction, and on true it passes the pending move to OnMoveInFinished or OnMoveOutFinished,
 * which message the stored root controller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 指定方向への直線移動で必要となるコード
/// </summary>
public class Cut03BackController : CutScequencer
{
    private GameObject rootController;
    /// <summary>
    /// 1 marks a pending move-in notice, 2 a pending move-out, and 0 none.
    /// </summary>
    private int moveType;

    // Update is called once per frame
    private void Update()
    {
        var hasNext = this.NextAction();

        if (hasNext)
        {
            if (this.moveType == 1)
            {
                // Reset first so the same notice is not sent again on later frames.
                this.moveType = 0;
                this.OnMoveInFinished();
            }

            if (this.moveType == 2)
            {
                this.moveType = 0;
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
        this.moveType = 1;
        this.sequence.Enqueue(this.InitMoveIn);
        this.sequence.Enqueue(this.Seq1);

        this.next = true;
    }

    public void OnMoveInFinished()
    {
        this.rootController.SendMessage("OnMoveInCompleted");
    }

    public void StartMoveOut()
    {
        this.moveType = 2;
        this.sequence.Enqueue(this.Seq2);
        this.next = true;
    }

    public void OnMoveOutFinished()
    {
        this.rootController.SendMessage("OnMoveOutCompleted");
    }

    // それぞれのフェーズを定義
    private void InitMoveIn()
    {
        RectTransform rect = this.GetComponent<RectTransform>();

        // Starts off-screen left at x -640, matching Seq1's start point.
        rect.localPosition = new Vector3(-640.0f, 0.0f, 0.0f);

        // Sets next itself because it starts no tween with OnPhaseFinished.
        this.next = true;
    }

    private void Seq1()
    {
        TweenPos.Tween(
            this.gameObject, 
            0.24f, 
            new Vector3(-640.0f, 0.0f, 0.0f), 
            new Vector3(0.0f, 0.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.EaseOut,
            this.OnPhaseFinished,
            CSpace.Anchored);
    }

    // 逆転
    private void Seq2()
    {
        // Continues the motion from the centre out to x 640 over 0.24.
        TweenPos.Tween(
            this.gameObject, 
            0.24f, 
            new Vector3(0.0f, 0.0f, 0.0f), 
            new Vector3(640.0f, 0.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.EaseOut,
            this.OnPhaseFinished,
            CSpace.Anchored);
    }
}
