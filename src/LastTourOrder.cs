/*
 * Writes the finished tour's rank, with thousands separators and "位", into the "Text (R)" child,
 * and skips the write if that child is missing. Zero is printed as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastTourOrder : MonoBehaviour
{
    #region Public Method
    public void RefreshRankingFinalResult()
    {
        Transform order = this.transform.Find("Text (R)");
        if (order != null)
        {
            Text text = order.GetComponent<Text>();
            text.text = string.Format("{0:#,0} 位", PlayRecord.Instance.activeTourRecord.order);
        }
    }
    #endregion
}
