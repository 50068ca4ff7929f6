/*
 * Shows the best body length, stored in tenths, as centimeters, e.g. 235 becomes "23.5 cm".
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryPageBestLength : MonoBehaviour {
	public void RefreshHistory() {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.transform.Find ("Text (R)").GetComponent<Text> ();
		text.text = (record.bestRecord.bodyLength * 0.1).ToString ("F1") + " cm";
	}
}
