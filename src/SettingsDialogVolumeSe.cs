/*
 * Sets this slider to the stored sound-effect volume on each settings refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialogVolumeSe : MonoBehaviour {

	public void RefreshSettingsDialog()
	{
		SoundSettings s = SoundController.Instance.settings;
		Slider slider = GetComponent<Slider>();
		slider.value = s.volumeSe;
	}
}
