/*
 * Writes the given player level into this object's Text, so level 12 shows as "Lv.12" in the
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelUpDescription : MonoBehaviour {
	
	public PlayerLevelUpDescription() {}
	
	public void RefreshPlayerLevelUpDescription(int level) {
		Text text = this.GetComponent<Text>();
		text.text = string.Format("プレイヤーレベル Lv.{0} !!", level);
	}
}
