/*
 * Fills this Text with the locally stored handover string each time the settings dialog refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialogHandoverCode : MonoBehaviour
{
    public void RefreshSettingsDialog()
    {
        Text text = GetComponent<Text>();
        text.text = Helper.LoadStringFromLocal(Helper.tagHandover);
    }
}
