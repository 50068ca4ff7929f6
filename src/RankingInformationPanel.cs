using UnityEngine;
using Parse;

public class RankingInformationPanel : MonoBehaviour
{
    #region Unity Method
    // Use this for initialization
    void Start()
    {
        this.UpdatePanel();
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Local Method
    /// <summary>
    /// Called from Start, but performs no work.
    /// </summary>
    public void UpdatePanel()
    {
    }
    #endregion
}
