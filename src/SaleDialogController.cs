/*
 * Builds the star sale list and slides the dialog in and out. On Start it clones the template once
 * per star item master, skipping those whose product name is "N/A". It fills each clone's
 * description, links its SaleItemController back here with the product id, then hides. A selected
 * item opens the confirmation dialog as an "energy" purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

public class SaleDialogController : MonoBehaviour
{
    public RectTransform content;
    public RectTransform template;
    public ConfirmationDialogController confirmationDialog;
    public HomeController homeController;

    // Use this for initialization
    void Start ()
    {
        LoadContents();
        Hide();
    }

    public void LoadContents()
    {
        List<ItemMasterClientSide> itemMasters = ItemUtil.Instance.LookupItemMasters("ITEM-STAR");
        foreach(ItemMasterClientSide itemMaster in itemMasters)
        {
            if (itemMaster.ProductName.Equals("N/A"))
            {
                continue;
            }

            RectTransform item = Instantiate(template);
            item.gameObject.SetActive(true);
            // Passing false keeps the template's local layout under the new parent instead of its
            // world position.
            item.SetParent(content.transform, false);

            Text text = item.Find("Item Description").GetComponent<Text>();
            text.SendMessage("RefreshItemDescription", itemMaster.ItemId, SendMessageOptions.RequireReceiver);

            SaleItemController ic = item.GetComponent<SaleItemController>();
            if (ic != null)
            {
                ic.controller = this;
                ic.productId = itemMaster.ItemId;
            }
        }
    }

    public void Show()
    {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        // Show and Hide move the anchors instead of deactivating the object. (0,0)-(1,1) fills the
        // parent, while (0,1)-(1,2) places the dialog one parent-height above it.
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 1);
    }

    public void Hide()
    {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = new Vector2(1, 2);
    }

    public void OnCloseButtonPressed()
    {
        SoundController.Instance.PlaySE(SE.BUTTON);
        Hide();
    }

    public void OnItemSelected(SaleItemController item)
    {
        if (confirmationDialog != null)
        {
            SoundController.Instance.PlaySE(SE.BUTTON);
            confirmationDialog.contentType = "energy";
            confirmationDialog.Show(item.productId);
        }
    }
}
