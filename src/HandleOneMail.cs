using UnityEngine;
using UnityEngine.UI;

/**
 * This script switches visibility of confirmation text.
 */
public class HandleOneMail : MonoBehaviour {
	public void RefreshMailActionConfirmationDialog(string[] ids) {
		CanvasGroup component = GetComponent<CanvasGroup>();
		// Exactly one id shows the text; zero or several ids hide it through alpha.
		if (ids.Length == 1) {
			component.alpha = 1;
		} else {
			component.alpha = 0;
		}
	}
}
