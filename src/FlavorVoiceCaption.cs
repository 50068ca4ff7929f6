/*
 * Switches two named children between a caption and a placeholder. Enabling writes the caption
 * text in white and makes the "Unknown" image transparent. Disabling empties the text, makes it
 * transparent and shows the image in white.
 */
using UnityEngine;

public class FlavorVoiceCaption : MonoBehaviour
{
	public FlavorVoiceCaption ()
	{
	}

	//----------------------------
	// æ
	//----------------------------
	public void EnableFlavorVoiceCaption (string caption)
	{
		// Both children must exist under these exact names; otherwise FindChild returns null and
		// the GetComponent call after it throws.
		var flavorText = this.transform.FindChild ("Flavor Text");
		var text = flavorText.GetComponent<UnityEngine.UI.Text> ();
		text.text = caption;
		text.color = Color.white;

		var unknown = this.transform.FindChild ("Unknown");
		var unknownImage = unknown.GetComponent<UnityEngine.UI.Image> ();
		unknownImage.color = Color.clear;
	}

	public void DisableFlavorVoiceCaption ()
	{
		var flavorText = this.transform.FindChild ("Flavor Text");
		var text = flavorText.GetComponent<UnityEngine.UI.Text> ();
		text.text = string.Empty;
		text.color = Color.clear;

		var unknown = this.transform.FindChild ("Unknown");
		var unknownImage = unknown.GetComponent<UnityEngine.UI.Image> ();
		unknownImage.color = Color.white;
	}	
}
