/*
 * Writes the finished tour's points, with thousands separators and no unit, into the "Text (R)"
 * child, and does nothing if that child is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastTourPoint : MonoBehaviour
{
    #region Public Method
    public void RefreshRankingFinalResult()
    {
        PlayRecord playRecord = PlayRecord.Instance;
        Transform total = this.transform.Find("Text (R)");
        if (total != null)
        {
            Text text = total.GetComponent<Text>();
            text.text = string.Format("{0:#,0}", playRecord.activeTourRecord.point);
        }
    }
    #endregion
}
