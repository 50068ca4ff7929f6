/*
 * Registers one full-screen ad spot with the ad SDK plugin on Start, and has the SDK report back
 * to this object by name. Each SDK callback parses the spot id from its JSON and raises the
 * matching AdCallback only when the id is this spot's. ShowAd shows the ad only after the ready
 * callback has come.
 */
using UnityEngine;

public class IMobileInterstitialAd : MonoBehaviour
{
	// 画面表示のSpotIdはIMobile管理画面で確認する
	private const string IMOBILE_INTERSTITIAL_PID	= "YOUR_IMOBILE_PID";
	private const string IMOBILE_INTERSTITIAL_MID	= "YOUR_IMOBILE_MID";
	private const string IMOBILE_INTERSTITIAL_SID	= "YOUR_IMOBILE_INTERSTITIAL_SID";

	public AdCallback OnInterstitialAdReadied = new AdCallback();
	public AdCallback OnInterstitialAdClosed = new AdCallback();
	public AdCallback OnInterstitialAdFailed = new AdCallback();

	private bool ready;

	// 呼び出し側がコールバックを登録してから広告掲載を開始する
	void Start()
	{
		IMobileSdkAdsUnityPlugin.registerFullScreen(IMOBILE_INTERSTITIAL_PID, IMOBILE_INTERSTITIAL_MID, IMOBILE_INTERSTITIAL_SID);
		IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);
		IMobileSdkAdsUnityPlugin.start(IMOBILE_INTERSTITIAL_SID);
	}

	// 準備ができていれば表示して true を返す
	public bool ShowAd()
	{
		if (ready) {
			IMobileSdkAdsUnityPlugin.show(IMOBILE_INTERSTITIAL_SID);
		}
		return ready;
	}

	/// <summary>
	/// The SDK calls this by name with the notification JSON, which JsonUtility maps onto
	/// IMobileCallbackArg's spotid.
	/// </summary>
	void imobileSdkAdsSpotIsReady(string jsonText)
	{
		ready = true;
		Notify(OnInterstitialAdReadied, jsonText);
	}

	void imobileSdkAdsSpotDidClose(string jsonText)
	{
		Notify(OnInterstitialAdClosed, jsonText);
	}

	void imobileSdkAdsSpotDidFail(string jsonText)
	{
		Notify(OnInterstitialAdFailed, jsonText);
	}

	private void Notify(AdCallback callback, string jsonText)
	{
		var spotId = JsonUtility.FromJson<IMobileCallbackArg>(jsonText).spotid;
		if (IMOBILE_INTERSTITIAL_SID.Equals(spotId)) {
			callback.Invoke(spotId);
		}
	}
}
