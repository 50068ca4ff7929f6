using UnityEngine;
using UnityEngine.UI;

/**
 * This script controls interactability of MailBox Panel's "Receive" button
 * according to number of mails the player has.
 */
public class MailBoxReceiveButton : MonoBehaviour {
	private Button component;
	
	// Start process.
	private void Start () {
		// Set in Start, so SetNumberOfMails called before Start would hit null.
		component = GetComponent<Button>();
	}
	
	// Executes when number of mails to display is updated.
	public void SetNumberOfMails(int number) {
		// Zero or negative counts disable the button.
		if (number > 0) {
			component.interactable = true;
		} else {
			component.interactable = false;
		}
	}
}
