/*
 * Swaps the character portrait when the active paragraph names a different character. The template
 * is cloned beneath older portraits and the previous one fades out. queue_ holds the portraits
 * still on screen, and a reset clears them and forgets the current code.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class StoryModePortrait : MonoBehaviour {
	public RectTransform template;
	
	Queue<RectTransform> queue_;
	string portraitCode_;
	
	void Start () {
		queue_ = new Queue<RectTransform>();
	}
	
	public void ResetStoryModeParagraph(GameObject caller) {
		queue_.Clear();
		StoryModePortraitChanger[] array = GetComponentsInChildren<StoryModePortraitChanger>();
		foreach (StoryModePortraitChanger child in array) {
			GameObject.Destroy(child.gameObject);
		}
		portraitCode_ = string.Empty;
	}
	
	public void UpdateStoryModeParagraph(GameObject caller) {
		StoryModeController controller = caller.GetComponent<StoryModeController>();
		if (controller != null) {
			var contents = controller.GetParagraph (controller.activePage);
			string nextPortrait = contents.Character;

			// An empty character keeps the current portrait; only a changed name does anything.
			if (!string.IsNullOrEmpty(nextPortrait) && !nextPortrait.Equals(portraitCode_)) {
				int nextLureId = CharacterUtil.Instance.GetLureIdByShortName(nextPortrait);
				// A name whose lure id is not positive fades the current portrait out with no
				// replacement, yet its code is still remembered, so repeating that name does
				// nothing.
				if (nextLureId > 0) {
					Sprite nextSprite = CharacterUtil.Instance.LoadPortrait(nextLureId);
					RectTransform item = GameObject.Instantiate(template);
					item.gameObject.SetActive(true);
					item.SetParent(transform, false);
					item.SetAsFirstSibling();
					Image elementImage = item.GetComponent<Image>();
					elementImage.sprite = nextSprite;
					elementImage.SetNativeSize();
					queue_.Enqueue(item);
					// The fade-in message needs no receiver; once two portraits are queued the
					// older one is dequeued and faded out.
					item.gameObject.SendMessage("BeginFadeIn", SendMessageOptions.DontRequireReceiver);
					if(queue_.Count > 1) {
						RectTransform lastElement = queue_.Dequeue();
						lastElement.SendMessage("BeginFadeOut");
					}
				} else {
					if(queue_.Count > 0) {
						RectTransform lastElement = queue_.Dequeue();
						lastElement.SendMessage("BeginFadeOut");
					}
				}

				portraitCode_ = nextPortrait;
			}
		}
	}
}
