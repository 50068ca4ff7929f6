/*
 * Lists purchasable tickets. At Start, one row per "ITEM-TICKET" item master is cloned from a
 * template into the content area, and then the dialog hides. Each row has its description
 * refreshed and gets a GachaTicketItemController pointing back here with the item id. Selecting a
 * row opens the confirmation dialog for that product.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using net.dallelin.concoctlib;
using net.dallelin.luregirlsconverter.model;

public class GachaTicketDialogController : MonoBehaviour {
	public RectTransform content;
	public RectTransform template;
	public ConfirmationDialogController confirmationDialog;

	/// <summary>
	/// LoadContents runs only here, so the list is built once; another call would append a second
	/// full set of rows.
	/// </summary>
	void Start() {
		LoadContents();
		this.Hide();
	}

	public void LoadContents(){
		List<net.dallelin.luregirlsconverter.model.ItemMasterClientSide> items = ItemUtil.Instance.LookupItemMasters ("ITEM-TICKET");
		foreach (ItemMasterClientSide item in items) {
			// Activation makes the clone visible whatever the template's own state, and SetParent
			// with false keeps the template's local layout.
			RectTransform clone = Instantiate (this.template);
			clone.gameObject.SetActive (true);
			clone.SetParent (content.transform, false);
			Transform description = clone.transform.Find ("Ticket Description");
			description.SendMessage ("RefreshItemDescription", item.ItemId, SendMessageOptions.DontRequireReceiver);

			GachaTicketItemController controller = clone.GetComponent<GachaTicketItemController> ();
			// Rows without the item controller still show a description but cannot be selected.
			if (null != controller) {
				controller.controller = this;
				controller.productId = item.ItemId;
			}
		}
	}

	public void ShowWithSound () {
		SoundController.Instance.PlaySE (SE.BUTTON);
		Show ();
	}
	public void Show() {
		Helper.ShowContent(this.gameObject);
	}

	public void Hide() {
		Helper.HideContent(this.gameObject);
	}
	public void OnCloseButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
		this.Hide();
	}

	public void OnItemSelected(GachaTicketItemController item) {
		if (null != this.confirmationDialog) {
			SoundController.Instance.PlaySE (SE.BUTTON);
			// The content type is set first because its setter broadcasts CoverAction; Show then
			// broadcasts the description and reveals the dialog.
			this.confirmationDialog.contentType = "ticket";
			this.confirmationDialog.Show (item.productId);
		}
	}
}
