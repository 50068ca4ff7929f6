/*
 * Enables or disables a draw button from the play record, according to the signature set on the
 * component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LureGachaButtonUpdater : MonoBehaviour {

	public String signature;

	public void RefreshLureGachaButton() {
		PlayRecord record = PlayRecord.Instance;
		// Maxed skill levels disable the button. Otherwise "useCoin" needs at least 30,000 coins,
		// "useTicket" needs at least one ticket, and any other signature stays enabled.
		bool available = !record.ArekLuresSkillLevelMax ();
		if (available) {
			if (signature.Equals("useCoin")) {
				available = record.playerProf.coin >= 30000;
			}
			if (signature.Equals("useTicket")) {
				available = record.playerProf.tickets > 0;
			}
		}
		Button button = this.GetComponent<Button>();
		button.interactable = available;
	}
}
