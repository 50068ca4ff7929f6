/*
 * Keeps the story background in step with the active paragraph. Each change of background code
 * clones the template as the bottom-most child and asks the previous clone to fade out.
 * ResetStoryModeParagraph and UpdateStoryModeParagraph arrive as messages broadcast by
 * StoryModeController, and queue_ holds the clone currently on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class StoryModeBackground : MonoBehaviour {
	public RectTransform template;

	private Queue<RectTransform> queue_;
	private string backgroundCode_;
	
	void Start () {
		queue_ = new Queue<RectTransform>();
	}

	/// <summary>
	/// Destroys every child that carries StoryModeBackgroundChanger and clears the remembered code,
	/// so the next update always builds a fresh background.
	/// </summary>
	public void ResetStoryModeParagraph(GameObject caller) {
		queue_.Clear();
		StoryModeBackgroundChanger[] array = GetComponentsInChildren<StoryModeBackgroundChanger>();
		foreach (StoryModeBackgroundChanger child in array) {
			GameObject.Destroy(child.gameObject);
		}
		backgroundCode_ = string.Empty;
	}
	
	public void UpdateStoryModeParagraph(GameObject caller) {
		StoryModeController controller = caller.GetComponent<StoryModeController>();
		if (controller != null) {
			var contents = controller.GetParagraph (controller.activePage);
			string nextBackground = contents.Background;
			// A paragraph with no background falls back to story-bg01, so nextBackground is never
			// empty.
			if (string.IsNullOrEmpty(nextBackground)) {
				nextBackground = "story-bg01";
			}
			print ("next:" + nextBackground + ", current:" + backgroundCode_);

			if (!nextBackground.Equals(backgroundCode_)) {
				RectTransform item = GameObject.Instantiate(template);
				item.gameObject.SetActive(true);
				item.SetParent(transform, false);
				// As first sibling the new clone draws beneath the outgoing one, which then fades
				// away on top of it.
				item.SetAsFirstSibling();

				Image elementImage = item.GetComponent<Image>();
				elementImage.sprite = AdvBgUtil.Instance.GetSprite(nextBackground);

				queue_.Enqueue(item);
				// Keeps one live entry: after the new clone is queued, the older one is dequeued
				// and told to fade out, which ends with it destroying itself.
				if(queue_.Count > 1) {
					RectTransform lastElement = queue_.Dequeue();
					lastElement.SendMessage("BeginFadeOut");
				}

				backgroundCode_ = nextBackground;
			}
		}
	}
}
