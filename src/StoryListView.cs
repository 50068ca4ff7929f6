/*
 * Builds the story chapter list and shows or hides it on mode broadcasts, just as the mission list
 * does. A picked chapter number is sent on to storyView as ShowStory. Rows point back to this
 * object's RectTransform, so their presses arrive at OnStorySelected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using net.dallelin.luregirlsconverter.model;

public class StoryListView : MonoBehaviour
{
	private const int MAX_CHAPTER = 10;
	public RectTransform template;
	public RectTransform storyView;

	public StoryListView ()
	{
	}

	//----------------------------
	// æ
	//----------------------------
	// Use this for initialization
	void Start () {
		Hide ();
	}

	//-------------------------------
	// ãã¼ã¿ã®åå¾
	//-------------------------------
	public void LoadContents () {
		RemoveContents ();

		var playRecord = PlayRecord.Instance;
		var scrollRect = GetComponentInChildren<ScrollRect>();
		var content = scrollRect.content;
		// Lure 1 adds a prologue at 0, while other lures start at chapter 1. Chapters run through
		// MAX_CHAPTER inclusive, giving 11 or 10 rows.
		var offset = playRecord.playerProf.lureId == 1 ? 0 : 1;
		var availableChapters = -1;
		if (PlayRecord.Instance.GetNumberOfAchievedMission () > 0) {
			// One more chapter unlocks per four missions achieved. With 0 achieved the value stays
			// -1 and even the prologue is locked; 1–3 unlocks up to 1, 8 unlocks up to 3, and 36
			// or more is capped at 10.
			availableChapters = Math.Min(MAX_CHAPTER, PlayRecord.Instance.GetNumberOfAchievedMission () / 4 + 1);
		}
		for (; offset <= MAX_CHAPTER; ++ offset) {
			var instance = Instantiate(template);
			instance.gameObject.SetActive(true);
			instance.SetParent(content.transform, false);
			
			var listItem = instance.GetComponent<StoryListItem>();
			listItem.itemId = offset;
			listItem.dialogController = GetComponent<RectTransform>();
			var caption = listItem.transform.FindChild("Story Text");
			if (caption != null) {
				var text = caption.GetComponent<Text>();
				if(offset == 0) {
					text.text = "プロローグ";
				}
				else {
					text.text = string.Format ("ストーリー 第{0}話", offset);
				}
			}
			// Each row's StoryButton is told whether its chapter number falls within the unlocked
			// range.
			instance.BroadcastMessage("UpdateStoryButton", offset <= availableChapters, SendMessageOptions.DontRequireReceiver);
		}
	}

	// ãç¾å¨ã®ç»é¢æ§æãä¸æ¦ç ´æ£ãã
	public void RemoveContents ()
	{
		var list = GetComponentsInChildren<StoryListItem> ();
		foreach (var item in list) {
			Destroy(item.gameObject);
		}
	}

	//-------------------------------
	// è¡¨ç¤º
	//-------------------------------
	// ããããæ¼ããããï¼
	public void OnStorySelected (StoryListItem item) {
		SoundController.Instance.PlaySE(SE.BUTTON);
		// Without options, SendMessage logs an error if storyView has no ShowStory receiver.
		storyView.SendMessage ("ShowStory", item.itemId);
	}
	
	public void UpdateMissionModeView (string target) {
		if (target.Equals ("stories")) {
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
		// Uses the same off-screen hide and slider reset as the mission list.
		rect.localPosition = new Vector3 (0, 960, 0);
		var slider = this.transform.Find ("Mask/Content Slider");
		if (slider != null) {
			rect = slider.GetComponent<RectTransform> ();
			rect.localPosition = Vector3.zero;
		}
	}
}
