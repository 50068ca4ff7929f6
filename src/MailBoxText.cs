/*
 * Shows its Text only when the mail count passed in is zero or less, and hides it by making the
 * colour transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailBoxText : MonoBehaviour
{
	private Text component;

	public MailBoxText ()
	{
	}

	//-------------------------------
	// ãããã£ãã¯
	//-------------------------------
	private void Start ()
	{
		component = this.GetComponent<Text> ();
		// The text starts hidden until a count arrives.
		component.color = Color.clear;
	}

	// ãéä¸­ã®ã¡ã¼ã«ã®åæ°ãè¨­å®ãã
	public void SetNumberOfMails (int number)
	{
		if (number > 0) {
			component.color = Color.clear;
		} else {
			component.color = Color.white;
		}
	}
}
