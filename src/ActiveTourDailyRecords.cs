/*
 * Builds the weight rows and a total row for one day of the running tour. Earlier rows are cleared
 * by tag and nonzero weights are sorted ascending. Missing slots get dashed rows, and each row is
 * pushed to the top so the heaviest weight comes first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ActiveTourDailyRecords : MonoBehaviour
{
    private const int MAX_ROWS = 3;

    public RectTransform template;
    public RectTransform section;
    /// <summary>
    /// Only "day1" selects day one data, and any other value reads day two. Rows get the Day2 tag
    /// only when the value is exactly "day2".
    /// </summary>
    public string day;

    public void RefreshRankingProgress()
    {
        // Each row takes the next label and moves to the top, so the last row made gets "１:". More
        // than three weights would empty the queue and make Dequeue throw.
        Queue<string> order = new Queue<string>();
        order.Enqueue("３:");
        order.Enqueue("２:");
        order.Enqueue("１:");

        PlayRecord playRecord = PlayRecord.Instance;
        List<int> weights = null;
        if(day.Equals("day1"))
        {
            Helper.RemovePreviousItems("ActiveTour Ranking Day1");
            weights = AvailableRecords(playRecord.activeTourRecord.day1);
        }
        else
        {
            Helper.RemovePreviousItems("ActiveTour Ranking Day2");
            weights = AvailableRecords(playRecord.activeTourRecord.day2);
        }
        // Placeholders are made first so they end up below the real rows. Example: weights [800,
        // 1200] give one placeholder "３:", then 800 as "２:", then 1200 as "１:" on top.
        int empty = MAX_ROWS - weights.Count;
        for (int i = 0; i < empty; i++)
        {
            RectTransform item = GameObject.Instantiate(template);
            item.gameObject.SetActive(true);
            item.SetParent(this.transform, false);
            item.SetAsFirstSibling();

            Text t1 = item.transform.Find("Text (L)").GetComponent<Text>();
            t1.text = order.Dequeue();

            Text t2 = item.transform.Find("Text (R)").GetComponent<Text>();
            t2.text = string.Format("--- g");

            if (day.Equals("day2"))
            {
                item.tag = "ActiveTour Ranking Day2";
            }
        }

        int total = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            RectTransform item = GameObject.Instantiate(template);
            item.gameObject.SetActive(true);
            item.SetParent(this.transform, false);
            item.SetAsFirstSibling();

            Text t1 = item.transform.Find("Text (L)").GetComponent<Text>();
            t1.text = order.Dequeue();

            Text t2 = item.transform.Find("Text (R)").GetComponent<Text>();
            t2.text = string.Format("{0:#,0} g", weights[i]);

            total += weights[i];
            if (day.Equals("day2"))
            {
                item.tag = "ActiveTour Ranking Day2";
            }
        }

        // The total row is appended without being moved, so it follows the weight rows, and its
        // Big Bass and Splitter children are removed.
        RectTransform summary = GameObject.Instantiate(template);
        summary.gameObject.SetActive(true);
        summary.SetParent(this.transform, false);
        if (day.Equals("day1"))
        {
            Text ts1 = summary.transform.Find("Text (L)").GetComponent<Text>();
            ts1.text = "１日目合計:";
        }
        else
        {
            Text ts1 = summary.transform.Find("Text (L)").GetComponent<Text>();
            ts1.text = "２日目合計:";
        }
        if (total > 0)
        {
            Text ts2 = summary.transform.Find("Text (R)").GetComponent<Text>();
            ts2.text = string.Format("{0:#,0} g", total);
        }
        else
        {
            Text ts2 = summary.transform.Find("Text (R)").GetComponent<Text>();
            ts2.text = string.Format("--- g");
        }

        Transform bigBass = summary.transform.Find("Big Bass");
        Destroy(bigBass.gameObject);

        Transform splitter = summary.transform.Find("Splitter");
        Destroy(splitter.gameObject);

        if (day.Equals("day2"))
        {
            summary.tag = "ActiveTour Ranking Day2";
        }

        section.SetAsFirstSibling();
    }


    /// <summary>
    /// Sorts the given list in place, which also reorders the record's own list. It then counts the
    /// zero entries and drops that many from the front. Example: [0, 1200, 0, 800] sorts to [0, 0,
    /// 800, 1200], skip is 2, and the result is [800, 1200].
    /// </summary>
    private List<int> AvailableRecords(List<int> weights)
    {
        int skip = 0;
        weights.Sort();
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] == 0)
            {
                skip++;
            }
        }
        return weights.GetRange(skip, weights.Count - skip);
    }
}
