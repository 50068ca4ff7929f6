/*
 * The flick time gauge. Instance only finds an existing TimerGauge and never creates one: if none
 * exists it logs an error and returns null. Progress scales the gauge's x from 1 down to 0 over
 * TIME_LIMIT seconds.
 */
using UnityEngine;

/// <summary>
/// フリックの残り時間のゲージ
/// </summary>
public class TimerGauge : MonoBehaviour
{
	#region Singleton
	protected static TimerGauge instance_;
	public static TimerGauge Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (TimerGauge)FindObjectOfType(typeof(TimerGauge));
				if (instance_ == null) {
					Debug.LogError("TimerGauge Not Found.");
				}
			}
			return instance_;
		}
	}
	#endregion

	public const float TIME_LIMIT = 6f;

	// 残り時間を localScale.x で表すゲージ
	public RectTransform gauge;

	public void ShowTimerGauge()
	{
		Helper.ShowContent(gameObject);
	}

	public void HideTimerGauge()
	{
		Helper.HideContent(gameObject);
	}

	public void Progress(float elapsed)
	{
		// With elapsed 1.5 the scale is 1 - 1.5/6 = 0.75. Past 6 seconds it is clamped to 0, and a
		// negative elapsed is clamped to 1.
		gauge.localScale = new Vector3(Mathf.Clamp01(1f - elapsed / TIME_LIMIT), 1f, 1f);
	}
}
