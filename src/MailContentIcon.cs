/*
 * Sets the Image to a sprite for the reward type of one selected mail, or makes the Image
 * transparent when the mail or its item id is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

public class MailContentIcon : MonoBehaviour
{
	public MailContentIcon ()
	{
	}

	//-------------------------------
	// ã¡ã¼ã«ã®ç¢ºèª
	//-------------------------------
	public void RefreshMailActionConfirmationDialog (string[] ids) {
		// Any other selection count leaves the image untouched.
		if(ids.Length != 1) {
			return;
		}
		
		var id = ids [0];
		
		var mail = MailUtil.Instance.LookupMailById (id);
		if (mail != null && ! string.IsNullOrEmpty (mail.itemId)) {
			var itemId = mail.itemId;
			var item = ItemUtil.Instance.LookupItemMasterByItemId(itemId);

			if (item != null && itemId.StartsWith("ITEM-STAR")) {
				var image = this.GetComponent<Image>();
				image.sprite = ConsoleUtil.Instance.GetSprite("life-on");
				image.color = Color.white;
			}

			// If the item is not in the master, or its id matches neither prefix, the image keeps
			// its previous sprite and colour.
			if (item != null && itemId.StartsWith("ITEM-COIN")) {
				var image = this.GetComponent<Image>();
				image.sprite = ConsoleUtil.Instance.GetSprite("coin");
				image.color = Color.white;
			}

		}
		else {
			var image = this.GetComponent<Image>();
			image.color = Color.clear;
		}
	}
}
