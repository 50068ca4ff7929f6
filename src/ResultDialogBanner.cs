/*
 * Chooses a result banner sprite from the catch's body length and sizes the Image to fit it. On
 * success it uses bodyLength, and on failure it uses bodyLengthOnFailed.
 */
using net.dallelin.luregirlsconverter.model;
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogBanner : MonoBehaviour {

	private Sprite[] spriteSheet;
	
	public ResultDialogBanner() {}
	
	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		int value = controller.succeeded ? record.fishingCondition.bodyLength : record.fishingCondition.bodyLengthOnFailed;
		// Integer division by 10 gives the whole-centimetre value used by the thresholds, so 473
		// becomes 47 and selects "score-msg02".
		value /= 10;

		Image image = this.GetComponent<Image>();
		image.sprite = this.GetBannerSprite(value);
		image.SetNativeSize();
	}

	private Sprite GetBannerSprite(int bodyLength) {
		// The sprite sheet is loaded on first use and reused after that. The bands are 50 or more,
		// 45 to 49, 40 to 44, and below 40.
		this.spriteSheet = this.spriteSheet ?? Resources.LoadAll<Sprite>("Textures/InGame/IngameCut02");
		string path;
		if (50 <= bodyLength) {
			path = "score-msg01";
		}
		else if (45 <= bodyLength) {
			path = "score-msg02";
		}
		else if (40 <= bodyLength) {
			path = "score-msg03";
		}
		else
		{
			path = "score-msg04";
		}
		return Helper.LookupSpriteByName(this.spriteSheet, path);
	}
}
