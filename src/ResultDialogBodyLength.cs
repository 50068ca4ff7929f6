/*
 * Shows the last record's body length in centimetres with one decimal place, so a stored 512
 * displays as "51.2 cm".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogBodyLength : MonoBehaviour {
	
	public ResultDialogBodyLength() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;

		double value = record.lastRecord.bodyLength * 0.1;
		Text text = this.GetComponent<Text>();
		text.text = value.ToString("F1") + " cm";
	}
}
