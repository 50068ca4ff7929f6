/*
 * Lets callers enable or disable the Button on this same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseResultDialogButton : MonoBehaviour
{
    public void SetCloseButtonInteractable(bool interactable)
    {
        Button btn = GetComponent<Button>();

        btn.interactable = interactable;
    }
}
