/*
 * Ignores the mode it receives and, on every mode change, reloads the lure name sprite for the
 * player's current lure at its native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionModeLureName : MonoBehaviour
{
	public MissionModeLureName () {
	}

	//-------------------------------
	// è¡¨ç¤º
	//-------------------------------
	public void UpdateMissionModeView (string target) {
		var image = this.GetComponent<Image> ();
		image.sprite = ConsoleUtil.Instance.GetMissionModeLureName (PlayRecord.Instance.playerProf.lureId);
		image.SetNativeSize ();
	}

}
