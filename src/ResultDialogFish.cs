/*
 * Sets this Image to the fish sprite that ConsoleUtil returns for the fishing condition's
 * fishType, then resizes the Image to the sprite's native size.
 */
using net.dallelin.luregirlsconverter.model;
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogFish : MonoBehaviour {
	
	public ResultDialogFish() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		string fishType = record.fishingCondition.fishType;

		Image image = this.GetComponent<Image>();
		image.sprite = ConsoleUtil.Instance.GetFishImage(fishType);
		image.SetNativeSize();
	}
}
