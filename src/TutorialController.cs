/*
 * Runs the tutorial as a chain of steps. Each step method queues a TutorialProc holding the
 * explanation and button clone it put up and the method that runs next. Next dequeues that proc,
 * fades those elements out and calls the stored method. The chain runs Prologue, FirstMessage and
 * three button explanations, and ends when a proc has no next method. Explanation text comes from
 * a BPE-compressed FlatBuffers list loaded in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

public class TutorialController : MonoBehaviour {
	/// <summary>
	/// Values index the loaded message list, so their order must match the documents in the message
	/// file.
	/// </summary>
	private enum ExplanationId {
		STORY = 0,
		FIRST = 1,
		BUTTON_MISSION = 2,
		BUTTON_LURE,
		BUTTON_PLAY,
	}

	protected static TutorialController instance_;

	public RectTransform mask;
	public RectTransform explanationTemplate;
	public RectTransform btnMission;
	public RectTransform btnPlay;
	public RectTransform btnLure;
	public RectTransform btnProgress;
	public RectTransform btnFirstPlay;

	public RectTransform storyView;

	byte[] bytes_;
	List<TutorialMessage> array_;

	/// <summary>
	/// Marks that the prologue story is showing behind a clear, click-through mask; the next Next
	/// call removes the mark and restores the blocking overlay.
	/// </summary>
	Queue<ExplanationId> previousProc = new Queue<ExplanationId>();
	/// <summary>
	/// Pending steps, each holding what the current step shows and which method continues; in
	/// normal use one is queued at a time.
	/// </summary>
	Queue<TutorialProc> queue = new Queue<TutorialProc>();

	/// <summary>
	/// Finds the scene's controller on first use and caches it; if none exists it logs an error and
	/// returns null.
	/// </summary>
	public static TutorialController Instance {
		get {
			if (instance_ == null) {
				instance_ = (TutorialController)FindObjectOfType(typeof(TutorialController));
				if(instance_ == null) {
					Debug.LogError("TutorialController Not Found.");
				}
			}
			return instance_;
		}
	}

	void Start () {
		Hide();

		byte[] encoded = Helper.LoadMasterDataAsByteArray("MasterDatas/TutorialMessageCompressed.bytes");
		bytes_ = new BPE().decode(encoded);
		
		array_ = new List<TutorialMessage> ();
		FlatBuffers.ByteBuffer buf = new FlatBuffers.ByteBuffer (bytes_);
		TutorialMessageList messages = TutorialMessageList.GetRootAsTutorialMessageList (buf);
		for (int i = 0; i < messages.DocumentsLength; ++i) {
			TutorialMessage item = messages.GetDocuments (i);
			array_.Add(item);
		}
	}

	protected IEnumerator DebugTutorial() {
		yield return new WaitForSeconds(0.0f);

		BeginTutorial ();
	}

	/// <summary>
	/// Seeds the queue with a step that has nothing to fade and continues to Prologue, so the first
	/// Next starts the chain.
	/// </summary>
	public void BeginTutorial() {
		var proc = new TutorialProc();
		proc.currentExplanationRect = null;
		proc.currentUiRect = null;
		proc.nextEntryPoint = Prologue;
		queue.Enqueue(proc);

		Show ();
		
		Next ();
	}

	public void Next() {
		if (previousProc.Count > 0) {
			previousProc.Dequeue();
			Image image = mask.GetComponent<Image>();
			// Sets the mask back to a black overlay at 0.5625 alpha that catches clicks.
			image.color = new Color(0f, 0f, 0f, 0.5625f);
			image.raycastTarget = true;
		}

		if (queue.Count > 0) {
			var proc = queue.Dequeue();
			if (proc.currentExplanationRect != null) {
				// Elements of the finished step fade out and destroy themselves through
				// TutorialElementFadeOut.
				proc.currentExplanationRect.gameObject.AddComponent<TutorialElementFadeOut>();
			}
			if (proc.currentUiRect != null) {
				proc.currentUiRect.gameObject.AddComponent<TutorialElementFadeOut>();
			}
			// A null next method ends the tutorial, as does an empty queue.
			if (proc.nextEntryPoint != null) {
				proc.nextEntryPoint();
			} else {
				Hide ();
			}

		} else {
			Hide ();
		}
	}

	/// <summary>
	/// Clones the explanation template beside it and fills it from the message at the id's index,
	/// turning escaped \n sequences into line breaks; an id past the list end keeps the template
	/// text.
	/// </summary>
	private RectTransform SetExplanation(ExplanationId explanationId) {
		RectTransform item = GameObject.Instantiate(explanationTemplate);
		item.gameObject.SetActive(true);
		item.transform.localPosition = Vector3.zero;
		item.SetParent(explanationTemplate.parent.transform, false);
		Text explanationText = item.GetComponent<Text>();
		if ((int)explanationId < array_.Count) {
			explanationText.text = array_ [(int)explanationId].Message.Replace ("\\n", "\n");
		}
		return item;
	}

	/// <summary>
	/// Clones a button onto the mask at the same world position, and by default turns off its
	/// persistent onClick listeners so only the tutorial's own Next listener acts.
	/// </summary>
	private RectTransform CloneButton(RectTransform buttonTemplate, bool removeListeners = true) {
		RectTransform ret = GameObject.Instantiate(buttonTemplate);
		ret.GetComponent<Image>().SetNativeSize();
		ret.transform.position = buttonTemplate.transform.position;
		// worldPositionStays true keeps the clone over the original button after reparenting.
		ret.SetParent(mask.transform, true);
		Button btn = ret.GetComponent<Button>();
		for (int i = 0; i < btn.onClick.GetPersistentEventCount(); ++i) {
			if (removeListeners) {
				btn.onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
			}
		}

		return ret;
	}

	#region Tutorial

	/// <summary>
	/// Makes the mask clear and click-through so the story dialog can be used, records the prologue
	/// in previousProc and opens chapter 0 as a prologue; closing that dialog calls Next, which
	/// continues at FirstMessage.
	/// </summary>
	public void Prologue() {
		var proc = new TutorialProc();
		proc.currentExplanationRect = null;
		proc.currentUiRect = null;
		proc.nextEntryPoint = FirstMessage;
		queue.Enqueue(proc);

		Image image = mask.GetComponent<Image>();
		image.color = Color.clear;
		image.raycastTarget = false;

		previousProc.Enqueue (ExplanationId.STORY);
		storyView.SendMessage ("ShowPrologue", 0, SendMessageOptions.DontRequireReceiver);
	}

	public void FirstMessage() {
		var proc = new TutorialProc();
		proc.currentExplanationRect = SetExplanation(ExplanationId.FIRST);
		proc.currentUiRect = null;
		proc.nextEntryPoint = ExplainMissionButton;
		queue.Enqueue(proc);

		// From here a tap anywhere on the mask advances the tutorial.
		Button btn = mask.GetComponent<Button>();
		btn.onClick.AddListener(Next);
	}

	public void ExplainMissionButton() {
		var proc = new TutorialProc();
		proc.currentExplanationRect = SetExplanation(ExplanationId.BUTTON_MISSION);
		proc.currentUiRect = CloneButton(btnMission, true);
		proc.nextEntryPoint = ExplainLureButton;
		queue.Enqueue(proc);
		
		// Tapping the cloned button also advances to the next step.
		Button btn = proc.currentUiRect.GetComponent<Button>();
		btn.onClick.AddListener(Next);
	}

	public void ExplainLureButton() {
		var proc = new TutorialProc();
		proc.currentExplanationRect = SetExplanation(ExplanationId.BUTTON_LURE);
		proc.currentUiRect = CloneButton(btnLure, true);
		proc.nextEntryPoint = ExplainPlayButton;
		queue.Enqueue(proc);
		
		Button btn = proc.currentUiRect.GetComponent<Button>();
		btn.onClick.AddListener(Next);
	}

	/// <summary>
	/// Final step: the Play clone keeps its own listeners and no further step is queued.
	/// </summary>
	public void ExplainPlayButton() {
		var proc = new TutorialProc();
		proc.currentExplanationRect = SetExplanation(ExplanationId.BUTTON_PLAY);
		proc.currentUiRect = CloneButton(btnPlay, false);
		proc.nextEntryPoint = null;
		queue.Enqueue(proc);

		Animator animator = btnFirstPlay.GetComponent<Animator>();
		animator.SetTrigger("Show");
		// yOffs is set right after AddComponent and before ProgressArrow's Start, so its tween
		// uses 480.
		ProgressArrow arrow = btnFirstPlay.gameObject.AddComponent<ProgressArrow>();
		arrow.yOffs = 480;
		animator = btnProgress.GetComponent<Animator>();
		animator.SetTrigger("Disabled");

		// Mask taps stop calling Next from here on.
		Button btn = mask.GetComponent<Button>();
		btn.onClick.RemoveListener(Next);
	}

	#endregion

	#region HideShow

	public void Show() {
		Helper.ShowContent(gameObject);
	}
	
	public void Hide() {
		Helper.HideContent(gameObject);
	}

	#endregion
}
