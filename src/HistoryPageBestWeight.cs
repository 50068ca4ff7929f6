/*
 * Shows the heaviest recorded weight in grams, or a dash placeholder when none is recorded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPageBestWeight : MonoBehaviour {
	public void RefreshHistory() {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.transform.Find ("Text (R)").GetComponent<Text> ();
		// Sorting in place reorders the shared record's list, which leaves the largest weight
		// last.
		record.bestRecord.weights.Sort ();
		text.text = record.bestRecord.weights.Count > 0 ? String.Format("{0:#,0}", record.bestRecord.weights [record.bestRecord.weights.Count - 1]) + " g" : "--- g";
	}
}
