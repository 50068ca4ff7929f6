/*
 * Keeps a queue of cloned background images and sets each clone's sprite from a background id.
 * LoadBackground clones the template under the template's parent, queues the clone and remembers
 * the id. GetCurrentBg peeks at the oldest queued clone, and Cleaup destroys that oldest one while
 * at least two exist. Sprite sheets are loaded once per bundle and cached in spriteSheets_.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BackgroundResourceLoader : MonoBehaviour
{
	protected static BackgroundResourceLoader instance_;

	public RectTransform template;
	Dictionary <string, Sprite[]> spriteSheets_ = new Dictionary <string, Sprite[]> ();
	int backgroundId_;
	Queue<RectTransform> queue_;

	public static BackgroundResourceLoader Instance {
		get {
			if (instance_ == null) {
				instance_ = (BackgroundResourceLoader)FindObjectOfType (typeof(BackgroundResourceLoader));
				if (instance_ == null) {
					Debug.LogError ("BackgroundResourceLoader Not Found.");
				}
			}
			return instance_;
		}
	}

	void Start ()
	{
		// -1 lets the first LoadBackground call with any non-negative id build a background;
		// queue_ only exists once Start has run.
		backgroundId_ = -1;
		queue_ = new Queue<RectTransform> ();
	}

	public GameObject LoadBackground (int backgroundId)
	{
		// Asking again for the id already shown returns null and creates nothing.
		if (backgroundId_ != backgroundId) {
			RectTransform newOne = Instantiate (template);
			newOne.gameObject.SetActive (true);
			newOne.SetParent (template.parent.transform, false);
			// Index 0 is drawn first in a UI hierarchy, so the new clone sits behind the earlier
			// backgrounds until Cleaup removes them.
			newOne.SetAsFirstSibling ();

			Image image = newOne.GetComponent<Image> ();
			image.sprite = GetBgSprite (backgroundId);

			queue_.Enqueue (newOne);
			backgroundId_ = backgroundId;
			return newOne.gameObject;
		} else {
			return null;
		}
	}

	public GameObject GetCurrentBg ()
	{
		if (queue_.Count > 0) {
			return queue_.Peek ().gameObject;
		}
		return null;
	}

	public void Cleaup ()
	{
		// With zero or one clone queued nothing happens, so the newest background is never
		// destroyed here.
		if (queue_.Count > 1) {
			RectTransform go = queue_.Dequeue ();
			Destroy (go.gameObject);
		}
	}

	Sprite GetFishSprite (string frameName)
	{
		string bundle = "InGameBg01"; 
		if (!spriteSheets_.ContainsKey (bundle)) {
			Sprite[] sheet = Resources.LoadAll<Sprite> ("Textures/InGame/" + bundle);
			spriteSheets_.Add (bundle, sheet);
		}
		return Helper.LookupSpriteByName (spriteSheets_ [bundle], frameName);
	}

	Sprite GetBgSprite (int backgroundId)
	{
		// Id 0 uses the IngameCut01 sheet and every other id uses IngameBg01; the frame name pads
		// the id to two digits, e.g. 3 gives ingamebg-03 and 12 gives ingamebg-12.
		string bundle = (backgroundId == 0) ? "IngameCut01" : "IngameBg01";
		if (!spriteSheets_.ContainsKey (bundle)) {
			Sprite[] sheet = Resources.LoadAll<Sprite> ("Textures/InGame/" + bundle);
			spriteSheets_.Add (bundle, sheet);
		}
		string frameName = string.Format ("ingamebg-{0:D2}", backgroundId);
		return Helper.LookupSpriteByName (spriteSheets_ [bundle], frameName);
	}
}
