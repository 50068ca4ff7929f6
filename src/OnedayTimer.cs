/*
 * Keeps one persistent reference time, stored locally under "onedayCriterionTime", and reports the
 * time elapsed since it using UnbiasedTime. Awake loads it, pausing saves it, resuming reloads it
 * and quitting saves it. Resets save at once, while AddSeconds and AddMinutes change it only in
 * memory until the next pause or quit.
 */
using UnityEngine;

using System;

public class OnedayTimer : MonoBehaviour
{
    protected static OnedayTimer instance_ = null;
    private DateTime criterionTime_;

    #region Property
    /// <summary>
    /// Uses an existing OnedayTimer in the scene if there is one, and otherwise creates one on a
    /// new object kept across scene loads.
    /// </summary>
    public static OnedayTimer Instance
    {
        get
        {
            if( instance_ == null)
            {
                instance_ = (OnedayTimer)FindObjectOfType(typeof(OnedayTimer));
                if ( instance_ == null)
                {
                    var obj = new GameObject("Oneday Timer");
                    instance_ = obj.AddComponent<OnedayTimer>();
                    DontDestroyOnLoad(obj);
                }
            }
            return instance_;
        }
    }

    public DateTime criterionTime
    {
        get {
            return criterionTime_;
        }
    }

    #endregion

    #region Unity Method
    void Awake()
    {
        this.criterionTime_ = this.ReadTimestamp("onedayCriterionTime", UnbiasedTime.Instance.Now());
    }

	void OnApplicationPause( bool paused)
    {
        if (paused)
        {
            this.WriteTimestamp("onedayCriterionTime", this.criterionTime_);
        }
        else
        {
            // Resuming reloads what the pause just wrote. With nothing stored, the current time
            // becomes the reference.
            this.criterionTime_ = this.ReadTimestamp("onedayCriterionTime", UnbiasedTime.Instance.Now());
        }

        print("onedayCriterionTime:" + this.criterionTime_.ToString());
    }

    void OnApplicationQuit()
    {
        this.WriteTimestamp("onedayCriterionTime", this.criterionTime_);
    }
    #endregion

    #region Public Method

    public DateTime ResetCriterionTime()
    {
        return ResetCriterionTimeWithCarryOver(0);
    }

    /// <summary>
    /// Example: minutes = 30 puts the reference 30 minutes ahead, so GetElapsedTime starts at about
    /// minus 30 minutes.
    /// </summary>
    public DateTime ResetCriterionTimeWithCarryOver(long minutes)
    {
        this.criterionTime_ = UnbiasedTime.Instance.Now().AddMinutes(minutes);//Reset CriterionTime
        this.WriteTimestamp("onedayCriterionTime", this.criterionTime_);    //save to local
        return this.criterionTime_;
    }

    public TimeSpan GetElapsedTime()
    {
        return UnbiasedTime.Instance.Now() - this.criterionTime_;
    }

    public DateTime AddSeconds(double seconds)
    {
        this.criterionTime_ = this.criterionTime_.AddSeconds(seconds);
        return this.criterionTime;
    }

    public DateTime AddMinutes(long minutes)
    {
        this.criterionTime_ = this.criterionTime_.AddMinutes(minutes);
        return this.criterionTime;
    }

    #endregion

    #region Local Method

    /// <summary>
    /// An absent or empty value counts as 0, and 0 means nothing was saved, so the default is used.
    /// Any other text must parse as a long, or Convert.ToInt64 throws. Stored values are
    /// DateTime.ToBinary output.
    /// </summary>
    private DateTime ReadTimestamp(string tag, DateTime defaultValue)
    {
        string timestampOfSave = Helper.LoadStringFromLocal(tag);
        if (string.IsNullOrEmpty(timestampOfSave))
        {
            timestampOfSave = "0";
        }
        long dataTimestamp = Convert.ToInt64(timestampOfSave);
        if ((dataTimestamp) == 0)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(dataTimestamp);
    }

    public void WriteTimestamp(string tag, DateTime time)
    {
        Helper.SaveStringToLocal(tag, time.ToBinary().ToString());
    }

    #endregion

}
