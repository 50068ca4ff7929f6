/*
 * Routes each script pattern to the actor that plays it, tracks whether the run succeeded, and
 * passes coin awards to the CoinContainer on the same GameObject. "Cut:End Fishing" sets a phase
 * that Update advances. SendResult starts a cloud call through a CloudCodeInvoker,
 * OnFishingResultSent copies the response into PlayRecord, and either error path sets ServerError,
 * which Update turns into a single error dialog. The phase field is the only link between these
 * callbacks and the frame loop.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using System;
using LitJson;

using Parse;

public class DirectionController : MonoBehaviour
{
	protected static DirectionController instance_;
	public AlertBox messageBox;
	public ConnectionErrorDialog connectionErrorDialog;
	public RectTransform nowConnecting;

	private string directionPattern;
	private int step;
	private bool succeeded_;

	public StartFishing startFishing;
	public EndFishing endFishing;
	public FishingResultDialog showResult;
	public ChangeBackground changeBackground;
	public ChangeSilhouette changeSilhouette;
	public CutType1 cutType1;
	public CutType2 cutType2;
	public CutType3 cutType3;
	public CutType4 cutType4;
	public CutType5 cutType5;
	public CutType6 cutType6;
	public TutorialType1 tutorialType1;
	public TutorialType2 tutorialType2;
	public TutorialType3 tutorialType3;

	/// <summary>
	/// Live invoker components by call name; while "fishingResult" is registered, SendResult does
	/// nothing, until RemoveInvoker clears the entry.
	/// </summary>
	Dictionary<string, CloudCodeInvoker> invokers = new Dictionary<string, CloudCodeInvoker> ();
	/// <summary>
	/// Patterns not listed here fall back to cutType1.
	/// </summary>
	Dictionary<string, DirectionActor> cutActors = new Dictionary<string, DirectionActor> ();

	string errorJson = "{}";

	private enum Phase
	{
		ConnectionError,
		Idle,
		BeginSaveFishingResult,
		SaveFishingResult,
		ProcessingSaveFishingResult,
		EndSaveFishingResult,
		NextScene,
		ServerError,
		Modal,
	};

	Phase phase = Phase.Idle;

	public static DirectionController Instance {
		get {
			if (instance_ == null) {
				instance_ = (DirectionController)FindObjectOfType (typeof(DirectionController));
				if (instance_ == null) {
					Debug.LogError ("DirectionController Not Found.");
				}
			}
			return instance_;
		}
	}

	public string initialSilhouetteCode { get; set; }

	public int prevPlayerLevel { get; set; }

	public int prevLureLevel { get; set; }

	public bool succeeded {
		get{ return succeeded_; }
	}

	public bool fishingResultSaved { get; set; }

	// Use this for initialization
	void Start ()
	{
		step = 0;
		// Start and "Cut:Start Fishing" set this to true; only OnDirectionFailed sets it to false.
		succeeded_ = true;
		cutActors.Add ("Cut:01", cutType1);
		cutActors.Add ("Cut:02", cutType2);
		cutActors.Add ("Cut:03", cutType3);
		cutActors.Add ("Cut:04", cutType4);
		cutActors.Add ("Cut:05", cutType5);
		cutActors.Add ("Cut:06", cutType6);
		cutActors.Add ("Tut:01", tutorialType1);
		cutActors.Add ("Tut:02", tutorialType2);
		cutActors.Add ("Tut:03", tutorialType3);
	}
		
	// Update is called once per frame
	void Update ()
	{
		if (phase == Phase.BeginSaveFishingResult) {
			fishingResultSaved = false;
			// SendResult then runs in this same frame, through the check below.
			phase = Phase.SaveFishingResult;
		}
		if (phase == Phase.SaveFishingResult) {
			SendResult ();
		}
		// The phase is left at this value, so these steps repeat every frame; RemoveInvoker does
		// nothing once the entry is gone.
		if (phase == Phase.EndSaveFishingResult) {
			RemoveInvoker ("fishingResult");
			fishingResultSaved = true;
			nowConnecting.SendMessage ("Hide", SendMessageOptions.DontRequireReceiver);
		}
		if (phase == Phase.ServerError) {
			// Moving to Modal first means the dialog is shown once rather than every frame.
			phase = Phase.Modal;
			nowConnecting.SendMessage ("Hide", SendMessageOptions.DontRequireReceiver);
			if (connectionErrorDialog != null) {
				connectionErrorDialog.ShowDialog (errorJson);
			}
		}
	}

	public void StartDirection (string pattern)
	{
		fishingResultSaved = false;
		directionPattern = pattern;

		// SCRIPT のノードを数えています。
		if (directionPattern.StartsWith ("Cut:") || directionPattern.StartsWith ("Change")) {
			// "Cut:NONE" is counted too, while tutorial patterns such as "Tut:01" are not.
			step++;
		}

		if (directionPattern.Equals ("Cut:NONE")) {
			// NOP
		} else if (directionPattern.Equals ("Cut:Start Fishing")) {
			succeeded_ = true;
			TimerGauge.Instance.ShowTimerGauge ();
			startFishing.StartDirection (directionPattern);
		} else if (directionPattern.Equals ("Cut:End Fishing")) {
			TimerGauge.Instance.HideTimerGauge ();
			endFishing.StartDirection (directionPattern);
			// 釣り終了後、リザルト演出開始まで時間があるので
			// 先に釣果をサーバに送ってしまう。
			phase = Phase.BeginSaveFishingResult;
		} else if (directionPattern.Equals ("Cut:Show Result")) {
			showResult.StartDirection (directionPattern);
		} else if (directionPattern.StartsWith ("Change Background")) {
			changeBackground.StartDirection (directionPattern);
		} else if (directionPattern.StartsWith ("Change Silhouette")) {
			changeSilhouette.StartDirection (directionPattern);
		} else {
			// For example, "Tut:02" plays tutorialType2 and an unlisted "Cut:99" plays cutType1.
			TimerGauge.Instance.Progress (0.0F);
			if (cutActors.ContainsKey (directionPattern)) {
				DirectionActor actor = cutActors [directionPattern];
				actor.StartDirection (directionPattern);
			} else {
				cutType1.StartDirection (directionPattern);
			}
		}
	}

	// DirectionActorからの成功報告
	public void OnDirectionSucceeded (Dictionary<string, object> dic)
	{
		CoinContainer cc = GetComponent<CoinContainer> ();
		if (dic.ContainsKey ("coin")) {
			// The value must be a boxed int, otherwise the unboxing cast throws.
			cc.AddCoin ((int)dic ["coin"]);
		}
		if (dic.ContainsKey ("action")) {
			cc.AddCoinByAction ((string)dic ["action"]);
		}
	}

	// DirectionActorからの失敗報告
	public void OnDirectionFailed (Dictionary<string, object> dic)
	{
		// Stays false for the rest of the run and is sent to the server as isSucceeded.
		succeeded_ = false;
		CoinContainer cc = GetComponent<CoinContainer> ();
		if (dic.ContainsKey ("coin")) {
			cc.AddCoin ((int)dic ["coin"]);
		}
		if (dic.ContainsKey ("action")) {
			cc.AddCoinByAction ((string)dic ["action"]);
		}
	}

	public void OnFishingResultDialogClosed ()
	{
	}

	public void SendResult ()
	{
		if (!invokers.ContainsKey ("fishingResult")) {
			fishingResultSaved = false;
			phase = Phase.ProcessingSaveFishingResult;
			nowConnecting.SendMessage ("Show", SendMessageOptions.DontRequireReceiver);
			CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker> ();
			invoker.SetCallback (OnFishingResultSent);
			invoker.SetCallbackOnFailed (OnConnectionErrorOccurred);

			PlayRecord pr = PlayRecord.Instance;

			FishingResultSaving fr = new FishingResultSaving ();
			fr.conditionId = pr.fishingCondition.conditionId;
			fr.isSucceeded = succeeded_;
			fr.lureId = pr.playerProf.lureId;

			CoinContainer cc = GetComponent<CoinContainer> ();
			if (cc != null) {
				fr.coin = cc.coin;
			} else {
				fr.coin = 0;
			}

			// The payload is stored locally before the request starts; OnFishingResultSent calls
			// Helper.InvalidateFishingResultSaving once a response has been applied.
			Helper.SaveStringToLocal (Helper.tagFishingResultSaving, JsonMapper.ToJson (fr));

			invoker.args.Clear ();
			invoker.args.Add ("conditionId", fr.conditionId);
			invoker.args.Add ("lureId", fr.lureId);
			invoker.args.Add ("succeeded", fr.isSucceeded);
			invoker.args.Add ("coin", fr.coin);
			Helper.SetClientInformation (invoker.args);
			invoker.Prepare ("fishingResult", invoker.args).StartConnection ();
			// The id is a hash of the current UTC time string and is assigned after
			// StartConnection.
			invoker.invokerId = Helper.HashString (DateTime.UtcNow.ToString ());
			invokers.Add ("fishingResult", invoker);
		}
	}

	public void OnFishingResultSent (System.Collections.Generic.IDictionary<string,object> result)
	{
		try {
			// The JSON round trip turns the loose dictionary into a typed response; any exception
			// in this block, such as a null lureMissions, leads to the maintenance message.
			string res = JsonMapper.ToJson (result);
			FishingResultResponse fr = JsonMapper.ToObject <FishingResultResponse> (res);

			print (res);
			
			PlayRecord pr = PlayRecord.Instance;
			// The previous levels are read from the old playerProf and lures before these are
			// overwritten below.
			prevPlayerLevel = pr.playerProf.level;
			prevLureLevel = Helper.LookupLure (pr.lures, pr.playerProf.lureId).level;
			pr.playerProf = fr.player;
			pr.lures = fr.lures != null ? fr.lures : new PlayerLure[0];
			pr.ReflectPlayerLure ();
			pr.detailedScore = fr.detailedScore;
			pr.acquiredExp = fr.acquiredExp;
			pr.lastRecord = fr.lastRecord;
			pr.bestRecord = fr.bestRecord;
			int lureId = fr.lureMissions.lureId;
			// Replacing the entry avoids Add throwing on a duplicate lure id.
			if (pr.lureMissionsList.ContainsKey (lureId)) {
				pr.lureMissionsList.Remove (lureId);
			}
			pr.lureMissionsList.Add (lureId, fr.lureMissions);
			pr.achievedMissions = fr.achievedMissions;
			// Ascending by i: for i values 3 and 5 the difference is -2, its sign is -1, so 3
			// comes first.
			Array.Sort (pr.achievedMissions, (AchievedMission a, AchievedMission b) => {
				float sub = a.i - b.i;
				if (sub == 0.0F) {
					return 0;
				}
				return Math.Sign (sub);
			});
			Helper.InvalidateFishingResultSaving ();
			phase = Phase.EndSaveFishingResult;
		} catch (Exception) {
			errorJson = Helper.GetMaintenanceMessageAsJsonText ();
			phase = Phase.ServerError;
		}
	}

	public void OnConnectionErrorOccurred (CloudCodeException exceptions)
	{
		// Only a server error body, or a first parse-exception message that parses as JSON, clears
		// this flag; otherwise the maintenance text is used.
		bool maintenance = true;
		if (exceptions.errorResponse != null) {
			errorJson = JsonMapper.ToJson (exceptions.errorResponse);
			maintenance = false;
		} else if (exceptions.parseExceptions != null) {
			// Only the first exception's message is kept.
			for (int i = 0; i < exceptions.parseExceptions.Count; i++) {
				ParseException pe = exceptions.parseExceptions [i];
				errorJson = pe.Message;
				break;
			}
			try {
				JsonData jd = JsonMapper.ToObject (errorJson);
				if (jd.Keys.Contains ("code")) {
					int code = (int)jd ["code"];
				}
				maintenance = false;
			} catch (Exception) {
				
			}
		}

		// サーバからのエラーメッセージを受け取れなかった場合はメンテナンスのシナリオを取得する
		if (maintenance) {
			errorJson = Helper.GetMaintenanceMessageAsJsonText ();
		}

		phase = Phase.ServerError;
	}

	void RemoveInvoker (string key)
	{
		if (invokers.ContainsKey (key)) {
			CloudCodeInvoker invoker = invokers [key];
			invokers.Remove (key);
			// The entry is removed before Destroy, and Unity destroys the component at the end of
			// the frame.
			Destroy (invoker);
		}
	}
}
