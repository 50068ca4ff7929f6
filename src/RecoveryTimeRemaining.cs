/*
 * Shows an m:ss countdown to the next star, and turns the text clear when energies plus recovered
 * stars reach 10. Start computes the elapsed time itself from SafetyTimer's criterion time. Later
 * values arrive through the RefreshRecoveryTimeRemaining message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RecoveryTimeRemaining : MonoBehaviour {

    private Text textComponent;

	// Use this for initialization
	void Start () {
        textComponent = GetComponent<Text>();
        TimeSpan elapsed = UnbiasedTime.Instance.Now() - SafetyTimer.Instance.criterionTime;
        RefreshRecoveryTimeRemaining(elapsed);
        UpdateStarPanel();
    }

    public void UpdateStarPanel()
    {
        int num = PlayRecord.Instance.playerProf.energies + PlayRecord.Instance.recoveredStars;
        if (num < 10)
        {
            textComponent.color = Color.white;
        }
        else
        {
            textComponent.color = Color.clear;
        }
    }
	
    public void RefreshRecoveryTimeRemaining(TimeSpan elapsed)
    {
        string text = string.Empty;
        if (elapsed.TotalMinutes >= RecoveryTimeCounter.LIMIT_MINUTES)
        {
            text = string.Format("{0}:{1:D2}", RecoveryTimeCounter.LIMIT_MINUTES, 0);
        }
        else
        {
            // Counts down from 4:59. For example, an elapsed 1 min 20 s gives 4 - 1 = 3 and 59 -
            // 20 = 39, shown as 3:39.
            int minutes = Math.Max(0, (RecoveryTimeCounter.LIMIT_MINUTES - 1) - elapsed.Minutes);
            int seconds = Math.Max(0, (RecoveryTimeCounter.SECONDS_PER_MIN - 1) - elapsed.Seconds);
            text = string.Format("{0}:{1:D2}", minutes, seconds);
        }
        textComponent.text = text;
    }
}
