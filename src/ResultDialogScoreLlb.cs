/*
 * Shows baseScore multiplied by llb. The "#,0" format rounds it to a whole number with separators,
 * so 20000 times 0.05 shows "1,000".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogScoreLlb : MonoBehaviour {

	public ResultDialogScoreLlb() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		
		double value  = record.detailedScore.baseScore * record.detailedScore.llb;
		Text text = this.GetComponent<Text>();
		text.text = string.Format("{0:#,0}", value);
	}
}
