/*
 * Enables or disables the UI Button on the same GameObject from the flag it is given.
 */
using UnityEngine;

public class FlavorVoiceButton : MonoBehaviour
{
	public FlavorVoiceButton ()
	{
	}

	//----------------------------
	// æ
	//----------------------------
	// ããããæ¼ããããä¸å®å ¬å¼ã¢ã¼ãã§
	public void UpdateFlavorVoiceButton (bool interactable) {
		var button = this.GetComponent<UnityEngine.UI.Button> ();
		button.interactable = interactable;
	}
}
