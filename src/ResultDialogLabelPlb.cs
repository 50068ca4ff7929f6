/*
 * Writes plb as a whole percent into the label. The value is truncated and padded to two
 * characters, so 0.05 shows as " 5%".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogLabelPlb : MonoBehaviour {
	
	public ResultDialogLabelPlb() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		Text text = this.GetComponent<Text>();
		text.text = string.Format("プレイヤーレベルボーナス({0, 2}%)", (int)(record.detailedScore.plb * 100.0));
	}
}
