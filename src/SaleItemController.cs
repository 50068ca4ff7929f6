/*
 * Forwards a button press to its SaleDialogController, which LoadContents assigns along with
 * productId. An item with no controller ignores presses.
 */
using UnityEngine;

public class SaleItemController : MonoBehaviour
{
    public SaleDialogController controller
    {
        get;
        set;
    }

    public string productId
    {
        get;
        set;
    }

    public void OnButtonPressed()
    {
        if (controller != null)
        {
            controller.OnItemSelected(this);
        }
    }
}
