/*
 * Shows a twelve-day date range for the fiscal year of the annual records. Each fiscal year counts
 * as twelve days after the server measure start, and dates are taken after a nine-hour shift.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class AnnualRecordsPeriod : MonoBehaviour
{
    public void RefreshAnnualRanking()
    {
        var playRecord      = PlayRecord.Instance;
        var serverMeasure   = playRecord.serverMeasureTime;
        var fiscalYear      = GetFiscalYear(playRecord.annualRecords);
        // Example: fiscal year 3 gives an offset of 24 days.
        long fiscalYearMs   = (long)((fiscalYear - 1) * 12) * (24*60*60) * 1000;
        long criterionYear  = serverMeasure.measure + fiscalYearMs;
        var measureTime     = new DateTime(1970, 1, 1).AddTicks(criterionYear * 10000);
        var measureTimeEnd  = measureTime.AddDays(11);
        DateTime convertedMeasureTime   = measureTime.AddHours(9).Date;
        DateTime convertedMeasureTimeEnd= measureTimeEnd.AddHours(9).Date;

        Text period = GetComponent<Text>();
        period.text = string.Format("{0,2}月{1,2}日 - {2,2}月{3,2}日", convertedMeasureTime.Month, convertedMeasureTime.Day, convertedMeasureTimeEnd.Month, convertedMeasureTimeEnd.Day);
    }

    /// <summary>
    /// Returns the first record's fiscal year, or 0 for an empty list, which puts the range twelve
    /// days before the measure start.
    /// </summary>
    private int GetFiscalYear(List<ActiveRankingRecord> records)
    {
        int i = 0;
        while( i < records.Count)
        {
            return records[i].fiscalYear;
        }
        return 0;
    }
}
