/*
 * Holds a row's item number and the target transform, and on a button press sends itself to that
 * target's PlayFlavorVoice handler.
 */
using UnityEngine;

public class FlavorListItem : MonoBehaviour
{
	public FlavorListItem ()
	{
	}

	//------------------------------------
	// ä¿æããå¤ã®åå¥
	//------------------------------------
	public RectTransform dialogController {
		// Must be set before OnButtonPressed runs.
		get;
		set;
	}

	public int itemId {
		get;
		set;
	}
	
	//----------------------------
	// æ
	//----------------------------
	// ããããæ¼ããããä¸å®å ¬å¼ã¢ã¼ãã§
	public void OnButtonPressed () {
		// ãã©ãã®è§£èª¬æéãåçãã
		dialogController.SendMessage ("PlayFlavorVoice", this);

	}
}
