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
            Animator anim2 = GetComponent<Animator>();
            anim2.SetTrigger("Hide");
        }
        else
        {
            Image image = GetComponent<Image>();
            image.sprite = ConsoleUtil.Instance.GetSdLureImage(PlayRecord.Instance.playerProf.lureId);
            
            Animator anim2 = GetComponent<Animator>();
            anim2.SetTrigger("Show");
        }
    }

    public void UpdatePortrait()
    {
        RefreshRankingPanel();
    }
    #endregion
}
