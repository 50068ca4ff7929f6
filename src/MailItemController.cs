/*
 * Links a mail row to its mail object id and, when its receive button is pressed, asks the owning
 * controller to confirm that one mail.
 */
using UnityEngine;

public class MailItemController : MonoBehaviour
{
	public MailItemController ()
	{
	}

	//------------------------------------
	// ä¿æããå¤ã®åå¥
	//------------------------------------
	public MailDialogController controller {
		get;
		set;
	}

	public string mailObjectId {
		get;
		set;
	}

	// ã¡ã¼ã«ãåå¾ããæ
	public void OnReceiveButtonPressed() {
		if (controller != null) {
			controller.OnItemSelected (this);
		}
	}
}
