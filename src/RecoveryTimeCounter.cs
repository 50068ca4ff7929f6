/*
 * Polls star recovery every frame with a three-state counter. While running, it reads the elapsed
 * time from SafetyTimer. Once at least one five-minute block has passed, it hands the leftover
 * minutes to PlayRecord, raises OnNumOfStarsUpdated and checks the star count again. Below 10
 * stars it keeps running, otherwise it idles, and nothing in this class leaves PAUSED.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class RecoveryTimeCounter : MonoBehaviour {

    public const int LIMIT_MINUTES = 5;
    public const int SECONDS_PER_MIN = 60;
    public const int LIMIT_SECONDS = LIMIT_MINUTES * SECONDS_PER_MIN;

    public UnityEvent OnNumOfStarsUpdated;

    /// <summary>
    /// Defaults to IDLE, the first enum value, so the first frame only checks the star count and
    /// switches to RUNNING when it is below 10.
    /// </summary>
    private RECOVERY_COUNTER_STATE recoveryCounterState_;

	// Use this for initialization
	void Start () {
        ProgressCounter();
	}
	
	// Update is called once per frame
	void Update () {
        ProgressCounter();
    }

    public void PauseCounter()
    {
        recoveryCounterState_ = RECOVERY_COUNTER_STATE.PAUSED;
    }

    void ProgressCounter()
    {
        switch (recoveryCounterState_)
        {
            case RECOVERY_COUNTER_STATE.RUNNING:
                TimeSpan elapsed = SafetyTimer.Instance.GetElapsedTime();
                // Whole minutes are divided by 5. For example, 12.7 minutes truncates to 12, which
                // gives 2 here, and the surplus below is 12 % 5 = 2.
                long numOfRecovery = (long) Math.Truncate(elapsed.TotalMinutes) / LIMIT_MINUTES;
                if (numOfRecovery > 0)
                {
                    print("unbiasedElapsed:" + elapsed);
                    long surplus = (long) Math.Truncate(elapsed.TotalMinutes) % LIMIT_MINUTES;
                    PlayRecord.Instance.OnStarRecovered(surplus);
                    OnNumOfStarsUpdated.Invoke();
                    CheckNumOfStars();
                }
                else
                {
                    // Under five minutes, the raw elapsed span goes to child displays such as
                    // RecoveryTimeRemaining.
                    BroadcastMessage("RefreshRecoveryTimeRemaining", elapsed, SendMessageOptions.RequireReceiver);
                }
                break;
            case RECOVERY_COUNTER_STATE.IDLE:
                CheckNumOfStars();
                break;
            case RECOVERY_COUNTER_STATE.PAUSED:
                break;
        }
    }

    private bool HasBlank()
    {
        int stars = PlayRecord.Instance.playerProf.energies + PlayRecord.Instance.recoveredStars;
        return stars < 10;
    }

    private void CheckNumOfStars()
    {
        if (HasBlank())
        {
            recoveryCounterState_ = RECOVERY_COUNTER_STATE.RUNNING;
        }
        else
        {
            recoveryCounterState_ = RECOVERY_COUNTER_STATE.IDLE;
        }
    }

    private enum RECOVERY_COUNTER_STATE { IDLE, RUNNING, PAUSED };

}
