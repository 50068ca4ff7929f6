/*
 * Counts the coin text up over one second, from total minus this game's reward to total. The
 * reward is the caught coins plus each achieved mission's p.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 結果ダイアログのコイン枚数を、今回の獲得分だけ数え上げる
/// </summary>
public class RewardCoin : MonoBehaviour
{
	public void StartCounting(int total)
	{
		int reward = DirectionController.Instance.GetComponent<CoinContainer>().coin;
		foreach (var achievedMission in PlayRecord.Instance.achievedMissions) {
			reward += achievedMission.p;
		}
		Text text = GetComponentInChildren<Text>();
		// Values round to the nearest whole number and show with group separators: 12345.6 shows
		// as 12,346.
		TweenFunction.Tween(gameObject, 1.0f, total - reward, total, value => text.text = string.Format("{0:#,0}", (int)(value + 0.5f)), null);
	}
}
