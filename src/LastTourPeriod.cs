/*
 * Labels the finished tour by its start date, counting days from the server measure start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LastTourPeriod : MonoBehaviour
{
    #region Public Method
    public void RefreshRankingFinalResult()
    {
        var playRecord = PlayRecord.Instance;
        var serverMeasure = playRecord.serverMeasureTime;

        // Counts twelve days per fiscal year plus the tour number minus one. Example: fiscal year
        // 2 and a tourId ending 05 give 12 + 4 = 16 days.
        long serial = (playRecord.activeTourRecord.fiscalYear - 1) * 12 + ((playRecord.activeTourRecord.tourId % 100) - 1);
        long tour = serverMeasure.measure + (serial * (1 * 24 * 60 * 60 * 1000));

        DateTime measureTime = new DateTime(1970, 1, 1).AddTicks(tour * 10000);
        DateTime convertedMeasureTime = measureTime.AddHours(9).Date;

        Text period = GetComponent<Text>();
        period.text = string.Format("{0,2}月{1,2}日組", convertedMeasureTime.Month, convertedMeasureTime.Day);
    }
    #endregion
}
