/*
 * Shows bonus stars beyond ten. Energies and recovered stars are summed, and the label is hidden
 * below ten and shows the excess from ten upward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraStar : MonoBehaviour {
	private Text textComponent;

	// Use this for initialization
	void Start () {
		UpdateStarPanel ();
	}

	private void ClearText() {
		// The Text is looked up on first use and cached, since either ClearText or UpdateStarPanel
		// may run first.
		this.textComponent = this.textComponent ?? this.GetComponent<Text> ();
		this.textComponent.text = string.Empty;
		this.textComponent.color = Color.clear;
	}

	/// <summary>Updates the star panel.</summary>
	public void UpdateStarPanel() {
		PlayRecord record = PlayRecord.Instance;
		int overall = record.playerProf.energies + record.recoveredStars;

		if (overall < 10) {
			ClearText ();
		} else {
			string starText = "+0";
			// Exactly ten shows "+0"; e.g. a sum of 13 gives "+3".
			if (overall > 10) {
				starText = string.Format ("+{0:D}", overall - 10);
			}
			this.textComponent = this.textComponent ?? this.GetComponent<Text> ();
			this.textComponent.text = starText;
			this.textComponent.color = Color.white;
		}
	}
}
