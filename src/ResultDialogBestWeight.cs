/*
 * Shows the largest of the best record's weights in grams. It shows "--- g" when there is no best
 * record or its weight list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogBestWeight : MonoBehaviour {
	
	public ResultDialogBestWeight() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		Text text = this.GetComponent<Text>();

		PlayRecord record = PlayRecord.Instance;
		if (record.bestRecord != null && record.bestRecord.weights.Count > 0) {
			// The copy is sorted and then reversed, so the largest value comes first and the
			// stored list is unchanged. For example, [800, 1200] shows "1,200 g".
			List<int> weights = new List<int>(record.bestRecord.weights);
			weights.Sort();
			weights.Reverse();
			text.text = string.Format("{0:#,0} g", weights[0]);
		}
		else {
			text.text = "--- g";
		}
	}
}
