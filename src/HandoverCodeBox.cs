/*
 * Hides the code input box on Start; ShowHandoverCodeBox and HideHandoverCodeBox show or hide it
 * through Helper.
 */
using UnityEngine;

/// <summary>
/// 引き継ぎコードの入力欄
/// </summary>
public class HandoverCodeBox : MonoBehaviour
{
	void Start()
	{
		HideHandoverCodeBox();
	}

	public void ShowHandoverCodeBox()
	{
		Helper.ShowContent(gameObject);
	}

	public void HideHandoverCodeBox()
	{
		Helper.HideContent(gameObject);
	}
}
