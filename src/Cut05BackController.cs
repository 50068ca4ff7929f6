/*
 * Moves this background in from the right and out to the left for cut 5, the mirror of the earlier
 * cuts. StartMoveIn and StartMoveOut set moveType to 1 or 2 and queue their phases. Update checks
 * NextAction each frame and on true calls OnMoveInFinished or OnMoveOutFinished, which message the
 * stored root controller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 指定方向への直線移動で必要となるコード
/// </summary>
public class Cut05BackController : CutScequencer
{
    GameObject rootController;
    /// <summary>
    /// 0 means none pending, 1 a move-in, 2 a move-out.
    /// </summary>
    int moveType;

    void Update()
    {
        bool hasNext = this.NextAction();

        if (hasNext)
        {
            if (moveType == 1)
            {
                // Cleared before notifying so each move reports only once.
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
        
        rect.localPosition = new Vector3(640.0f, 0.0f, 0.0f);  // 画面右外に置く

        // Raises next itself since it starts no tween carrying OnPhaseFinished.
        next = true;
    }

    void Seq1()
    {
        // Enters from x 640, where InitMoveIn placed it.
        TweenPos.Tween(gameObject, 0.24f, 
                       new Vector3(640.0f, 0.0f, 0.0f), 
                       new Vector3(0.0f, 0.0f, 0.0f),
                       TweenMain.Style.Once, 
                       TweenMain.Method.EaseOut,
                       OnPhaseFinished,
                       CSpace.Anchored);
    }

    // 逆転
    void Seq2()
    {
        // Leaves from the centre toward x -640 over 0.24.
        TweenPos.Tween(gameObject, 0.24f, 
                       new Vector3(0.0f, 0.0f, 0.0f), 
                       new Vector3(-640.0f, 0.0f, 0.0f),
                       TweenMain.Style.Once, 
                       TweenMain.Method.EaseOut,
                       OnPhaseFinished,
                       CSpace.Anchored); 
    }
}
