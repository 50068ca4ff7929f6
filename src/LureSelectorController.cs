using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/**
 * LureSelectorController controls which lure is focused right now.
 * It is added under script dir of LureSelectorDialogController.
 */
public class LureSelectorController : MonoBehaviour {

	public RectTransform lureProfile;

	/// <summary>
	/// -1 means nothing is focused; OnLureSelected acts only on ids above 0.
	/// </summary>
	private int focusedLureId = -1;

	// Executed on start.
	private void Start() {
		// Focuses the lure in use, so the profile opens on it.
		focusedLureId = PlayRecord.Instance.playerProf.lureId;
		// No DontRequireReceiver is given, so Unity logs an error if nothing under lureProfile
		// handles UpdateProfile.
		lureProfile.BroadcastMessage("UpdateProfile", focusedLureId);
	}
	
	// Executed when OnFocused() method is executed.
	public void OnLureFocused(LureSelectorNode component) {
		PlayRecord dbInstance = PlayRecord.Instance;
		PlayerLure playerLure = Helper.LookupLure(dbInstance.lures, component.lureId);

		// Play SE only when lure is owned.
		if (playerLure != null) {
			SoundController.Instance.PlaySE (1);
			
			focusedLureId = component.lureId;
			BroadcastMessage("UpdateFocusedLure", focusedLureId, SendMessageOptions.DontRequireReceiver);	// LureSelectorNode
			lureProfile.BroadcastMessage("UpdateProfile", focusedLureId);
		}
	}

	/**
	 * Executed when the lure selector is decided to be selected (after user has affirmed action on dialog)
	 */
	public void OnLureSelected() {
		if (focusedLureId > 0) {
			SoundController.Instance.PlaySE (SE.BUTTON);
			PlayRecord dbInstance = PlayRecord.Instance;

			if (dbInstance != null) {
                // Updates the lure in use, then refreshes the Using marks and the flavor list.
                dbInstance.playerProf.lureId = focusedLureId;
                BroadcastMessage("UpdateSelectedLure", focusedLureId, SendMessageOptions.DontRequireReceiver);    // LureSelectorNode
                // Call 'Flavor List View' view to reload content since item flavor has been switched.
                GameObject flavorListView = GameObject.Find("Flavor List View");
                if (flavorListView != null) {
                    flavorListView.SendMessage("LoadContents", SendMessageOptions.DontRequireReceiver);
                }
            }
		}
	}

	// This method is executed with initial log-in (scenario 8.ユーザー該キャラ情報取得)
	public void MarkCurrentLure() {
		PlayRecord dbInstance = PlayRecord.Instance;
		if (dbInstance != null) {
			BroadcastMessage("UpdateSelectedLure", dbInstance.playerProf.lureId, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void InvokeRefreshLureSkillLevelGauge() {
		// Sends -1 if nothing has been focused yet.
		lureProfile.BroadcastMessage("RefreshLureSkillLevelGauge", focusedLureId, SendMessageOptions.DontRequireReceiver);
	}
}
