/*
 * Fills the left text with the nickname, or empty text when it is null, and the right text with
 * the level padded to three characters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPagePlayerProfile : MonoBehaviour {
	public void RefreshHistory() {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.transform.Find ("Text (L)").GetComponent<Text>();
		text.text = record.playerProf.nickname ?? String.Empty;

		text = this.transform.Find ("Text (R)").GetComponent<Text>();
		text.text = String.Format("Lv {0, 3}", record.playerProf.level);
	}
}
