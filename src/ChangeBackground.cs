/*
 * Switches the scene background as one step of a direction sequence. StartDirection passes its
 * argument to LoadResources, which remembers the current background and loads the next one, and
 * then fades the old background out. OnDirectionFinished then reports the image code to
 * DirectionController, runs the loader's Cleaup and calls OnMoveOutCompleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背景遷移用スクリプト
/// </summary>
public class ChangeBackground : DirectionActor
{
    /// <summary>遷移前背景</summary>
    private GameObject prevBackground_;
    /// <summary>遷移先背景</summary>
    private GameObject nextBackground_;
    /// <summary>イメージコード</summary>
    string imageCode_;
    /// <summary>遷移先背景がない場合trueにすることで遷移をスキップ</summary>
    bool skipChange_;

    // リソース読み込み
    protected override void LoadResources(string args)
    {
        // Stays 0 when the argument has no ':' part or its number fails to parse, and that 0 is
        // then passed to LoadBackground.
        int imageId = 0;

        // 引数は「種別:b背景番号_群れ指定」の形式
        string[] argParams = args.Split(':');
        if (argParams.Length > 1)
        {
            // イメージコード
            imageCode_ = argParams[1];

            // 背景番号と群れ指定を取り出す
            string[] codes = imageCode_.Replace("b", string.Empty).Split('_');
            if (!int.TryParse(codes[0], out imageId))
            {
                imageId = 0;
            }

            int heapNum = 0;
            int.TryParse(codes[1], out heapNum);
            // Only the group value 2 spawns a shoal, for the same image number; other values or an
            // unparsable group do nothing here.
            if (heapNum == 2)
            {
                // 背景遷移と同時に魚群を生成する
                ShoalController.Instance.CreateShoal(imageId);
            }
        }

        // 現在の背景を記憶して次の背景読み込み
        prevBackground_ = BackgroundResourceLoader.Instance.GetCurrentBg();
        nextBackground_ = BackgroundResourceLoader.Instance.LoadBackground(imageId);

        // 背景がないときはスキップ
        skipChange_ = (nextBackground_ == null);
    }

    // アニメーション開始
    public override void StartDirection(string content)
    {
        content_ = content;
        LoadResources(content_);

        if (!skipChange_)
        {
            TweenAlpha.Tween(prevBackground_, 1.2f, 1f, 0f, OnDirectionFinished);
        }
        else
        {
            // With no next background the tween runs from 1 to 1, so the old background stays
            // visible while OnDirectionFinished is still called after the same 1.2.
            TweenAlpha.Tween(prevBackground_, 1.2f, 1f, 1f, OnDirectionFinished);
        }
    }

    /// <summary>
    /// 遷移完了
    /// </summary>
    public override void OnDirectionFinished()
    {
        var obj = DirectionController.Instance.gameObject;

        if (obj != null)
        {
            // sendして受け取ることでタイミングをコントロール出来る
            // もらったほうでDirectionController を参照してタイミングを調整出来る
            var data = new Dictionary<string, object>();
            data.Add("gObj", gameObject);
            // imageCode_ keeps its earlier value, or null, when the last argument had no ':' part.
            data.Add("action", imageCode_);
            obj.SendMessage("OnDirectionSucceeded", data);
        }


        BackgroundResourceLoader.Instance.Cleaup();

        // 遷移完了、次のフェーズへ

        OnMoveOutCompleted();
    }
}
