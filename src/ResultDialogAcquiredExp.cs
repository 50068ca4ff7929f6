/*
 * Shows PlayRecord's acquiredExp in this object's Text with thousands separators, so 12345 appears
 * as "12,345".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogAcquiredExp : MonoBehaviour {
	
	public ResultDialogAcquiredExp() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		PlayRecord record = PlayRecord.Instance;
		
		Text text = this.GetComponent<Text>();
		text.text = string.Format("{0:#,0}", record.acquiredExp);
	}
}
