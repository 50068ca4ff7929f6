/*
 * Animates the player's lure character in cut 3 at 1.5 scale. Start loads the lure portrait into
 * the "Character" child and offsets it vertically, and StoreRootController parks the object
 * off-screen to the left, enlarged. StartAnimation queues four phases (entry, hold,
 * rise-and-shrink and hold), then a callback that sends OnDirectionFinished to the root
 * controller. StartMoveOut sends the character right from the raised spot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// cut3でのキャラクター演出の Script。
/// </summary>
public class Cut03CharController : CutScequencer
{
    private const float STAGE_WING_START_X = -960.0f;
    private const float STAGE_WING_START_Y = 0.0f;
    private const float STAGE_WING_END_X = 960.0f;
    private const float STAGE_WING_END_Y = 0.0f;

    private GameObject rootController;
    private Queue<UnityAction> nextAction;

    // Use this for initialization
    private void Start()
    {
        this.nextAction = new Queue<UnityAction>();

        // If the child is absent, only the queue is built.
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
            float cyDisplayOffset = CharacterUtil.Instance.GetDisplayOffset("cut03", play.playerProf.lureId);
            // y = offset - half the object's height: height 960 and offset 300 give 300 - 480 =
            // -180.
            characterRect.localPosition = new Vector3(0.0f, cyDisplayOffset - centerOfScreen, 0.0f);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs at most one queued callback per frame, only when NextAction returns true.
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
        this.sequence.Enqueue(this.Seq1);
        this.sequence.Enqueue(this.Seq2);
        this.sequence.Enqueue(this.Seq3);
        this.sequence.Enqueue(this.Seq4);

        // Requires Start to have run first, since nextAction is created there.
        this.nextAction.Enqueue(this.OnAnimationFinished);

        this.next = true;
    }

    public void OnAnimationFinished()
    {
        this.rootController.SendMessage("OnDirectionFinished");
    }

    // 退場開始
    public void StartMoveOut()
    {
        // Queues no callback, so nothing is sent when the exit ends.
        this.sequence.Enqueue(this.Seq5);

        this.next = true;
    }

    // それぞれのフェーズを定義
    private void Init()
    {
        RectTransform rect = GetComponent<RectTransform>();

        // 画面左外に退避
        rect.localPosition = new Vector3(STAGE_WING_START_X, 0.0f, 0.0f);

        // Scale is set back here because Seq3 leaves the object at 0.33.
        rect.localScale = new Vector3(1.5f, 1.5f, 1.0f);
    }

    private void Seq1()
    {
        TweenPos.Tween(
            this.gameObject, 
            0.48f, 
            new Vector3(STAGE_WING_START_X, 0.0f, 0.0f),
            new Vector3(0.0f, 0.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.EaseOut,
            this.OnPhaseFinished,
            CSpace.Anchored);
    }

    // 中央で待機
    private void Seq2()
    {
        TweenPos.Tween(
            this.gameObject, 
            0.48f, 
            new Vector3(0.0f, 0.0f, 0.0f), 
            new Vector3(0.0f, 0.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.EaseOut, 
            this.OnPhaseFinished,
            CSpace.Anchored);
    }

    // 上へ移動しつつ縮小.
    private void Seq3()
    {
        // Only this position tween carries OnPhaseFinished; the scale tween below has the same
        // 0.48, so the scale change spans the same phase.
        TweenPos.Tween(
            this.gameObject, 
            0.48f, 
            new Vector3(0.0f, 0.0f, 0.0f), 
            new Vector3(0.0f, 80.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.Linear, 
            this.OnPhaseFinished,
            CSpace.Anchored);

        // Shrinks from 1.5 to 0.33 on x and y while z stays 1, with no callback.
        TweenScale.Tween(
            this.gameObject, 
            0.48f, 
            new Vector3(1.5f, 1.5f, 1.0f), 
            new Vector3(0.33f, 0.33f, 1.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.Linear, 
            null);
    }

    // 放置.
    private void Seq4()
    {
        // Holds at (0, 80) for 0.96, twice the hold in Seq2, before the finish callback.
        TweenPos.Tween(
            this.gameObject, 
            0.96f, 
            new Vector3(0.0f, 80.0f, 0.0f), 
            new Vector3(0.0f, 80.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.Linear, 
            this.OnPhaseFinished,
            CSpace.Anchored);
    }

    // 右へ退場
    private void Seq5()
    {
        // Starts from (0, 80), where Seq3 and Seq4 leave the character, and ends at y 0 and x 960;
        // the scale stays at 0.33.
        TweenPos.Tween(
            this.gameObject, 
            0.24f, 
            new Vector3(0.0f, 80.0f, 0.0f),
            new Vector3(STAGE_WING_END_X, 0.0f, 0.0f),
            TweenMain.Style.Once, 
            TweenMain.Method.EaseOut, 
            this.OnPhaseFinished,
            CSpace.Anchored);
    }
}
