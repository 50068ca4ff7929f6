/*
 * Shows one of two sprites on the mission row's Image depending on whether the mission is cleared,
 * and sizes the image to that sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionListClearMark : MonoBehaviour
{
	public MissionListClearMark ()
	{
	}

	//-------------------------------
	// è¡¨ç¤º
	//-------------------------------
	public void UpdateMissionClearMark (bool cleared) {
		var image = this.GetComponent<Image>();

		var imageName = cleared ? "mission-clear01" : "mission-clear02";
		image.sprite = ConsoleUtil.Instance.GetSprite (imageName);
		image.SetNativeSize ();
	}
}
