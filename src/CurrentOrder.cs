/*
 * Shows the player's overall rank on start and on refresh, blank before the first story. Ranks
 * below 1000 print as they are, and anything from 1000 up prints "999+".
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentOrder : MonoBehaviour
{
    #region Unity Method
    private void Start()
    {
        this.RefreshRankingPanel();
    }
    #endregion

    #region Public Method
    public void RefreshRankingPanel()
    {
        Text text = GetComponent<Text>();

        if (Tutorial.Instance.PreFirstStory())
        {
            text.text = string.Empty;
        }
        else
        {
            PlayRecord playRecord = PlayRecord.Instance;
            if( playRecord.totalRank < 1000)
            {
                text.text = string.Format("{0}", playRecord.totalRank);
            } else
            {
                text.text = "999+";
            }
        }
    }
    #endregion
}
