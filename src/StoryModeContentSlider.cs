/*
 * Holds the story paragraphs as stacked Text clones and scrolls between them one page at a time.
 * LoadContents decodes a scenario file into paragraph models and one clone per paragraph.
 * ToPrevPage and ToNextPage pick a target page, record a start and end Y and start a timer through
 * FsmEventIgniter. AutoMoving interpolates the position by a 0–1 ratio, and AutoMovingFinished
 * commits the page and notifies the controller.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class StoryModeContentSlider : MonoBehaviour {
	private const float AUTOMOVE_DURATION = 0.24f;
	private const float FLICK_THRESHOLD = 0.24f;

	public RectTransform template;
	public RectTransform storyController;

	/// <summary>
	/// Target and event name pairs handed to fsmMediator_.Ignite to start the timer, idle the
	/// slider and end the timer.
	/// </summary>
	private string[] startStoryModeSliderTimer = new string[] { "TIMER", "Start StoryModeContent Auto Move Timer" };
	private string[] stopStoryModeSlider = new string[] { "FSM", "StoryModeContent Slider Idle" };
	private string[] stopStoryModeSliderTimer = new string[] { "TIMER", "End StoryModeContent Auto Move" };

	private FsmEventIgniter fsmMediator_;

	private byte[] scenarioBytes_;
	private List<net.dallelin.scenarioconverter.model.ScenarioElementModel> scenarioArray_;
	/// <summary>
	/// Height of one page, measured once by CalcContentActualSize and then reused; it stays null
	/// until the first measurement.
	/// </summary>
	private float? contentHeight_;

	private float scrollStartY_;
	private float scrollEndY_;

	private int activePage_;
	private int targetPage_;
	private int totalPages_;
	
	void Awake() {
		fsmMediator_ = GetComponent<FsmEventIgniter>();
		if(fsmMediator_ == null) {
			fsmMediator_ = gameObject.AddComponent<FsmEventIgniter>();
		}
	}

	void Start () {
		scenarioArray_ = new List<net.dallelin.scenarioconverter.model.ScenarioElementModel>();
	}
	
	public int totalPages {
		get { return totalPages_; }
	}

	public int activePage {
		get { return activePage_; }
	}
	
	/// <summary>
	/// Rebuilds the pages: clears models and old Text children, decodes the file bytes with BPE,
	/// reads them as a FlatBuffers ScenarioElementModels root, and adds one model and one Text
	/// clone per document, so totalPages_ equals the document count.
	/// </summary>
	public void LoadContents(string scenarioCode) {
		scenarioArray_.Clear();
		RemoveContents();
		byte[] encoded = Helper.LoadMasterDataAsByteArray(scenarioCode);
		scenarioBytes_ = new BPE().decode(encoded);
		
		FlatBuffers.ByteBuffer buf = new FlatBuffers.ByteBuffer(scenarioBytes_);
		net.dallelin.scenarioconverter.model.ScenarioElementModels scenarios =
			net.dallelin.scenarioconverter.model.ScenarioElementModels.GetRootAsScenarioElementModels(buf);
		
		totalPages_ = 0;
		for (int i = 0; i < scenarios.DocumentsLength; ++i) {
			net.dallelin.scenarioconverter.model.ScenarioElementModel item = scenarios.GetDocuments (i);
			scenarioArray_.Add(item);

			RectTransform entryClone = GameObject.Instantiate(template);
			entryClone.gameObject.SetActive(true);
			entryClone.SetParent(transform, false);

			Text elementText = entryClone.GetComponent<Text>();
			elementText.text = item.Text;

			totalPages_++;
		}
	}
	
	/// <summary>
	/// Destroys the game object of each active Text found under the slider, clearing the previous
	/// scenario's pages.
	/// </summary>
	private void RemoveContents() {
		Text[] array = GetComponentsInChildren<Text>();
		foreach (Text child in array) {
			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Page n sits at n times the page height, so local origin is the position for page 0.
	/// </summary>
	public void ResetStoryModeParagraph(GameObject caller) {
		activePage_ = targetPage_ = 0;
		
		RectTransform contentTransform = gameObject.GetComponent<RectTransform>();
		contentTransform.transform.localPosition = Vector3.zero;
	}

	public net.dallelin.scenarioconverter.model.ScenarioElementModel GetParagraph(int page) {
		// An index past the end falls back to paragraph 0.
		if (page < scenarioArray_.Count) {
			return scenarioArray_[page];
		}
		return scenarioArray_[0];
	}
	
	/// <summary>
	/// Page height is the layout group's spacing plus the template's LayoutElement preferred
	/// height, e.g. 20 + 300 = 320; the test clone is only read and then destroyed.
	/// </summary>
	private float CalcContentActualSize() {
		if (contentHeight_ == null) {
			RectTransform testClone = GameObject.Instantiate(template);
			var layoutGroup = gameObject.GetComponent<VerticalLayoutGroup>();
			LayoutElement layoutElement = testClone.GetComponent<LayoutElement>();
			contentHeight_ = layoutGroup.spacing + layoutElement.preferredHeight;
			GameObject.Destroy(testClone.gameObject);
		}
		return contentHeight_.Value;
	}
	
	public void StartDragContentSlider() {
	}

	public void AutoMoving(float ratio) {
		DoAutoMove (ratio);
	}
	
	private void DoAutoMove(float ratio) {
		RectTransform contentTransform = gameObject.GetComponent<RectTransform>();
		// Linear interpolation: with start 0, end 320 and ratio 0.25, newY is 80.
		float newY = (scrollEndY_ - scrollStartY_) * ratio + scrollStartY_;
		contentTransform.transform.localPosition = new Vector3(contentTransform.transform.localPosition.x, newY, contentTransform.transform.localPosition.z);
	}
	
	/// <summary>
	/// Snaps to the end Y and commits targetPage_ before notifying the controller, whose
	/// OnParagraphScrollFinished reads activePage.
	/// </summary>
	public void AutoMovingFinished() {
		RectTransform contentTransform = gameObject.GetComponent<RectTransform>();
		contentTransform.transform.localPosition = new Vector3(contentTransform.transform.localPosition.x, scrollEndY_, contentTransform.transform.localPosition.z);
		activePage_ = targetPage_;

		storyController.SendMessage("OnParagraphScrollFinished");
	}

	public void OnPrevPageButtonPressed() {
		SoundController.Instance.PlaySE(SoundController.SE.SOUND_GENERIC_BUTTON);
		ToPrevPage();
	}

	public void ToPrevPage() {
		// Clamped at 0, so on the first page the target equals the active page and no scroll
		// starts.
		targetPage_ = Math.Max(activePage_ - 1, 0);
		if (activePage_ != targetPage_) {
			StopAutoMove();
			float actualHeight = CalcContentActualSize();
			RectTransform contentTransform = gameObject.GetComponent<RectTransform>();
			StartAutoMove(contentTransform.transform.localPosition.y, actualHeight * targetPage_);
			storyController.SendMessage("OnParagraphScrollStarted");
		} else {
			print ("current page is first.");
		}
	}

	public void OnNextPageButtonPressed() {
		SoundController.Instance.PlaySE(SoundController.SE.SOUND_GENERIC_BUTTON);
		ToNextPage();
	}
	
	public void ToNextPage() {
		// Clamped at the last page; with 5 pages and page 4 active the target stays 4 and nothing
		// moves.
		targetPage_ = Math.Min(activePage_ + 1, totalPages_ - 1);
		if (activePage_ != targetPage_) {
			// Any running move is stopped first, so a new press starts from the current position.
			StopAutoMove();
			float actualHeight = CalcContentActualSize();
			RectTransform contentTransform = gameObject.GetComponent<RectTransform>();
			// The end Y is page height times target page, e.g. page 2 at height 320 ends at 640.
			StartAutoMove(contentTransform.transform.localPosition.y, actualHeight * targetPage_);
			storyController.SendMessage("OnParagraphScrollStarted");
		} else {
			print ("current page is last.");
		}
	}
	
	private void StartAutoMove(float sVal, float eVal) {
		scrollStartY_ = sVal;
		scrollEndY_ = eVal;

		float actualHeight = CalcContentActualSize();
		// Duration scales with distance: 0.24 s per page height, so a move of 1.5 pages takes 0.36
		// s.
		float duration = AUTOMOVE_DURATION * (Mathf.Abs(scrollEndY_ - scrollStartY_) / actualHeight);
		// The TIMER duration is set before the start event is ignited.
		fsmMediator_.SetFloat("TIMER", "Duration", duration);
		fsmMediator_.Ignite(startStoryModeSliderTimer);
	}
	
	private void StopAutoMove() {
		fsmMediator_.Ignite(stopStoryModeSlider);
		fsmMediator_.Ignite(stopStoryModeSliderTimer);
	}
}
