/*
 * Relays a row button press, with the row's product id, to the owning ticket dialog when one is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GachaTicketItemController : MonoBehaviour {
	public GachaTicketDialogController controller { get; set; }
	public String productId { get; set; }

	public void OnButtonPressed() {
		if (null != this.controller) {
			this.controller.OnItemSelected (this);
		}
	}
}
