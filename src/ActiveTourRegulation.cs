/*
 * Shows which day of the two-day tour today is: an even index is day two and an odd one is day
 * one. Example: 5 days since the measure start gives index 6, so day two.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveTourRegulation : MonoBehaviour
{
    public void RefreshRankingProgress()
    {
        ServerMeasureTime serverMeasureTime = PlayRecord.Instance.serverMeasureTime;
        long totalDays = (serverMeasureTime.current - serverMeasureTime.measure) / (24 * 60 * 60 * 1000);
        long index = (totalDays % (2 * 6)) + 1;
        int availableDays = (index % 2 == 0) ? 2 : 1;
        Text text = GetComponent<Text>();
        text.text = string.Format("{0}日目/2日間 リミットバス:３匹", availableDays);
    }
}
