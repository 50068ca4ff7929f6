/*
 * Rebuilds a five-row total ranking under this object by clearing earlier rows, cloning the
 * template once per rank and filling each clone from PlayRecord.Instance.rankerRecords in list
 * order. Ranks with no matching record show dashes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class TotalRankingRankersRecord : MonoBehaviour
{
    /// <summary>
    /// Row cloned per rank; Find needs children named "Text (L)", "Text (Name)", "Text (R)" and
    /// "Splitter".
    /// </summary>
    public RectTransform template;

    public void RefreshTotalRanking() // 総合ランキングを再描画します。
    {
        // 前のプレイヤーの記録の表示部分を消す。
        Helper.RemovePreviousItems("TotalRanking Rankers Record");

        // 順位の表示名
        Queue<string> names = new Queue<string>();
        // One label is dequeued per loop pass, so the five labels must match the loop's count of
        // 5.
        names.Enqueue("１位");
        names.Enqueue("２位");
        names.Enqueue("３位");
        names.Enqueue("４位");
        names.Enqueue("５位");

        // 記録
        PlayRecord record = PlayRecord.Instance;

        // プレイヤーの記録の表示部分を生成

        // 5つ分だけループ
        for (int i = 0; i < 5; i++)
        {
            // インスタンス化
            RectTransform rectTransform = Instantiate(template);
            // 表示する
            rectTransform.gameObject.SetActive(true);
            // 親オブジェクトの指定
            rectTransform.SetParent(this.transform, false);

            // ランク
            Text rank = rectTransform.transform.Find("Text (L)").GetComponent<Text>();
            rank.text = names.Dequeue();

            // 記録が存在する場合、名前とポイントを表示する
            if (i < record.rankerRecords.Count)
            {
                // インデックスで記録参照
                FishingRecord targetRecord = record.rankerRecords[i];

                // 釣り人の名前
                Text name = rectTransform.transform.Find("Text (Name)").GetComponent<Text>();
                name.text = targetRecord.nickname;

                // スコア
                Text total = rectTransform.transform.Find("Text (R)").GetComponent<Text>();
                // "#,0" adds group separators and drops decimals, so 12345 becomes "12,345 g".
                total.text = string.Format("{0:#,0} g", targetRecord.total);
            }
            else
            {
                // 釣り人の名前
                Text name = rectTransform.transform.Find("Text (Name)").GetComponent<Text>();
                name.text = "---";

                // スコア
                Text total = rectTransform.transform.Find("Text (R)").GetComponent<Text>();
                total.text = string.Format("--- g");
            }

            // 最後は仕切りを非表示
            if (i == 4)
            {
                // Only the fifth row loses its splitter, so no divider follows the last entry.
                Transform splitter = rectTransform.transform.Find("Splitter");
                Destroy(splitter.gameObject);
            }
        }
    }
}
