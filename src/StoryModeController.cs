/*
 * Coordinates the story view. It loads a chapter's scenario into the slider and exposes the
 * slider's page state. After each page change it plays that paragraph's voice, BGM and sound
 * effect, then broadcasts UpdateStoryModeParagraph so components under it that handle that message
 * refresh.
 */
using UnityEngine;
using System;

public class StoryModeController : MonoBehaviour {
	public RectTransform dialog;
	public RectTransform slider;
	public RectTransform namePlate;
	public RectTransform naviArrow;

	public int totalPages {
		get {
			var component = slider.GetComponent<StoryModeContentSlider>();
			return component.totalPages;
		}
	}

	public int activePage {
		get {
			var component = slider.GetComponent<StoryModeContentSlider>();
			return component.activePage;
		}
	}

	/// <summary>
	/// True on the final page; with zero pages it compares 0 with -1 and is false.
	/// </summary>
	public bool isLastPage {
		get {
			var component = slider.GetComponent<StoryModeContentSlider>();
			return component.activePage == component.totalPages - 1;
		}
	}

	public void LoadContents(int chapter) {
		PlayRecord playRecord = PlayRecord.Instance;
		int partsId = playRecord.playerProf.lureId;
		string prefix = CharacterUtil.Instance.GetPrefixByLureId(playRecord.playerProf.lureId);
		// Both numbers are zero-padded to two digits, e.g. lure id 3, prefix ab and chapter 1 give
		// ScenarioDatas/03/03-ab-01_compressed.bytes.
		string fpath = String.Format("ScenarioDatas/{0:D2}/{0:D2}-{1}-{2:D2}_compressed.bytes", partsId, prefix, chapter);
		
		slider.SendMessage("LoadContents", fpath);

		// Reset is broadcast after loading, so page 0 is active and background and portrait start
		// empty when the direct call below applies the first paragraph.
		BroadcastMessage("ResetStoryModeParagraph", gameObject);
		
		OnParagraphScrollFinished();
	}

	public net.dallelin.scenarioconverter.model.ScenarioElementModel GetParagraph(int page) {
		var component = slider.GetComponent<StoryModeContentSlider>();
		return component.GetParagraph(page);
	}
	
	public void OnParagraphScrollStarted() {
		namePlate.SendMessage("ClearName");
	}
	
	public void OnParagraphScrollFinished() {
		var contents = GetParagraph (activePage);

		var builder = new System.Text.StringBuilder();
		builder.Append("Voice:").Append(contents.Voice);
		builder.Append(", Bgm:").Append(contents.Bgm);
		builder.Append(", Se:").Append(contents.Se);
		print (builder.ToString());

		// Each sound plays only when its id is non-empty, so a paragraph without a BGM keeps the
		// current track.
		if (!string.IsNullOrEmpty(contents.Voice)) {
			SoundController.Instance.PlayVoiceById(contents.Voice);
		}

		if (!string.IsNullOrEmpty(contents.Bgm)) {
			SoundController.Instance.PlayBGMById(contents.Bgm);
		}
		if (!string.IsNullOrEmpty(contents.Se)) {
			SoundController.Instance.PlaySEById(contents.Se);
		}

		BroadcastMessage("UpdateStoryModeParagraph", gameObject);
	}
}
