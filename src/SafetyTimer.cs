/*
 * Keeps a persistent reference time and measures elapsed time from it with UnbiasedTime. The value
 * is stored through Helper as DateTime.ToBinary text. It is written on pause, quit and reset and
 * re-read on resume, and the singleton creates its own undestroyed object when none exists.
 */
using UnityEngine;
using System;

public class SafetyTimer : MonoBehaviour
{
	#region Singleton
	protected static SafetyTimer instance_;
	public static SafetyTimer Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (SafetyTimer)FindObjectOfType(typeof(SafetyTimer));
				if (instance_ == null) {
					GameObject go = new GameObject("Safety Timer");
					instance_ = go.AddComponent<SafetyTimer>();
					DontDestroyOnLoad(go);
				}
			}
			return instance_;
		}
	}
	#endregion

	// 基準となる日時を記録。日付をまたいだ場合、1日短く(数時間短く)ゲームが起動される可能性があるのでアプリ開始時に更新する
	private DateTime criterionTime_;
	public DateTime criterionTime
	{
	    get { return criterionTime_; }
	}
	
	void Awake()
	{
		criterionTime_ = ReadTimestamp("criterionTime", UnbiasedTime.Instance.Now());
	}

	void OnApplicationPause(bool paused)
    {
    	// 書き込みタイミング
        if (paused)
        {
            WriteTimestamp("criterionTime", criterionTime_);
        } else {
          // Resuming reloads the stored value, so Add changes made before the pause survive only
          // because pausing wrote them first.
          criterionTime_ = ReadTimestamp("criterionTime", UnbiasedTime.Instance.Now());
        }
		print("criterionTime:" + criterionTime_.ToString());
    }
    
	void OnApplicationQuit()
    {
    	// 書き込みタイミング
		WriteTimestamp("criterionTime", criterionTime_);
    }

	public DateTime ResetCriterionTime()
	{
		return ResetCriterionTimeWithCarryOver(0);
	}

	/// <summary>
	/// Sets the reference to now plus the carry-over and saves it; with 30 minutes, GetElapsedTime
	/// starts at minus 30 minutes.
	/// </summary>
	public DateTime ResetCriterionTimeWithCarryOver(long minutes)
	{
		var now = UnbiasedTime.Instance.Now();
		criterionTime_ = now.AddMinutes(minutes);
		WriteTimestamp("criterionTime", criterionTime_);
		return criterionTime_;
	}
	
	public TimeSpan GetElapsedTime()
	{
 		return UnbiasedTime.Instance.Now() - criterionTime_;
	}
	
	public DateTime AddSeconds(double seconds)
	{
		criterionTime_ = criterionTime_.AddSeconds(seconds);
		return criterionTime;
	}
	
	public DateTime AddMinutes(long minutes)
	{
		criterionTime_ = criterionTime_.AddMinutes(minutes);
		return criterionTime;
	}
	
	/// <summary>
	/// A missing or zero stored value yields defaultValue, and any other value is parsed as
	/// ToBinary output.
	/// </summary>
	private DateTime ReadTimestamp(string tag, DateTime defaultValue)
    {
    	var binTime = Helper.LoadStringFromLocal(tag);
    	if (string.IsNullOrEmpty(binTime)) {
    		binTime = "0";
    	}
    	var ticks = Convert.ToInt64(binTime);
    	if (ticks == 0) {
    		return defaultValue;
    	} else {
    		return DateTime.FromBinary(ticks);
    	}
    }
    
    public void WriteTimestamp(string tag, DateTime time)
    {
    	Helper.SaveStringToLocal(tag, time.ToBinary().ToString());
    }
}
