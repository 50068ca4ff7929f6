/*
 * Runs a looping background slide for cut 5 in the leftward direction. StartAnimation places the
 * object at x 960 and queues Seq1, whose loop from 960 to 320 is kept in t1 for OnMoveOutCompleted
 * to destroy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  performance の背景演出 Script
/// </summary>
public class Cut05BackForeController : CutScequencer
{
    GameObject rootController;
    TweenPos t1;

    void Update()
    {
        // Its result is unused, and no completion callback is queued.
        this.NextAction();
    }

    public void StoreRootController(GameObject go)
    {
        this.rootController = go;
    }

    public void StartAnimation()
    {
        this.Init();
        sequence.Enqueue(this.Seq1);

        next = true;
    }

    public void OnMoveOutCompleted()
    {
        Destroy(t1);	//必ず破棄しておかないと最前列を占有したまま残ってしまうので必ず破棄する必要があ
    }

    // それぞれのフェーズを定義

    void Init()
    {
        RectTransform rect = GetComponent<RectTransform>();

        // 画面右外に
        rect.localPosition = new Vector3(960.0f, 0.0f, 0.0f);
    }

    void Seq1()
    {
        // Each 0.24 pass runs right to left, the reverse of the other cuts' 320-to-960 loops.
        t1 = TweenPos.Tween(gameObject, 0.24f, new Vector3(960.0f, 0.0f, 0.0f), 
                            new Vector3(320.0f, 0.0f, 0.0f),
                            TweenMain.Style.Loop, 
                            TweenMain.Method.Linear,
                            OnPhaseFinished,
                            CSpace.Anchored);
    }
}
