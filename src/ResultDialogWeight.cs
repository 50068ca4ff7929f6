/*
 * Shows the last record's total in grams with thousands separators, so 1500 reads "1,500 g".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogWeight : MonoBehaviour {
	
	public ResultDialogWeight() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		
		Text text = this.GetComponent<Text>();
		text.text = string.Format("{0:#,0} g", record.lastRecord.total);
	}
}
