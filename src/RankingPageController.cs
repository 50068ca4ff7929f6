/*
 * Shows one of five ranking views on a single page. Each public entry point broadcasts a
 * CoverAction with its page type, then its matching refresh message, then shows the page. The page
 * starts hidden. Closing goes through the interstitial controller's ActivateAdView with Hide as
 * the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RankingPageController : MonoBehaviour {

    public RectTransform underlay;

    // Use this for initialization
    void Start () {
        Hide ();
	}

	private void SetRankingPageType( string contentType )
	{
		// With RequireReceiver, Unity logs an error if no component on this object or its children
		// handles CoverAction.
		BroadcastMessage ("CoverAction", contentType,  SendMessageOptions.RequireReceiver);
	}
	
	public void RankingProgress()
	{
		SetRankingPageType ("progress");
        BroadcastMessage("RefreshRankingProgress", SendMessageOptions.RequireReceiver);
		Show ();
	}

	public void RankingFinalResult()
	{
		SetRankingPageType ("finalResult");
        BroadcastMessage("RefreshRankingFinalResult", SendMessageOptions.RequireReceiver);
		Show ();
	}

	public void AnnualRanking()
	{
		SetRankingPageType ("annual");
		BroadcastMessage ("RefreshAnnualRanking", SendMessageOptions.RequireReceiver);
		Show ();
	}

	public void TotalRanking()
	{
		SetRankingPageType ("totalRanking");
		BroadcastMessage ("RefreshTotalRanking", SendMessageOptions.RequireReceiver);
		Show ();
	}

    /**
     * トーナメント優勝ランキング
     */
    public void History()
    {
        SetRankingPageType("history");
        BroadcastMessage("RefreshHistory", SendMessageOptions.RequireReceiver);
        Show();
    }

	public void Show()
	{
		Helper.ShowContent (gameObject);
	}

    public void OnCloseButtonPressed()
    {
        IMobileInterstitialController.Instance.ActivateAdView(Hide);
    }

	public void Hide()
	{
		Helper.HideContent (gameObject);
	}
}
