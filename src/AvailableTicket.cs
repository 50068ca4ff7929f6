/*
 * Shows the player's ticket count as plain text each time draw expenses are refreshed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AvailableTicket : MonoBehaviour {
	public void RefreshGachaAvailableExpense () {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.GetComponent<Text>();
		text.text = String.Format("{0}", record.playerProf.tickets);
	}
}
