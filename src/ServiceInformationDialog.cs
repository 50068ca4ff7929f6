/*
 * One notice dialog. Its close button records the uid as hidden in PlayRecord when the
 * don't-show-again toggle is on. It then sends itself to the controller's OnDialogClosed, which
 * removes and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServiceInformationDialog : MonoBehaviour
{
    public int uid
    {
        get;
        set;
    }

    public RectTransform controller
    {
        get;
        set;
    }

    private Toggle toggle;

    // Use this for initialization
    void Start()
    {
        toggle = GetComponentInChildren<Toggle>();
    }

    /**
     * 表示切り替え情報のトグルボタン押下時.
     */
    public void SwitchToggle()
    {
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
    }

    /**
     * 閉じるボタン押下時.
     */
    public void CloseDialog()
    {
        if (toggle != null && toggle.isOn)
        {
            PlayRecord.Instance.HideInformation(uid);
        }
        controller.SendMessage("OnDialogClosed", this, SendMessageOptions.RequireReceiver);
    }
}
