using UnityEngine;

/// <summary>
/// 遊び方説明の1ページ ("tap", "flick", "stroke")
/// </summary>
public class OpDescPage : MonoBehaviour
{
	public string signature;

	public void ChangeDescription(string page)
	{
		if (page.Equals(signature)) {
			Helper.ShowContent(gameObject);
		} else {
			Helper.HideContent(gameObject);
		}
	}
}
