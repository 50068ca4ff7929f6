/*
 * Creates ten star objects named 0 to 9 from the template. It then broadcasts UpdateStar with
 * energies plus recovered stars, so each star sets its own state.
 */
using UnityEngine;

public class StarContainer : MonoBehaviour {

    public RectTransform template;

    // Use this for initialization
    void Start () {
        LoadContents();
        UpdateStarPanel();
    }

    public void LoadContents()
    {
        for (int i = 0; i < 10; i++)
        {
            RectTransform star = Instantiate(template);
            star.gameObject.SetActive(true);
            star.SetParent(transform, false);
            star.name = i.ToString();
        }
    }

    public void UpdateStarPanel()
    {
        int hasStar = PlayRecord.Instance.playerProf.energies + PlayRecord.Instance.recoveredStars;
        // Any count of 10 or more lights all ten stars.
        BroadcastMessage("UpdateStar", hasStar, SendMessageOptions.RequireReceiver);
    }
}
