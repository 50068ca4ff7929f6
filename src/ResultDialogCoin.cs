/*
 * Finds a CoinContainer in the scene and shows its coin value with thousands separators. If none
 * is found, the Text keeps its previous content.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogCoin : MonoBehaviour {
	
	public ResultDialogCoin() {}

	public void RefreshFishingResultDialog(DirectionController controller) {
		CoinContainer coin = FindObjectOfType(typeof(CoinContainer)) as CoinContainer;
		if (coin != null) {
			Text text = this.GetComponent<Text>();
			text.text = string.Format("{0:#,0}", coin.coin);
		}
	}
}
