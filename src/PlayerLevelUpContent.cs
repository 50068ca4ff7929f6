/*
 * Hides this object when the reported level is 0 and otherwise leaves it as it is.
 */
using UnityEngine;

public class PlayerLevelUpContent : MonoBehaviour {
	
	public PlayerLevelUpContent() {}

	public void RefreshPlayerLevelUpDescription(int level) {
		if (level == 0) {
			gameObject.SetActive(false);
		}
	}
}
