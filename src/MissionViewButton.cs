/*
 * Disables the tab button whose signature equals the broadcast mode and enables all the others, so
 * the current tab cannot be pressed again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MissionViewButton : MonoBehaviour
{
	public string signature;

	public MissionViewButton () {}

	//-------------------------------
	// è¡¨ç¤º
	//-------------------------------
	// ã¢ã¼ãå¤æ´ã«ä¼´ãæ´æ°ãã
	public void UpdateMissionModeView (string mode) {
		var button = this.GetComponent<Button> ();
		button.interactable = ! mode.Equals ( this.signature );
	}
}
