/*
 * Shows an interstitial ad and runs the callers' close handlers once it is dismissed.
 * ActivateAdView queues the handler and, on first use, adds the ad component and waits for its
 * ready event before showing; later calls show the ad right away. Hide, reached on close, on
 * failure or after a failed show, invokes and then clears every queued handler.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// インタースティシャル広告のAdスポットごとの表示を制御する
/// </summary>
public class IMobileInterstitialController : MonoBehaviour
{
	protected static IMobileInterstitialController instance_;
	public static IMobileInterstitialController Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (IMobileInterstitialController)FindObjectOfType(typeof(IMobileInterstitialController));
				if (instance_ == null) {
					Debug.LogError("IMobileInterstitialController Not Found.");
				}
			}
			return instance_;
		}
	}

	private UnityEvent cbOnClosed;
	
	private IMobileInterstitialAd adComponent;
	/// <summary>
	/// Only the first ready event triggers ShowAd, and later ready events are ignored.
	/// </summary>
	private bool isFirstAdView;

    // Use this for initialization
   	void Start()
   	{
   		// The handler list is created in Start, so ActivateAdView and Hide need Start to have run.
   		cbOnClosed = new UnityEvent();

   		// 最初の広告表示の場合はレディが完了した段階で見せる
   		isFirstAdView = true;

   		// 広告ビューは非表示にしておく
   		Hide();
   	}
   	
   	public void ActivateAdView(UnityAction onClosed)
   	{
   		cbOnClosed.AddListener(onClosed);
   		Show();

   		adComponent = gameObject.GetComponent<IMobileInterstitialAd>();
   		if (adComponent == null) {
   			adComponent = gameObject.AddComponent<IMobileInterstitialAd>();

   			// コールバックのセットアップ
	 		adComponent.OnInterstitialAdReadied.AddListener(OnAdReadied);
	 		adComponent.OnInterstitialAdClosed.AddListener(HideWithSpotId);
	 		adComponent.OnInterstitialAdFailed.AddListener(HideWithSpotId);
   		} else {
   			// 表示
   			ShowAd();
   		}
   	}

   	public void Show()
   	{
   		Helper.ShowContent(gameObject);
   	}
   	
   	public void Hide()
   	{
   		Helper.HideContent(gameObject);
    	cbOnClosed.Invoke();
    	// Clearing after invoking makes each handler run only once, even across several ads.
    	cbOnClosed.RemoveAllListeners();
   	}

    public void ShowAd()
    {
    	if (adComponent != null) {
	     	var result = adComponent.ShowAd();
	     	if (!result) {
				Hide();
			}
		}
    }

    public void OnAdReadied(string spotId)
   	{
		if (isFirstAdView) {
			isFirstAdView = false;
			ShowAd();
		}
   	}
   	
    public void HideWithSpotId(string spotId)
    {
		Hide();
    }

    public void ForceClose()
    {
    	Hide();
    }
}
