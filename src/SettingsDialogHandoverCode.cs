using UnityEngine;
using UnityEngine.UI;

public class SettingsDialogHandoverCode : MonoBehaviour
{
    public void RefreshSettingsDialog()
    {
        Text button = GetComponent<Text>();
        button.text = Helper.LoadStringFromLocal(Helper.tagHandover);
    }
}
