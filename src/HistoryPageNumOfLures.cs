/*
 * Shows how many lures the player owns, right-aligned to three characters with a unit suffix.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPageNumOfLures : MonoBehaviour {
	public void RefreshHistory() {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.transform.Find ("Text (R)").GetComponent<Text> ();
		text.text = String.Format("{0, 3}", record.lures.Length) + " 個";
	}
}
