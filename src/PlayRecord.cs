/*
 * Holds the client's copy of the player state that the server sends, as one component that
 * outlives scene loads, plus two things kept in local storage: stars recovered on the device but
 * not yet sent, and the ids of informations the player chose to hide. Star recovery runs between
 * this class and SafetyTimer. OnStarRecovered turns the timer's elapsed time into stars and saves
 * them, and ResetRecoveredStarsContext clears them once the server has applied them. Setting
 * playerProf also restarts the timer when the state being replaced was full.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.api;

public class PlayRecord : MonoBehaviour
{
	#region Singleton
	protected static PlayRecord instance_;
	/// <summary>
	/// Finds an existing PlayRecord in the scene, else creates one on a new "Play Record" object.
	/// Only an instance created here is passed to DontDestroyOnLoad.
	/// </summary>
	public static PlayRecord Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (PlayRecord)FindObjectOfType(typeof(PlayRecord));
				if (instance_ == null) {
					GameObject go = new GameObject("Play Record");
					instance_ = go.AddComponent<PlayRecord>();
					DontDestroyOnLoad(go);
				}
			}
			return instance_;
		}
	}
	#endregion

	private const int MAX_LURE = 8;
	public const string TAG_RECOVERED_STARS = "rs";
	private const string TAG_HIDDEN_INFORMATIONS = "hiddenInformations";

	// サーバーから受け取る状態
	private PlayerProf playerProf_ = new PlayerProf();
	public PlayerProf playerProf
	{
		get { return playerProf_; }
		// The check reads the old playerProf_ before the assignment, so it judges the state being
		// replaced. For example, 7 energies plus 3 recovered stars make 10, and the criterion time
		// is reset.
		set
		{
			// 満タンの間の時間は回復に数えない。満タンから減ったら新しく5分を数え始める
			if (playerProf_.energies + recoveredStars >= 10) {
				SafetyTimer.Instance.ResetCriterionTime();
			}
			playerProf_ = value;
		}
	}
	/// <summary>
	/// The arrays start empty rather than null, so Length and the Array helpers work before the
	/// first server reply.
	/// </summary>
	public PlayerLure[] lures = new PlayerLure[0];
	public PlayerLure playerLure;
	public PlayerMail[] mails = new PlayerMail[0];
	public FishingRecord bestRecord;
	public FishingRecord lastRecord;
	public int totalRank;
	public List<FishingRecord> rankerRecords;
	public ActiveRankingRecord activeTourRecord;
	public List<FishingRecord> activeTourRankerRecords;
	public List<ActiveRankingRecord> annualRecords;
	public ServerMeasureTime serverMeasureTime;
	public FishingCondition fishingCondition = new FishingCondition();
	public WeatherCondition weatherCondition;
	public DetailedScore detailedScore;
	public int acquiredExp;
	public AchievedMission[] achievedMissions;
	public Dictionary<int, LureMissions> lureMissionsList = new Dictionary<int, LureMissions>();
	public ServiceInformation[] informations = new ServiceInformation[0];
	public int movieLimit;

	// 端末で回復してまだサーバーに送っていないスター
	public int recoveredStars;
	// テキストポップアップ広告を表示済みなら1
	public int? textPopupDisplayed;

	public void ReflectPlayerLure()
	{
		// playerLure is a cached lookup, so call this again after lures or playerProf.lureId
		// change.
		playerLure = Helper.LookupLure(lures, playerProf.lureId);
	}

	public bool HasLure(int lureId)
	{
		return Helper.LookupLure(lures, lureId) != null;
	}

	public bool ArekLuresSkillLevelMax()
	{
		// Needs at least 8 lures and every lure at skill level 6 or more. An empty array gives
		// false through the length test, although TrueForAll alone would give true for it.
		return lures.Length >= MAX_LURE && Array.TrueForAll(lures, l => l.skillLevel >= 6);
	}

	public int GetNumberOfAchievedMission()
	{
		LureMissions lm;
		// Looks at the missions of the current lure only. A lure with no entry counts 0; otherwise
		// the count is the number of missions whose a is true.
		if (!lureMissionsList.TryGetValue(playerProf.lureId, out lm)) {
			return 0;
		}
		return Array.FindAll(lm.missions, m => m.a).Length;
	}

	public void StoreInformations(ServiceInformation[] received)
	{
		informations = received;
	}

	public bool HasInformations()
	{
		return Array.Exists(informations, i => !IsHiddenInformation(i.uid));
	}

	// 「次から表示しない」にしたインフォメーションは端末にカンマ区切りで記録
	public bool IsHiddenInformation(int uid)
	{
		// The stored text looks like ",3,7" because HideInformation always puts a comma in front,
		// and a missing value counts as empty. The split gives "", "3", "7", and whole entries are
		// compared, so uid 13 does not match "3".
		string hidden = Helper.LoadStringFromLocal(TAG_HIDDEN_INFORMATIONS) ?? "";
		return Array.IndexOf(hidden.Split(','), uid.ToString()) >= 0;
	}

	public void HideInformation(int uid)
	{
		// Hiding the same uid twice appends it again, which does not change the lookup.
		Helper.SaveStringToLocal(TAG_HIDDEN_INFORMATIONS, Helper.LoadStringFromLocal(TAG_HIDDEN_INFORMATIONS) + "," + uid);
	}

	public void LoadRecoveredStars()
	{
		string rs = Helper.LoadStringFromLocal(TAG_RECOVERED_STARS);
		// A missing or empty value gives 0. int.Parse throws on text that is not a number.
		recoveredStars = string.IsNullOrEmpty(rs) ? 0 : int.Parse(rs);
	}

	public void SaveRecoveredStars(int n)
	{
		recoveredStars = n;
		Helper.SaveStringToLocal(TAG_RECOVERED_STARS, n.ToString());
	}

	// サーバーが回復分をエネルギーに反映した後
	public void ResetRecoveredStarsContext(bool full)
	{
		SaveRecoveredStars(0);
		if (full) {
			SafetyTimer.Instance.ResetCriterionTime();
		}
	}

	// 5分ごとに1つ、エネルギーと合わせて10まで回復。端数の分は次の回復に持ち越す
	public void OnStarRecovered(long surplusMinutes)
	{
		// Whole minutes elapsed divided by LIMIT_MINUTES. With a limit of 5, 17 minutes give 3
		// stars. The timer must be read before the reset below, which restarts it.
		long fragments = (long)Math.Truncate(SafetyTimer.Instance.GetElapsedTime().TotalMinutes) / RecoveryTimeCounter.LIMIT_MINUTES;
		// Room left under 10, never negative. With 6 energies and 2 recovered there is room for 2,
		// so 3 fragments add only 2.
		int maxapplied = Math.Max(0, 10 - (playerProf.energies + recoveredStars));
		SaveRecoveredStars(recoveredStars + (int)Math.Min(maxapplied, fragments));
		SafetyTimer.Instance.ResetCriterionTimeWithCarryOver(-surplusMinutes);
	}
}
