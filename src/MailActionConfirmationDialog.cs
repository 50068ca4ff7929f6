/*
 * Mail confirmation dialog. Show stores the mail ids and broadcasts them to child components. OK
 * returns the stored ids to the parent controller, and Cancel returns null. Both buttons then hide
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailActionConfirmationDialog : MonoBehaviour {
	public MailDialogController parentDialogController;
	
	private string[] ids_;

    private void Start() {
        Hide();
    }

	public void Show(string[] ids) {
		// The ids are kept until OK is pressed, so Show must run before the buttons are used.
		ids_ = ids;
		Helper.ShowContent (gameObject);
		BroadcastMessage("RefreshMailActionConfirmationDialog", ids_, SendMessageOptions.DontRequireReceiver);
    }
	
	public void Hide () {
		Helper.HideContent (gameObject);
	}

	public void OnOkButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
        if (parentDialogController != null) {
            parentDialogController.OnConfirmationDialogClosed(ids_);
        }
		Hide();
	}

	public void OnCancelButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
        if (parentDialogController != null) {
            parentDialogController.OnConfirmationDialogClosed(null);
        }
		Hide();
	}
}
