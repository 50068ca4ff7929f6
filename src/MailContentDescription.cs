/*
 * Writes the quantity of the reward attached to one selected mail into the Text, reading it from
 * the third dash-separated part of the mail's item id.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

public class MailContentDescription : MonoBehaviour
{
	public MailContentDescription ()
	{
	}

	//------------------------------
	// ã¡ã¼ã«ã®ç¢ºèª
	//------------------------------
	public void RefreshMailActionConfirmationDialog (string[] ids) {
		// Only a single selected mail is described; for any other count the text stays as it was.
		if(ids.Length != 1) {
			return;
		}
		
		var id = ids [0];
		
		var mail = MailUtil.Instance.LookupMailById (id);
		if (mail != null && ! string.IsNullOrEmpty (mail.itemId)) {
			var itemId = mail.itemId;
			var item = ItemUtil.Instance.LookupItemMasterByItemId(itemId);
			
			if (item != null && itemId.StartsWith("ITEM-STAR")) {
				var token = itemId.Split ('-');
				var quantity = 1;
				// For example, "ITEM-STAR-5" splits into three parts and shows "✕  5個". If parsing
				// fails, TryParse sets quantity to 0, not 1.
				int.TryParse (token [2], out quantity);

				var text = this.GetComponent<Text>();
				text.text = string.Format("✕{0, 3}個", quantity);
			}

			if (item != null && itemId.StartsWith("ITEM-COIN")) {
				var token = itemId.Split ('-');
				var quantity = 1;
				int.TryParse (token [2], out quantity);

				var text = this.GetComponent<Text>();
				text.text = string.Format("✕{0, 2}枚", quantity);
			}
		}
		else {
			var text = this.GetComponent<Text>();
			text.text = string.Empty;
		}
	}
}
