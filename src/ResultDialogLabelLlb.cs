/*
 * Writes llb as a whole percent into the label. The value is truncated and padded to two
 * characters, so 0.05 shows as " 5%".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogLabelLlb : MonoBehaviour {

	public ResultDialogLabelLlb() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.GetComponent<Text>();
		text.text = string.Format("ルアー\u3000\u3000レベルボーナス({0, 2}%)", (int)(record.detailedScore.llb * 100.0));
	}
}
