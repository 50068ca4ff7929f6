/*
 * Writes the running tour's total weight in grams, with thousands separators, into the "Text (R)"
 * child, and does nothing if that child is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveTourTotal : MonoBehaviour
{
    public void RefreshRankingProgress()
    {
        PlayRecord playRecord = PlayRecord.Instance;
        Transform total = this.transform.Find("Text (R)");
        if (total != null)
        {
            Text text = total.GetComponent<Text>();
            text.text = string.Format("{0:#,0} g", playRecord.activeTourRecord.total);
        }
    }
}
