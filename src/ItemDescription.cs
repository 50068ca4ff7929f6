/*
 * Writes a count and price label for star or ticket items into this object's Text. The count comes
 * from the item id and the price from the item master.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

public class ItemDescription : MonoBehaviour {

    public void RefreshItemDescription( string itemId )
    {
        ItemMasterClientSide itemMaster =
            ItemUtil.Instance.LookupItemMasterByItemId(itemId);
        if(itemId.StartsWith("ITEM-STAR"))
        {
            string[] items = itemId.Split('-');   
            int numStars = 1;         
            // Id ITEM-STAR-10 splits into ITEM, STAR and 10, giving 10. A failed parse sets the
            // count to 0, not the initial 1.
            int.TryParse( items[2], out numStars );
            Text text = GetComponent<Text>();
            text.text = string.Format("✕{0,3}個 {1,4}円", numStars, itemMaster.Price);             
        }    
        if(itemId.StartsWith("ITEM-TICKET"))
        {
            string[] items = itemId.Split('-');   
            int numTickets = 1;         
            int.TryParse( items[2], out numTickets );
            Text text = GetComponent<Text>();
            text.text = string.Format("✕{0,2}枚 {1,4}円", numTickets, itemMaster.Price); 
        }
    }
}
