/*
 * Fills six rows, one for each odd tour number from 1 to 11 of the year. Each row shows the class
 * name, rank and total weight of the matching annual record, or dashes when there is none.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AnnualRecords : MonoBehaviour
{
    private const int MAX_ROWS = 6;

    public RectTransform template;

    public void RefreshAnnualRanking()
    {
        Helper.RemovePreviousItems("Annual Record");
        var sequenceToTitle = new Dictionary<int, string>();
        sequenceToTitle.Add(1, "マスターズ");
        sequenceToTitle.Add(2, "ツアー");
        sequenceToTitle.Add(3, "チャレンジャー");
        sequenceToTitle.Add(4, "フューチャーズ");

        var playRecord = PlayRecord.Instance;
        // Sorts the shared list in place by tourId, so records come in the order the rows expect
        // them.
        playRecord.annualRecords.Sort(delegate(ActiveRankingRecord a, ActiveRankingRecord b)
        {
            return a.tourId - b.tourId;
        });

        int cursor = 0;
        for( int i =0; i < MAX_ROWS; i++)
        {
            RectTransform item = GameObject.Instantiate(template);
            item.gameObject.SetActive(true);
            item.SetParent(this.transform, false);

            // Row i expects a record whose last two digits are 2i + 1 and whose total is positive.
            // The cursor moves on only when a row is filled. Example: records ending 03 and 07
            // fill rows 1 and 3, and rows 0, 2, 4 and 5 get dashes.
            var found = ((cursor < playRecord.annualRecords.Count));
            ActiveRankingRecord record = null;
            if (found)
            {
                int parsed = (i * 2) + 1;
                record = playRecord.annualRecords[cursor];
                found = (record.total > 0 && (record.tourId % 100) == parsed );
            }
            if ( found)
            {
                Text t1 = item.transform.Find("Text (L)").GetComponent<Text>();
                // The millions digit must be 1 to 4, since this indexer has no fallback.
                t1.text = sequenceToTitle[(record.tourId / 1000000) % 10];

                Text t2 = item.transform.Find("Text (Order)").GetComponent<Text>();
                t2.text = string.Format("{0:#,0} 位", record.order);

                Text t3 = item.transform.Find("Text (R)").GetComponent<Text>();
                t3.text = string.Format("{0:#,0} g", record.total);

                cursor++;
            }
            else
            {
                Text t1 = item.transform.Find("Text (L)").GetComponent<Text>();
                t1.text = "---";

                Text t2 = item.transform.Find("Text (Order)").GetComponent<Text>();
                t2.text = "--- 位";

                Text t3 = item.transform.Find("Text (R)").GetComponent<Text>();
                t3.text = string.Format("--- g");
            }

            // The last row loses its splitter.
            if (i == (MAX_ROWS - 1))
            {
                Transform splitter = item.transform.Find("Splitter");
                Destroy(splitter.gameObject);
            }
        }
    }
}
