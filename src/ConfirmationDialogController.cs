using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDialogController : MonoBehaviour {
	public HomeController homeController;
	public ReportDialogController reportDialog;

	/// <summary>Gets or sets the identifier of the item to be confirmed.</summary>
	/// <value>The item identifier.</value>
	public string itemId { get; set; }

	/// <summary>
	/// Gets or sets the type of the content. The actual behavior concerning ”confirmation, inc." depends
	/// on referring MonoBehaviour
	/// </summary>
	/// <value>The type of the content.</value>
	private string contentType_;
	public string contentType {
		get { 
			return this.contentType_;
		}
		set {
			this.contentType_ = value;
			// Every assignment re-broadcasts CoverAction to descendants, even when the value has
			// not changed.
			BroadcastMessage ("CoverAction", this.contentType_, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start() {
		// Starts hidden with no item, so OK does nothing until Show supplies an id.
		this.itemId = null;
		this.Hide();
	}

	public void Show(String itemId) {
		this.itemId = itemId;
		// The id is stored before the broadcast, so OK buys the item that is being described.
		BroadcastMessage("RefreshItemDescription", itemId, SendMessageOptions.DontRequireReceiver);
		Helper.ShowContent(this.gameObject);
	}

	public void Hide() {
		Helper.HideContent(this.gameObject);
	}

	public void OnOkButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
		this.Hide();
		// The purchase needs both a homeController and a non-empty item id; otherwise OK only
		// closes the dialog.
		if (null != this.homeController && !String.IsNullOrEmpty (this.itemId)) {
			if (!InAppPurchaseModule.Purchaser.Instance.BuyConsumable (this.itemId)) {
				this.reportDialog.TransactionFailed (this.itemId);
			}
		}
	}

	public void OnCancelButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
		this.Hide();
	}
}
