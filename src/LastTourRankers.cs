/*
 * Lists the top three finishers of the last tour with rank label, nickname and total weight, after
 * clearing earlier rows by tag. Slots beyond the available ranker records get dashes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class LastTourRankers : MonoBehaviour
{
    private const int MAX_ROWS = 3;
    public RectTransform template;

    #region Public Method
    public void RefreshRankingFinalResult()
    {
        Helper.RemovePreviousItems("LastTour Rankers");
        // Labels are dequeued one per row, matching the row count.
        Queue<string> order = new Queue<string>();
        order.Enqueue("１位");
        order.Enqueue("２位");
        order.Enqueue("３位");

        PlayRecord playRecord = PlayRecord.Instance;
        // There are always three rows, so ranker records past the third are ignored.
        for (int i = 0; i < MAX_ROWS; i++)
        {
            RectTransform item = GameObject.Instantiate(template);
            item.gameObject.SetActive(true);
            item.SetParent(this.transform, false);

            Text t1 = item.transform.Find("Text (L)").GetComponent<Text>();
            t1.text = order.Dequeue();

            // Row i shows record i as it stands, and no sorting happens here.
            if (i < playRecord.activeTourRankerRecords.Count)
            {
                FishingRecord record = playRecord.activeTourRankerRecords[i];
                Text t2 = item.transform.Find("Text (Name)").GetComponent<Text>();
                t2.text = record.nickname;

                Text t3 = item.transform.Find("Text (R)").GetComponent<Text>();
                t3.text = string.Format("{0:#,0} g", record.total);
            }
            else
            {
                Text t2 = item.transform.Find("Text (Name)").GetComponent<Text>();
                t2.text = "---";

                Text t3 = item.transform.Find("Text (R)").GetComponent<Text>();
                t3.text = string.Format("--- g");
            }

            // Only the third row loses its splitter, so the list ends without a trailing line.
            if (i == (MAX_ROWS - 1))
            {
                Transform splitter = item.transform.Find("Splitter");
                Destroy(splitter.gameObject);
            }
        }
    }
    #endregion
}
