/*
 * Shows a full-screen text popup ad only while PlayRecord.textPopupDisplayed has no value, and
 * raises OnTextPopupAdClosed when the SDK reports that this spot closed.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class IMobileTextPopupAd : MonoBehaviour
{
	// 画面表示のSpotIdはIMobile管理画面で確認する
	private const string IMOBILE_TEXTPOPUP_PID	= "YOUR_IMOBILE_PID";
	private const string IMOBILE_TEXTPOPUP_MID	= "YOUR_IMOBILE_MID";
	private const string IMOBILE_TEXTPOPUP_SID	= "YOUR_IMOBILE_SID";

	private const bool IMOBILE_TEST_MODE		= false;

    public AdCallback OnTextPopupAdClosed;
    
	private int? alreadyShown;

    void Awake()
    {
    	// Created here if the inspector left it null, so the close handler's Invoke has a target.
    	if (OnTextPopupAdClosed == null) {
            OnTextPopupAdClosed = new AdCallback();
    	}
    }

    // Use this for initialization
    void Start()
    {
		var present = PlayRecord.Instance.textPopupDisplayed;
		// Registers the spot, adds this object as an observer by name, starts and then shows the
		// ad; the flag is set afterwards so later Start calls skip all of it.
		if (!present.HasValue) {
			// 広告機能有効化
			IMobileSdkAdsUnityPlugin.registerFullScreen(IMOBILE_TEXTPOPUP_PID, IMOBILE_TEXTPOPUP_MID, IMOBILE_TEXTPOPUP_SID);

			// このゲームオブジェクトをObserver登録
			IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);
			
			// 広告掲載開始
			IMobileSdkAdsUnityPlugin.start (IMOBILE_TEXTPOPUP_SID);
	  
			// 広告描画開始
			IMobileSdkAdsUnityPlugin.show (IMOBILE_TEXTPOPUP_SID);

			// 起動後のテキストポップアップ表示フラグをメモリ上に記録
			PlayRecord.Instance.textPopupDisplayed = 1;
		}
    }

    // ポップアップ広告画面終了
    void imobileSdkAdsSpotDidClose(string jsonText)
    {
        print("Closed:SpotId:" + jsonText);
        // The SDK reports closes for any spot, and only this popup's spot ID raises the event.
        var spotId = JsonUtility.FromJson<IMobileCallbackArg>(jsonText).spotid;
        if (IMOBILE_TEXTPOPUP_SID.Equals(spotId)) {
        	OnTextPopupAdClosed.Invoke(spotId);
        }
    }
}
