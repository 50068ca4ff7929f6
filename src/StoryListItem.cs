/*
 * A story row that holds its chapter number and the list's transform; pressing it sends the row to
 * that transform's OnStorySelected.
 */
using UnityEngine;

public class StoryListItem : MonoBehaviour
{
	public StoryListItem ()
	{
	}

	//------------------------------------
	// ä¿æããå¤ã®åå¥
	//------------------------------------
	public RectTransform dialogController {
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
		dialogController.SendMessage ("OnStorySelected", this);
	}
}
