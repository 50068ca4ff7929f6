/*
 * Shows how many coins can go to draws: coins rounded down to a multiple of 30,000, capped at
 * 900,000, e.g. 95,000 gives "90,000".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AvailableCoin : MonoBehaviour {
	public void RefreshGachaAvailableExpense () {
		PlayRecord record = PlayRecord.Instance;

		Text text = this.GetComponent<Text>();
		int nearFuture = System.Math.Min(900000, record.playerProf.coin / 30000 * 30000);
		text.text = String.Format("{0:#,0}", nearFuture);
	}
}
