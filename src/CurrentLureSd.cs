/*
 * Shows the player's chosen lure portrait with a Show trigger, or fires Hide before the first
 * story, both on start and whenever the panel is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentLureSd : MonoBehaviour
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
        if (Tutorial.Instance.PreFirstStory())
        {
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("Hide");
        }
        else
        {
            Image image = GetComponent<Image>();
            image.sprite = ConsoleUtil.Instance.GetSdLureImage(PlayRecord.Instance.playerProf.lureId);
            
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("Show");
        }
    }

    /// <summary>
    /// Runs the same refresh as RefreshRankingPanel and re-reads the lure id, so a changed lure
    /// gets its image.
    /// </summary>
    public void UpdatePortrait()
    {
        RefreshRankingPanel();
    }
    #endregion
}
