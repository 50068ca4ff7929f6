/*
 * Picks the mail row's icon from the mail's item id. Star and coin rewards each get their own
 * sprite, and a mail with no item id gets a third sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MailIcon : MonoBehaviour
{
	public MailIcon ()
	{
	}
	
	//-------------------------------
	// ã¡ã¼ã«ã®ç¢ºèª
	//-------------------------------
	public void SetupMailBody (PlayerMail mail) {
		if (! string.IsNullOrEmpty (mail.itemId)) {
			print (mail.itemId);
			
			var itemId = mail.itemId;
			var item = ItemUtil.Instance.LookupItemMasterByItemId(itemId);
			
			// If the item is missing from the master, or the id matches neither prefix, the row
			// keeps its current sprite. The print calls only write to the console.
			if (item != null && itemId.StartsWith("ITEM-STAR")) {
				print ("check:0");
				var image = this.GetComponent<Image>();
				image.sprite = ConsoleUtil.Instance.GetSprite("mail-icon03");
			}
			
			if (item != null && itemId.StartsWith("ITEM-COIN")) {
				print ("check:1");
				var image = this.GetComponent<Image>();
				image.sprite = ConsoleUtil.Instance.GetSprite("mail-icon04");
			}
			
			print ("check:2");
			if (item == null) {
				print ("check:3");
			}
		}
		else {
			var image = this.GetComponent<Image>();
			image.sprite = ConsoleUtil.Instance.GetSprite("mail-icon02");
		}
	}
}
