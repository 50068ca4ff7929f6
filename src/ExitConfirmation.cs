/*
 * Holds one shared paused flag on a singleton. The singleton is found in the scene, or created on
 * first access and kept across scene loads. The flag is public, so other code sets and reads it.
 */
using UnityEngine;

/// <summary>
/// 終了確認。表示中はゲームの進行を止める
/// </summary>
public class ExitConfirmation : MonoBehaviour
{
	#region Singleton
	protected static ExitConfirmation instance_;
	public static ExitConfirmation Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (ExitConfirmation)FindObjectOfType(typeof(ExitConfirmation));
				if (instance_ == null) {
					GameObject go = new GameObject("Exit Confirmation");
					instance_ = go.AddComponent<ExitConfirmation>();
					DontDestroyOnLoad(go);
				}
			}
			return instance_;
		}
	}
	#endregion

	public bool paused;
}
