/*
 * Shows the best score with thousands separators in the row's right-hand text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPageBestScore : MonoBehaviour {
	public void RefreshHistory() {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.transform.Find ("Text (R)").GetComponent<Text> ();
		text.text = String.Format("{0:#,0}", record.bestRecord.score);
	}
}
