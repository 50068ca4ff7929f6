/*
 * Runs the mail dialog. Each unused mail in PlayRecord gets one row copied from a template, and
 * each row holds its mail's object id and a back-reference to this controller. Presses on a row or
 * on the receive-all button send the ids to the confirmation box, and ids that come back on close
 * go to HomeController.DoReceiveMail. NewMailIcon polls HasContents through Instance every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MailDialogController : MonoBehaviour
{
	protected static MailDialogController instance_;
	public static MailDialogController Instance {
		get
		{
			if (instance_ == null)
			{
				// The controller is looked up on first use and cached. If none is found, an error
				// is logged, null is returned and the next access searches again.
				instance_ = (MailDialogController)FindObjectOfType(typeof(MailDialogController));
				if (instance_ == null)
				{
					Debug.LogError("MailDialogController Not Found.");
				}
			}
			return instance_;
		}
	}

	public RectTransform content;
	public RectTransform template;
	public RectTransform confirmationMessageBox;
	public HomeController homeController;

	//-------------------------------
	// ãããã£ãã¯
	//-------------------------------
	public MailDialogController () 
	{
	}

	//-------------------------------------
	// ã¡ã¼ã«ã®ä¸è¦§ãååå¾ãã
	//-------------------------------------
	public void LoadContents () {
		var playRecord = PlayRecord.Instance;
		foreach(var mail in playRecord.mails) {
			if(mail.used == false) {
				// Each copy is activated and parented with worldPositionStays false, so it keeps
				// its local layout under the content.
				var instance = Instantiate(template);
				instance.gameObject.SetActive(true);
				instance.SetParent(content.transform, false);

				var item = instance.GetComponent<MailItemController>();
				if(item != null) {
					item.controller = this;
					item.mailObjectId = mail.objectId;
					// Every component on the row that defines SetupMailBody, such as
					// MailDescription and MailIcon, receives the mail.
					item.BroadcastMessage("SetupMailBody", mail, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	// ã¡ã¼ã«ã®æ°ãåå¾ãã
	public int CountContents() {
		var n = 0;
		var playRecord = PlayRecord.Instance;
		foreach(var mail in playRecord.mails) {
			if(mail.used == false) {
				++n;
			}
		}
		return n;
	}

	// ã¡ã¼ã«ãæãæåãç¡ããï¼
	public bool HasContents() {
		return CountContents () > 0;
	}

	// ãUIã ãæ§æãã¦ãããã£ãã§ãã¼ã¿ãå¤ã£ã¦ããã
	private void DeleteContents () {
		var items = GetComponentsInChildren<MailItemController> ();
		foreach (var item in items) {
			Destroy(item.gameObject);
		}
	}

	// ååå ¬éãã
	public void Show () {
		// LoadContents only appends rows; old rows are removed by Hide or Refresh before the
		// dialog is shown again.
		var nContents = CountContents ();
		if (nContents > 0) {
			LoadContents ();
		} else {
			DeleteContents ();
		}
		// The count goes to MailBoxText, which shows its text only when the count is zero.
		BroadcastMessage ("SetNumberOfMails", nContents, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage ("ResetContentSliderPosition", SendMessageOptions.DontRequireReceiver);
		Helper.ShowContent (this.gameObject);
	}

	// éããæ¶ãã
	public void Hide () {
		DeleteContents ();
		Helper.HideContent (this.gameObject);
	}

	// ãã¼ã¿æ§æãä½æ¥ããã
	public void Refresh () {
		// Clearing first keeps Show from adding a second copy of every row.
		DeleteContents ();
		Show ();
	}

	//---------------------------------
	// ãã§ãã¯ãã¦å¾åãè¡ãï¼
	//---------------------------------
	// ãéãããããå¥ç
	public void OnCloseButtonPressed ()
	{
		SoundController.Instance.PlaySE(SE.BUTTON);

		Hide ();
	}

	private void ShowConfirmationDialog (string[] ids)
	{
		if (null != confirmationMessageBox) {
			confirmationMessageBox.SendMessage("Show", ids, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnConfirmationDialogClosed (string[] ids)
	{
		// A null or empty id list receives nothing.
		if (null != ids && ids.Length > 0) {
			DoReceive (ids);
		}
	}

	private void DoReceive (string[] ids)
	{
		//-------------------------------
		// åå¾ããå½¹ã«ãã£ãã£ãä»ãæ¿å¥
		//-------------------------------
		if(homeController != null) {
			homeController.DoReceiveMail (ids);
		}
	}

	// æªå¥åã®åå¾ãã¯ãªãã¯ãããã
	public void OnReceiveButtonPressed ()
	{
		SoundController.Instance.PlaySE(SE.BUTTON);

		// The ids are taken from the rows on screen rather than from PlayRecord. With no rows, no
		// dialog opens.
		var items = GetComponentsInChildren<MailItemController>();
		var objectIds = new List<string>();
		foreach (var item in items) {
			objectIds.Add (item.mailObjectId);
		}
		if(objectIds.Count > 0) {
			ShowConfirmationDialog (objectIds.ToArray ());
		}
	}

	// ãæå®ã®ã¡ã¼ã«ãåå¾
	public void OnItemSelected (MailItemController item) {
		SoundController.Instance.PlaySE(SE.BUTTON);

		// A single id matters, because MailContentDescription and MailContentIcon only describe
		// arrays of length one.
		var objectIds = new List<string> ();
		objectIds.Add (item.mailObjectId);

		ShowConfirmationDialog (objectIds.ToArray ());
	}
}
