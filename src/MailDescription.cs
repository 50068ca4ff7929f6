/*
 * Copies a mail's body into the Text on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailDescription : MonoBehaviour
{
	public MailDescription ()
	{
	}

	public void SetupMailBody(PlayerMail mail) {
		Text text = this.GetComponent<Text> ();
		text.text = mail.body;
	}
}
