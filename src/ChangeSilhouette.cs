/*
 * Cross-fades the fish silhouette image. LoadResources picks an image code from the argument and
 * loads it, and StartDirection fades the old image out and the new one in. OnDirectionFinished
 * runs the loader's Cleaup before calling OnMoveOutCompleted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シルエット画像遷移用スクリプト
/// </summary>
public class ChangeSilhouette : DirectionActor
{
    /// <summary>遷移前画像</summary>
    GameObject prevImage_;

    /// <summary>遷移先画像</summary>
    GameObject nextImage_;

    /// <summary>同じ画像の場合trueにすることで遷移をスキップ</summary>
    bool skipChange_;

    // リソース読み込み
    protected override void LoadResources(string args)
    {
        // args within the text should be:
        //      "sil:B-01"

        string[] argParams = args.Split(':');
        string imageCode;
        if (argParams.Length > 1)
        {
            imageCode = argParams[1];
        }
        else
        {
            // Without a ':' part, the code falls back to "B-01".
            imageCode = "B-01";
        }


        prevImage_ = FishImageLoader.Instance.GetCurrentImage();

        nextImage_ = FishImageLoader.Instance.LoadImage(imageCode, false);

        // 画像が変わらないときはスキップ
        skipChange_ = (prevImage_.GetHashCode() == nextImage_.GetHashCode());
    }

    // アニメーション開始
    public override void StartDirection(string content)
    {
        content_ = content;
        this.LoadResources(content_);

        if (!skipChange_)
        {
            TweenAlpha.Tween(prevImage_, 0.96f, 1f, 0f, null);
            // Only the fade-in carries the callback, and both tweens share 0.96, so the step ends
            // with them.
            TweenAlpha.Tween(nextImage_, 0.96f, 0f, 1f, OnDirectionFinished);
        }
        else
        {
            // When skipped, completion runs at once, with no fade.
            OnDirectionFinished();
        }
    }

    /// <summary>
    /// 遷移完了
    /// </summary>
    public override void OnDirectionFinished()
    {
        FishImageLoader.Instance.Cleaup();

        // 遷移完了、次のフェーズへ
        OnMoveOutCompleted();
    }
}
