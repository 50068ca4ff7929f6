/*
 * Shows when the running two-day tour closes, 23:59 on its second day, using server times shifted
 * by nine hours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveTourClosingDateTime : MonoBehaviour
{
    public void RefreshRankingProgress()
    {
        ServerMeasureTime serverMeasureTime = PlayRecord.Instance.serverMeasureTime;
        // Milliseconds since 1970 times 10000 gives DateTime ticks.
        System.DateTime currentTime = new System.DateTime(1970, 1, 1).AddTicks(serverMeasureTime.current * 10000);
        long totalDays = (serverMeasureTime.current - serverMeasureTime.measure) / (24 * 60 * 60 * 1000);
        // The index runs from 1 to 12, and an odd index means today is day one, so the close moves
        // to tomorrow. Example: 14 days gives 14 % 12 + 1 = 3, which is odd.
        long index = (totalDays % (2 * 6)) + 1;
        System.DateTime localTime = currentTime.AddHours(9);
        if (index % 2 == 1)
        {
            localTime = localTime.AddHours(24);
        }
        System.DateTime closingTime = localTime.Date;
        closingTime = closingTime.AddHours(23);
        closingTime = closingTime.AddMinutes(59);

        Text text = GetComponent<Text>();
        text.text = string.Format("【大会終了時刻 {0,4}年{1,2}月{2,2}日{3:D2}:{4:D2}】", closingTime.Year, closingTime.Month, closingTime.Day, closingTime.Hour, closingTime.Minute);
    }
}
