/*
 * Updates the level bar, the progress percentage and the level label from the player profile, on
 * start and on refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerExperience : MonoBehaviour
{
    #region Unity Method
    void Start()
    {
        this.UpdateView();
    }
    #endregion

    #region Public Method
    public void RefreshPlayerExpPanel()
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
            // update scale x of progress
            float exp = playRecord.playerProf.exp - playRecord.playerProf.prevExp;
            float nextExp = playRecord.playerProf.nextExp - playRecord.playerProf.prevExp;
            // Progress inside the current level, clamped to 0 to 1. Example: prevExp 100, exp 150
            // and nextExp 300 give 50 / 200 = 0.25.
            float percent = Mathf.Clamp01(exp / nextExp);

            Transform progress = this.transform.Find("UserLevel Bar");
            // GetComponentInChildren also checks the bar object itself first, so a UI bar scales
            // its own RectTransform, and only along x.
            RectTransform parent = progress.GetComponentInChildren<RectTransform>();
            if( parent != null)
            {
                parent.localScale = new Vector3(percent, 1.0f, 1.0f);
            }

            // update percent
            Transform text   = this.transform.Find("Player Exp");
            Text childText   = text.GetComponentInChildren<Text>();
            if (childText != null)
            {
                percent = percent * 100.00f;
                int p1 = (int) percent;
                // Keeps the integer part and the first decimal, both truncated. Example: 0.2537
                // becomes 25.37, giving p1 25, p2 3 and " 25.3%".
                int p2 = (int) (percent % 1 * 10);
                childText.text = string.Format("{0,3}.{1}%", p1, p2);
            }

            // update player level
            Transform level = this.transform.Find("Player Level");
            childText       = level.GetComponentInChildren<Text>();
            if (childText != null)
            {
                childText.text = string.Format("{0:#,0}", playRecord.playerProf.level);
            }
        }

    }
    #endregion
}
