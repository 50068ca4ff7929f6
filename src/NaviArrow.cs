/*
 * Shows the navigation arrow through its Animator's Show trigger only when the controller is on
 * its last page and Tutorial.Instance.PreFirstStory() returns true; otherwise fires Hide.
 */
using UnityEngine;

public class NaviArrow : MonoBehaviour {

	public void UpdateStoryModeParagraph(GameObject caller) {
		StoryModeController controller = caller.GetComponent<StoryModeController>();
		if (controller.isLastPage && Tutorial.Instance.PreFirstStory()) {
			Show();
		} else {
			Hide ();
		}
	}

	public void Show() {
		var animator = GetComponent<Animator>();
		animator.SetTrigger("Show");
	}
	
	public void Hide() {
		var animator = GetComponent<Animator>();
		animator.SetTrigger("Hide");
	}
}
