/*
 * Shows the player's current rank in the running tour, padded to four characters, or dashes when
 * the rank is zero or below, and logs the raw value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveTourOrder : MonoBehaviour
{
    public void RefreshRankingProgress()
    {
        Text text = GetComponent<Text>();
        if (PlayRecord.Instance.activeTourRecord.order > 0)
        {
            text.text = string.Format("ただいまの順位 {0, 4} 位", PlayRecord.Instance.activeTourRecord.order);
        }
        else
        {
            text.text = "ただいまの順位  --- 位";
        }

        print("ORDER: " + PlayRecord.Instance.activeTourRecord.order);
    }
}
