/*
 * Shows the class name of the running tour, taken from the digits of its id above the millions
 * place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActiveTourTitle : MonoBehaviour
{
    public void RefreshRankingProgress()
    {
        Dictionary<int, string> sequenceToTitle = new Dictionary<int, string>();
        sequenceToTitle.Add(1, "マスターズ");
        sequenceToTitle.Add(2, "ツアー");
        sequenceToTitle.Add(3, "チャレンジャー");
        sequenceToTitle.Add(4, "フューチャーズ");

        PlayRecord playRecord = PlayRecord.Instance;
        // Integer division keeps the leading digits, so tourId 2000005 gives 2. Values outside 1
        // to 4 show dashes.
        int seq = playRecord.activeTourRecord.tourId / 1000000;

        if (sequenceToTitle.ContainsKey(seq))
        {
            Text currentTitle = GetComponent<Text>();
            currentTitle.text = sequenceToTitle[seq];
        }
        else
        {
            Text currentTitle = GetComponent<Text>();
            currentTitle.text = "---";
        }
    }
}
