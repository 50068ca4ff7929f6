/*
 * Provides a final-result refresh hook whose body does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastTourTitle : MonoBehaviour
{
    #region Public Method
    public void RefreshRankingFinalResult()
    {
    }
    #endregion
}
