/*
 * Runs the settings dialog. Showing it sets the cover to "settings" and broadcasts
 * RefreshSettingsDialog, so the slider and handover children reload the current values. Slider
 * changes go straight to SoundController. The operation description buttons only switch the cover
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialogController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Hide();
    }

    public void ShowWithSound()
    {
        SoundController.Instance.PlaySE(SE.BUTTON);
        Show();
    }

    public void Show()
    {
        BroadcastMessage("CoverAction", "settings", SendMessageOptions.RequireReceiver);
		BroadcastMessage("RefreshSettingsDialog", SendMessageOptions.RequireReceiver);
        Helper.ShowContent(gameObject);
    }

    public void HideWithSound()
    {
        SoundController.Instance.PlaySE(SE.BUTTON);
        // Settings are saved only here; a plain Hide call does not call SaveSettings.
        SoundController.Instance.SaveSettings();
        Hide();
    }

    public void Hide()
    {
        Helper.HideContent(gameObject);
    }

    public void OnBgmVolumeChanged(Slider slider)
    {
        SoundController.Instance.OnBgmVolumeChanged(slider.value);
    }

    public void OnSeVolumeChanged(Slider slider)
    {
        SoundController.Instance.OnSeVolumeChanged(slider.value);
    }

    public void OnVoiceVolumeChanged(Slider slider)
    {
        SoundController.Instance.OnVoiceVolumeChanged(slider.value);
    }

    public void OnOpenOpDescriptionPressed()
    {
        BroadcastMessage("CoverAction", "opDesc", SendMessageOptions.RequireReceiver);
    }

    public void OnCloseOpDescriptionPressed()
    {
        BroadcastMessage("CoverAction", "settings", SendMessageOptions.RequireReceiver);
    }

}
