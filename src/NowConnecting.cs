/*
 * Starts hidden; Show and Hide switch it through Helper's content helpers.
 */
using UnityEngine;

/// <summary>
/// 通信中の表示 (下の画面の操作を遮る)
/// </summary>
public class NowConnecting : MonoBehaviour
{
	void Start()
	{
		Hide();
	}

	public void Show()
	{
		Helper.ShowContent(gameObject);
	}

	public void Hide()
	{
		Helper.HideContent(gameObject);
	}
}
