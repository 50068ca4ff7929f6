/*
 * Builds the mission list for the player's current lure, one row per mission master, each with its
 * caption, category icon and cleared mark taken from saved mission states. It reacts to
 * UpdateMissionModeView broadcasts by rebuilding and showing itself only for "missions". It hides
 * by moving off-screen rather than by deactivating.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using net.dallelin.luregirlsconverter.model;

public class MissionListView : MonoBehaviour
{
	private const int MAX_MISSION = 50;
	public RectTransform template;

	public MissionListView ()
	{
	}

	//----------------------------
	// æ
	//----------------------------
	void Start () {
		// The list is built at startup but starts off-screen.
		LoadContents ();
		Hide ();
	}

	//-------------------------------
	// ãã¼ã¿ã®åå¾
	//-------------------------------
	public void LoadContents () {
		RemoveContents ();

		var playRecord = PlayRecord.Instance;
		// Both lookups are indexed by lureId, so the saved list needs an entry at that index.
		var missions = playRecord.lureMissionsList[playRecord.playerProf.lureId].missions;
		var missionMasters = MissionUtil.Instance.LookupMissionsByLureId (playRecord.playerProf.lureId);
		if (missionMasters.Count > 0) {
			var scrollRect = GetComponentInChildren<ScrollRect>();
			var content = scrollRect.content;
			foreach (var missionMaster in missionMasters) {
				var instance = Instantiate(template);
				instance.gameObject.SetActive(true);
				instance.SetParent(content.transform, false);

				var missionText = instance.transform.Find ("Mission Text");
				if (missionText != null) {
					var text = missionText.GetComponent<Text> ();
					if (string.IsNullOrEmpty (missionMaster.Caption)) {
						text.text = string.Empty;
					}
					else {
						text.text = missionMaster.Caption;
					}
				}

				// The category and clear state reach MissionListCategory and MissionListClearMark
				// on the row by broadcast.
				instance.BroadcastMessage("UpdateMissionCategory", missionMaster.Category, SendMessageOptions.DontRequireReceiver);
				
				// is cleard?
				var missionClear = LookupLureMissionStateByMissionId (missions, missionMaster.MissionId);
				if (missionClear != null && missionClear.a) {
					instance.BroadcastMessage("UpdateMissionClearMark", true, SendMessageOptions.DontRequireReceiver);
				} else {
					instance.BroadcastMessage("UpdateMissionClearMark", false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	// ãç¾å¨ã®ç»é¢æ§æãä¸æ¦ç ´æ£ãã
	public void RemoveContents ()
	{
		// Only rows with a MissionListItem are found, and GetComponentsInChildren skips inactive
		// objects.
		var items = GetComponentsInChildren<MissionListItem> ();
		foreach (var item in items) {
			Destroy(item.gameObject);
		}
	}

	private LureMissionState LookupLureMissionStateByMissionId (LureMissionState[] states, int missionId)
	{
		// Linear search on field i that returns the first match, or null.
		for (var i = 0; i < states.Length; ++ i) {
			if (states[i].i == missionId) {
				return states[i];
			}
		}

		return null;
	}
	
	//-------------------------------
	// è¡¨ç¤ºã¨ãã¢
	//-------------------------------
	public void RefreshStoryView () {
	}
	
	public void RefreshFlavorView () {
	}
	
	public void UpdateMissionModeView (string target) {
		if (target.Equals ("missions")) {
			LoadContents ();
			Show ();
		}
		else {
			Hide ();
		}
	}

	//--------------------------
	// ååå¶å¾¡
	//--------------------------
	// éç¤ºããã£
	public void Show () {
		var rect = this.GetComponent<RectTransform> ();
		rect.localPosition = Vector3.zero;
	}

	// éç¤ºã«ãã
	public void Hide () {
		var rect = this.GetComponent<RectTransform> ();
		// Moving it 960 units up places it out of view. The inner slider is reset, so the list
		// reopens at its start position.
		rect.localPosition = new Vector3 (0, 960, 0);
		var slider = this.transform.Find ("Mask/Content Slider");
		if (slider != null) {
			rect = slider.GetComponent<RectTransform> ();
			rect.localPosition = Vector3.zero;
		}
	}
}
