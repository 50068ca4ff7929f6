/*
 * Enables or disables the Button on its GameObject as told; the story list uses it to lock
 * chapters.
 */
using UnityEngine;

public class StoryButton : MonoBehaviour
{
	public StoryButton ()
	{
	}
	
	//----------------------------
	// æ
	//----------------------------
	// ã³ã³ãã³ããéç¤ºã·ããªå¯å¦ã«å¿ãããã¿ã³ã®æäº¤
	public void UpdateStoryButton (bool interactable) {
		var button = this.GetComponent<UnityEngine.UI.Button> ();
		button.interactable = interactable;
	}
}
