/*
 * Shows the player's total rank, or a dash placeholder until the best record holds at least five
 * weights.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TotalRankingOwnOrder : MonoBehaviour {

	public void RefreshTotalRanking() { 
		PlayRecord record = PlayRecord.Instance;
		// This count includes zero weights, unlike the rows listed by TotalRankingOwnRecords.
		if (record.bestRecord.weights.Count >= 5) {
			Text text = this.transform.Find ("Text (R)").GetComponent<Text> ();
			text.text = String.Format ("{0} 位", record.totalRank);
		} else {
			Text text = this.transform.Find ("Text (R)").GetComponent<Text> ();
			text.text = String.Format ("--- 位");
		}
	}
}
