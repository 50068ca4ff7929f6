/*
 * Labels the running tour by the date of its first day, using the same twelve-step index and
 * nine-hour shift as the closing time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveTourPeriod : MonoBehaviour
{
    public void RefreshRankingProgress()
    {
        ServerMeasureTime serverMeasureTime = PlayRecord.Instance.serverMeasureTime;
        System.DateTime measureTime = new System.DateTime(1970, 1, 1).AddTicks(serverMeasureTime.measure * 10000);
        System.DateTime currentTime = new System.DateTime(1970, 1, 1).AddTicks(serverMeasureTime.current * 10000);
        print("mt: " + measureTime.ToString());
        print("ct: " + currentTime.ToString());
        long totalDays = (serverMeasureTime.current - serverMeasureTime.measure) / (24 * 60 * 60 * 1000);
        long index = (totalDays % (2 * 6)) + 1;
        System.DateTime localTime = currentTime.AddHours(9);
        // An even index means today is day two, so one day is taken off. Example: 13 days gives 13
        // % 12 + 1 = 2, which is even, so yesterday's date is shown.
        if (index % 2 == 0)
        {
            localTime = localTime.AddHours(-24);
        }
        System.DateTime localDate = localTime.Date;

        Text text = GetComponent<Text>();
        text.text = string.Format("{0,2}月{1,2}日組", localDate.Month, localDate.Day);
    }
}
