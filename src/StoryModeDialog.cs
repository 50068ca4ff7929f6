/*
 * Opens and closes the story dialog. ShowStory and ShowPrologue ask the controller to load a
 * chapter and then show the dialog with its next arrow. The close button either advances the
 * tutorial for a prologue or hides the dialog through an interstitial ad call.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoryModeDialog : MonoBehaviour {
	private const string NextButtonSignature = "Interaction Region/Next Arrow/Button Next";

	public RectTransform storyController;
	
	private bool isPrologue = false;

	void Start () {
		// The previous-page button is switched off at start.
		Transform buttonPrev = transform.Find("Interaction Region/Button Prev");
		if (buttonPrev != null) {
			buttonPrev.gameObject.SetActive(false);
		}

		Hide();
	}
	
	public void ShowStory(int chapter) {
		isPrologue = false;
		storyController.SendMessage ("LoadContents", chapter);
		
		Show ();
	}

	public void ShowPrologue(int chapter) {
		isPrologue = true;
		storyController.SendMessage ("LoadContents", chapter);
		
		Show ();
	}

	public void Show() {
		Transform button = transform.Find(NextButtonSignature);
		if(button != null) {
			button.SendMessage("Show");
		}
		Helper.ShowContent(gameObject);
	}

	/// <summary>
	/// Both paths switch to bgm04; a prologue hides at once and moves the tutorial on, while a
	/// regular story passes Hide as the callback for the ad view.
	/// </summary>
	public void OnCloseStoryViewButtonPressed() {
		SoundController.Instance.PlayBGMById("bgm04");
		if (isPrologue) {
			Hide();
			
			var tutorialController = (TutorialController)FindObjectOfType(typeof(TutorialController));
			tutorialController.Next();
		} else {
			IMobileInterstitialController.Instance.ActivateAdView(new UnityAction(Hide));
		}
	}
	
	public void Hide() {
		Helper.HideContent(gameObject);
		Transform button = transform.Find(NextButtonSignature);
		if(button != null) {
			button.SendMessage("Hide");
		}
	}
}
