/*
 * Shows the last record's score with thousands separators, so 98765 appears as "98,765".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogScore : MonoBehaviour {
	
	public ResultDialogScore() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		
		Text text = this.GetComponent<Text>();
		text.text = string.Format("{0:#,0}", record.lastRecord.score);
	}
}
