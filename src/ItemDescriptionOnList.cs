using UnityEngine;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

/**
 * This script displays an item's description and price on its contained text.
 */
public class ItemDescriptionOnList : MonoBehaviour {
    /**
     * Refreshes UI view on Block's child number 2 (GotItemDescription)
     */
    public void RefreshItemDescription(string itemId) {			
        ItemMasterClientSide itemInfo = ItemUtil.Instance.LookupItemMasterByItemId(itemId);
        Text itemDesc = this.GetComponent<Text>();

        // Shows the description, a newline, then the price with the yen sign, e.g. "Rod\n300円".
        itemDesc.text = string.Format("{0}\n{1}円", itemInfo.Description, itemInfo.Price);
    }
}
