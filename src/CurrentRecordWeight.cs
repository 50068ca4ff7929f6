/*
 * Shows the sum of the player's best-record weights in grams, blank before the first story and
 * dashes when the sum is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CurrentRecordWeight : MonoBehaviour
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
            // Aggregate without a seed needs at least one weight, because it throws on an empty
            // list.
            int total = playRecord.bestRecord.weights.Aggregate((sum, num) => sum + num);
            if (total > 0) //player's best record
            {
                text.text = string.Format("{0:#,0} g", total);
            }
            else
            {
                text.text = "--- g";
            }
        }
    }
    #endregion
}
