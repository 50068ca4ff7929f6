/*
 * Animates the player's lure character in cut 2. Start loads the portrait for the current lureId
 * into the "Character" child and positions it using the cut02 offset, and StoreRootController
 * parks the object above the screen at y 960. StartAnimation queues a drop to the centre, a hold,
 * and a callback that sends OnDirectionFinished to the root controller. StartMoveOut slides the
 * character right with no callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// cut2でのキャラクター演出の Script。
/// </summary>
public class Cut02CharController : CutScequencer
{
    private const float STAGE_WING_START_X = 0.0f;
    private const float STAGE_WING_START_Y = 960.0f;
    private const float STAGE_WING_END_X = 960.0f;
    private const float STAGE_WING_END_Y = 0.0f;

    GameObject rootController;
    Queue<UnityAction> nextAction;

    void Start()
    {
        nextAction = new Queue<UnityAction>();

        // Without a "Character" child, only the queue is created.
        Transform character = this.transform.FindChild("Character");
        if (character != null)
        {
            PlayRecord play = PlayRecord.Instance;

            // load lure picture into image component

            var characterImage = character.GetComponent<Image>();
            characterImage.sprite = CharacterUtil.Instance.LoadPortrait(play.playerProf.lureId);
            characterImage.SetNativeSize();
            
            // adjust height by position
            RectTransform rect = gameObject.GetComponent<RectTransform>();
            float centerOfScreen = rect.rect.height * 0.5f;

            RectTransform characterRect = character.GetComponent<RectTransform>();
            float cyDisplayOffset = CharacterUtil.Instance.GetDisplayOffset("cut02", play.playerProf.lureId);
            // y = offset - half this object's height: height 1280 and offset 100 give 100 - 640 =
            // -540.
            characterRect.localPosition = new Vector3(0.0f, cyDisplayOffset - centerOfScreen, 0.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // One queued callback runs per frame, only on frames where NextAction returns true.
        if (this.NextAction() && this.nextAction.Count > 0)
        {
            UnityAction a = this.nextAction.Dequeue();
            a();
        }
    }

    public void StoreRootController(GameObject go)
    {
        this.rootController = go;

        // 初期位置に配置
        this.Init();
    }

    // 本文アニメーション開始
    public void StartAnimation()
    {
        sequence.Enqueue(Seq1);
        sequence.Enqueue(Seq2);

        // Needs Start to have run, since nextAction is created there.
        this.nextAction.Enqueue(this.OnAnimationFinished);

        next = true;
    }

    public void OnAnimationFinished()
    {
        rootController.SendMessage("OnDirectionFinished");
    }

    // 退場開始
    public void StartMoveOut()
    {
        sequence.Enqueue(Seq5);

        next = true;
    }

    // それぞれのフェーズを定義

    void Init()
    {
        // Only y is taken from the constants; x stays 0, so the later drop is straight down.
        RectTransform rect = GetComponent<RectTransform>();

        // 上に退避
        rect.localPosition = new Vector3(0.0f, STAGE_WING_START_Y, 0.0f);
    }

    void Seq1()
    {
        TweenPos.Tween(gameObject, 0.48f, new Vector3(0.0f, STAGE_WING_START_Y, 0.0f), new Vector3(0.0f, 0.0f, 0.0f),
                       TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished,
                       CSpace.Anchored);
    }

    // 中央で待機
    void Seq2()
    {
        // Centre-to-centre tween: a 0.72 pause before the callback runs.
        TweenPos.Tween(gameObject, 0.72f, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f),
            TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished,
            CSpace.Anchored);
    }

    // 右へ退場
    void Seq5()
    {
        // No callback follows this phase, so the root controller is not told when it ends.
        TweenPos.Tween(gameObject, 0.24f, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(STAGE_WING_END_X, 0.0f, 0.0f),
            TweenMain.Style.Once, TweenMain.Method.EaseOut, OnPhaseFinished,
            CSpace.Anchored);
    }
}
