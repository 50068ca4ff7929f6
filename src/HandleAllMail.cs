using UnityEngine;
using UnityEngine.UI;

/**
 * This script switches text color of confirmation text.
 */
public class HandleAllMail : MonoBehaviour {
	/// <summary>
	/// Multiple ids mean receive-all. Clear color hides the text without disabling the component.
	/// </summary>
	public void RefreshMailActionConfirmationDialog(string[] ids) {
		UnityEngine.UI.Text textComponent = GetComponent<UnityEngine.UI.Text>();
		if (ids.Length > 1) {		// When mail will be received by receive all button.
			textComponent.color = UnityEngine.Color.white;
		} else {		// When mail will be received individually.
			textComponent.color = UnityEngine.Color.clear;
		}
	}
}
