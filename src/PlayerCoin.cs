/*
 * Shows the player's coin count, with thousands separators, in the first Text under this object,
 * on start and whenever RefreshCoinPanel is called. Nothing changes when the record, profile or
 * Text is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCoin : MonoBehaviour
{
    #region Unity Method
    void Start()
    {
        this.UpdateView();
    }
    #endregion

    #region Public Method
    public void RefreshCoinPanel()
    {
        UpdateView();
    }
    #endregion

    #region Local Method
    public void UpdateView()
    {
        var playRecord = PlayRecord.Instance;
        if (playRecord != null && playRecord.playerProf != null)
        {
            Text text = gameObject.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = string.Format("{0:#,0}", playRecord.playerProf.coin);
            }
        }
    }
    #endregion
}
