/*
 * Sets a mission row's category icon from the category string. The three single-letter categories
 * use a fish image at 60% scale, named goals get their own sprite, and any other string falls back
 * to a default.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionListCategory : MonoBehaviour
{
	public MissionListCategory ()
	{
	}
	
	//-------------------------------
	// è¡¨ç¤º
	//-------------------------------
	public void UpdateMissionCategory(string category) {
		var ratio = 1.0f;
		var image = this.GetComponent<Image>();

		switch (category) {
		case "o":
		case "k":
		case "B":
			ratio = 0.6f;
			image.sprite = ConsoleUtil.Instance.GetFishImage (category);
			break;

		case "bodyLength":
			image.sprite = ConsoleUtil.Instance.GetSprite("mission-aimicon01");
			break;

		case "weight":
			image.sprite = ConsoleUtil.Instance.GetSprite("mission-aimicon02");
			break;

		case "score":
			image.sprite = ConsoleUtil.Instance.GetSprite("mission-aimicon04");
			break;

		case "coin":
			image.sprite = ConsoleUtil.Instance.GetSprite("mission-aimicon03");
			break;
			
		default:
			image.sprite = ConsoleUtil.Instance.GetSprite("mission-aimicon05");
			break;
		}

		// Native size is set before scaling, so the ratio multiplies the sprite's own size. Scale
		// is written on every call, so a category that is not a fish resets it to 1.
		image.SetNativeSize ();

		var rectTransform = this.GetComponent<RectTransform> ();
		rectTransform.localScale = new Vector3 (ratio, ratio, 1.0f);
	}
}
