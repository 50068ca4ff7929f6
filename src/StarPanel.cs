/*
 * Passes profile updates to the star display by broadcasting UpdateStarPanel. When a video ad
 * finishes, it saves ten more recovered stars, resets SafetyTimer's criterion time and refreshes
 * the panel.
 */
using UnityEngine;

public class StarPanel : MonoBehaviour {

    public StarPanel()
    {
    }

    /**
     * PlayerProfile が更新された時の処理
     * StarContainer を更新する
     */
    public void OnPlayerProfUpdated()
    {
        print("StarPanel#OnPlayerProfUpdated");
        BroadcastMessage("UpdateStarPanel", SendMessageOptions.RequireReceiver);
    }

    /**
     * ビデオ広告看過時の処理
     */
    public void OnMovieAdFinished()
    {
        // 10スター追加
        PlayRecord pr = PlayRecord.Instance;
        pr.SaveRecoveredStars(pr.recoveredStars + 10);
        // リカバリータイマーをリセットするとすぐに5つ以上になっていまうので
        // この時点でリセットしちゃう
        SafetyTimer.Instance.ResetCriterionTime();

        // スターパネル更新
        OnPlayerProfUpdated();
	}
}
