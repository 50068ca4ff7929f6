/*
 * Builds three rows for the finished tour: the day one sum, the day two sum and the tour total,
 * after clearing earlier rows by tag. Every value is printed, zero included, with no dash
 * placeholder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LastTourDailyRecord : MonoBehaviour
{
    public RectTransform template;

    #region Public Method
    public void RefreshRankingFinalResult()
    {
        Helper.RemovePreviousItems("LastTour Ranking Record");
        var playRecord = PlayRecord.Instance;

        int day1 = CalculateWeights(playRecord.activeTourRecord.day1);
        int day2 = CalculateWeights(playRecord.activeTourRecord.day2);
        // The total row shows the record's stored total rather than day1 + day2.
        int total = playRecord.activeTourRecord.total;

        // day 1
        RectTransform item = GameObject.Instantiate(template);
        item.gameObject.SetActive(true);
        item.SetParent(this.transform, false);

        Text t1 = item.transform.Find("Text (L)").GetComponent<Text>();
        t1.text = "１日目:";

        Text t2 = item.transform.Find("Text (R)").GetComponent<Text>();
        t2.text = string.Format("{0:#,0} g", day1);

        // day 2
        item = GameObject.Instantiate(template);
        item.gameObject.SetActive(true);
        item.SetParent(this.transform, false);

        t1 = item.transform.Find("Text (L)").GetComponent<Text>();
        t1.text = "２日目:";

        t2 = item.transform.Find("Text (R)").GetComponent<Text>();
        t2.text = string.Format("{0:#,0} g", day2);

        // total
        item = GameObject.Instantiate(template);
        item.gameObject.SetActive(true);
        item.SetParent(this.transform, false);

        t1 = item.transform.Find("Text (L)").GetComponent<Text>();
        t1.text = "合計:";

        t2 = item.transform.Find("Text (R)").GetComponent<Text>();
        t2.text = string.Format("{0:#,0} g", total);

        // Only the last row, the total, loses its splitter.
        Transform splitter = item.transform.Find("Splitter");
        Destroy(splitter.gameObject);
    }
    #endregion

    #region Local Method
    /// <summary>
    /// Sorts the list in place, which leaves the record's own list sorted, then returns the plain
    /// sum. Zeros add nothing, so no filtering is needed. Example: [0, 800, 1200] gives 2000.
    /// </summary>
    private int CalculateWeights(List<int> weights)
    {
        int sum = 0;
        weights.Sort();
        for (int i = 0; i < weights.Count; i++)
        {
            sum += weights[i];
        }
        return sum;
    }
    #endregion
}
