/*
 * Drives the mission mode dialog and its three tabs. Each tab change stops the voice, plays a
 * click and broadcasts the mode name to every child, which then shows, hides or updates itself.
 * Opening starts on the mission list with bgm04. Closing restores bgm01 and broadcasts
 * "disable-all", which matches no list view, so every list view hides.
 */
using UnityEngine;

public class MissionModeDialog : MonoBehaviour
{
	public MissionModeDialog ()
	{
	}

	//----------------------------
	// æ
	//----------------------------
	void Start () {
		// Hiding at startup also sends "disable-all" to the children.
		Hide ();
	}

	//-------------------------------------------
	// éç¤ºç³»
	//-------------------------------------------
	public void ShowWithSound () {
		ToMissionList ();
		Show ();
	}

	public void Show () {
		Helper.ShowContent (this.gameObject);
	}

	//-------------------------------------------
	// æ¶å»ç³»
	//-------------------------------------------
	public void HideWithSound () {
		SoundController.Instance.PlayBGMById( "bgm01" );
		SoundController.Instance.StopVoice ();
		SoundController.Instance.PlaySE(SE.BUTTON);

		Hide ();
	}

	public void Hide () {
		Helper.HideContent (this.gameObject);
		BroadcastMessage ("UpdateMissionModeView", "disable-all", SendMessageOptions.DontRequireReceiver);
	}

	//-------------------------------------------
	// ç§»åç³»
	//-------------------------------------------
	// BGMãåããï¼
	public void ToMissionList () {
		SoundController.Instance.PlayBGMById( "bgm04" );
		ChangeView ("missions");
	}
	
	public void ToStoryList () {
		ChangeView ("stories");
	}
	
	public void ToFlavorList () {
		ChangeView ("flavors");
	}
	
	private void ChangeView (string mode) {
		SoundController.Instance.StopVoice ();
		SoundController.Instance.PlaySE(SE.BUTTON);
		BroadcastMessage ("UpdateMissionModeView", mode, SendMessageOptions.DontRequireReceiver);
	}
}
