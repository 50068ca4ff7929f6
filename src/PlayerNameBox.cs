/*
 * Hides the nickname input box on Start; other code shows or hides it through these methods.
 */
using UnityEngine;

/// <summary>
/// ニックネームの入力欄
/// </summary>
public class PlayerNameBox : MonoBehaviour
{
	void Start()
	{
		HidePlayerNameBox();
	}

	public void ShowPlayerNameBox()
	{
		Helper.ShowContent(gameObject);
	}

	public void HidePlayerNameBox()
	{
		Helper.HideContent(gameObject);
	}
}
