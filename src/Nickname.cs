/*
 * Shows the player's nickname from Helper on start and on refresh, or an empty label before the
 * first story.
 */
using UnityEngine;
using UnityEngine.UI;

public class Nickname : MonoBehaviour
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
            text.text = Helper.nickname;
        }
    }
    #endregion
}
