/*
 * Rebuilds the player's own top-weight table. Old rows are destroyed by tag and zero weights are
 * dropped. The remaining weights are shown from a template, dash rows fill the table up to five,
 * and a total row closes the list. Each row is moved to the top of the hierarchy, so creation
 * order is reversed on screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.api;

public class TotalRankingOwnRecords : MonoBehaviour {
	public const int MAX_ROWS = 5;
	public RectTransform template;

	public void RefreshTotalRanking() {
		// The clones are expected to carry this tag, so each refresh removes the previous active
		// rows before building new ones.
		Helper.RemovePreviousItems ("TotalRanking Own Record");

		Queue<String> rowQueue = new Queue<String> ();
		// Labels are dequeued five first; since every row moves to the top, the last row created
		// ends up labelled one.
		rowQueue.Enqueue ("５:");
		rowQueue.Enqueue ("４:");
		rowQueue.Enqueue ("３:");
		rowQueue.Enqueue ("２:");
		rowQueue.Enqueue ("１:");
		
		PlayRecord record = PlayRecord.Instance;

		int zeroAddition = 0;

		// An ascending sort puts zero weights first when none are negative, so skipping the
		// counted zeros from the start leaves the nonzero weights.
		record.bestRecord.weights.Sort ();
		for (int i = 0; i < record.bestRecord.weights.Count; i++) {
			if (record.bestRecord.weights [i] == 0) {
				zeroAddition++;
			}
		}
		List<int> weights = record.bestRecord.weights.GetRange (zeroAddition, record.bestRecord.weights.Count - zeroAddition);

		// dummy transparent 5 - x rows
		int dummyRowsCurrent = MAX_ROWS - weights.Count;
		for (int i = 0; i < dummyRowsCurrent; i++) {
			RectTransform clone = Instantiate (this.template);
			clone.gameObject.SetActive (true);
			clone.SetParent (transform, false);
			clone.SetAsFirstSibling ();

			Text left = clone.transform.Find ("Text (L)").GetComponent<Text> ();
			left.text = rowQueue.Dequeue ();
			Text right = clone.transform.Find ("Text (R)").GetComponent<Text> ();
			right.text = String.Format("--- g");
		}
				
		// row
		int total = 0;
		for (int i = 0; i < weights.Count; i++) {
			RectTransform clone = Instantiate (this.template);
			clone.gameObject.SetActive (true);
			clone.SetParent (transform, false);
			clone.SetAsFirstSibling ();

			Text left = clone.transform.Find ("Text (L)").GetComponent<Text> ();
			left.text = rowQueue.Dequeue ();
			Text right = clone.transform.Find ("Text (R)").GetComponent<Text> ();
			right.text = String.Format("{0:#,0}", weights[i]) + " g";

			total += weights [i];
		}
		// last row
		RectTransform lastClone = Instantiate (this.template);
		lastClone.gameObject.SetActive (true);
		lastClone.SetParent (transform, false);

		Text lastLeft = lastClone.transform.Find ("Text (L)").GetComponent<Text> ();
		lastLeft.text = "合計:";
		// A zero total, including the case with no weights, shows the dash placeholder instead of
		// "0 g".
		if (total > 0) {
			Text right = lastClone.transform.Find ("Text (R)").GetComponent<Text> ();
			right.text = String.Format ("{0:#,0}", total) + " g";
		} else {
			Text right = lastClone.transform.Find ("Text (R)").GetComponent<Text> ();
			right.text = String.Format("--- g");
		}
		Transform splitter = lastClone.transform.Find ("Splitter");
		// The total row drops its splitter child.
		Destroy (splitter.gameObject);
	}
}
