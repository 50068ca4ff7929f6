/*
 * Shows the best record's body length in centimetres with one decimal, so a stored 473 gives "47.3
 * cm". With no best record it shows "--- cm".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogBestBodyLength : MonoBehaviour {
	
	public ResultDialogBestBodyLength() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;

		Text text = this.GetComponent<Text>();
		if (record.bestRecord != null) {
			double value = record.bestRecord.bodyLength * 0.1;
			text.text = value.ToString("F1") + " cm";
		}
		else {
			text.text = "--- cm";
		}
	}
}
