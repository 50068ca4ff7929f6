/*
 * Sets this slider to the stored voice volume on each settings refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialogVolumeVoice : MonoBehaviour {

	public void RefreshSettingsDialog()
	{
		SoundSettings s = SoundController.Instance.settings;
		Slider slider = GetComponent<Slider>();
		slider.value = s.volumeVoice;
	}
}
