/*
 * Polls the mail dialog every frame for unused mails and fires the Animator's Show or Hide trigger
 * only when that answer changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class NewMailIcon : MonoBehaviour
{
	private bool state;
	private Dictionary<bool, UnityAction> viewFunctions;

	public NewMailIcon ()
	{
	}

	//-------------------------------
	// ãããã£ãã¯
	//-------------------------------
	void Start () {
		viewFunctions = new Dictionary<bool, UnityAction> ();
		viewFunctions.Add (true, Show);
		viewFunctions.Add (false, Hide);
		// state starts false to match this first Hide, so Update fires nothing until mails appear.
		Hide ();
	}

	// è¡¨ç¤ºåæ¿ï¼
	void Update () {
		var current = MailDialogController.Instance.HasContents();
		if (state != current) {
			state = current;
			viewFunctions[state]();
		}
	}
	
	// è¡¨ç¤º
	public void Show () {
		var animator = this.GetComponent<Animator> ();
		animator.SetTrigger ("Show");
	}
	
	// æ¶ã
	public void Hide () {
		var animator = this.GetComponent<Animator> ();
		animator.SetTrigger ("Hide");
	}
}
