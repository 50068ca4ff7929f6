/*
 * Makes the assigned next button interactable when the explanation starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialExplanation : MonoBehaviour {
	public RectTransform nextButton;

	void Start () {
		Button button = nextButton.GetComponent<Button>();
		button.interactable = true;
	}
}
