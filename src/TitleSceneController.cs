/*
 * Runs the title-screen sign-in flow as a phase machine that Update polls every frame. Each
 * starting phase calls a method that launches its work and moves to its Processing phase, so the
 * next frame does not launch it twice; request callbacks then set the next starting phase. New
 * players go through CreateUser, EnterNickname and SignupUser, players with stored credentials go
 * straight to SigninUser, and the handover path runs Handover and then RevokeHandoverCode. All
 * paths meet at SigninUser, then fetch the profile, credit stamina recovery, resend any pending
 * receipt and fishing result, and load the Home scene, while failures go through
 * OnConnectionErrorOccurred to an error dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using System;
using System.Linq;
using Parse;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleSceneController : MonoBehaviour
{
	public RectTransform background;
    public RectTransform mask;
    public NowConnecting nowConnecting;
    public ConnectionErrorDialog connectionErrorDialog;
    public InputField inputNickname;
    public InputField inputHandover;
    public SigninInvoker signinInvoker;
    public PushNotificationChannelInvoker pushNotificationChannelInvoker;
    private int retryCount;
    private IMobileTextPopupAd adComponent;

    /// <summary>
    /// Holds the live request components keyed by request name. A key that is present blocks a
    /// second request of that name, and Update destroys each component through RemoveInvoker once
    /// the flow has moved past it.
    /// </summary>
    Dictionary<string, CloudCodeInvoker> invokers = new Dictionary<string, CloudCodeInvoker>();

	/// <summary>
	/// Update acts on starting phases. Processing phases are waits that Update ignores until a
	/// callback sets the next phase.
	/// </summary>
	enum Phase
	{
        ServerError,
        AccountError,
        Modal,
		Idle,                       // 待機中
		LoadAccount,                // アカウントの確認処理開始
		ProcessingLoadAccount,      // アカウントの確認処理
		CreateUser,                 // ユーザーを作成の処理開始
		ProcessingCreateUser,       // ユーザー作成の処理
		EnterNickname,              // プレイヤー名の入力開始
		ProcessingEnterNickname,    // プレイヤー名の入力
		EnterHandoverCode,          // 引き継ぎコードの入力開始
		ProcessingEnterHandoverCode,    // 引き継ぎコードの入力
		SignupUser,                 // 新規登録の処理開始
		ProcessingSignupUser,       // 新規登録の処理
		Handover,                   // 引き継ぎの処理開始
		ProcessingHandover,         // 引き継ぎの処理
        RevokeHandoverCode,         // 引き継ぎコードが使われたことの通信開始
        ProcessingRevokeHandoverCode, // 引き継ぎコードが使われたことの通信
		SigninUser,                 // サインインの処理開始
		ProcessingSigninUser,       // サインインの処理
		FetchPlayerProf,            // プレイヤー情報の取得処理開始
		ProcessingFetchPlayerProf,  // プレイヤー情報の取得処理
        CheckRecovery,              // スタミナ回復の確認処理
		CheckLastReceipt,
		ProcessingLastReceipt,            // 前回アイテム購入の補填確認処理を開始
		EndSaveLastReceipt,
		CheckLastFishing,            // 前回釣りの補填確認処理を開始
		ProcessingLastFishing,            // 前回釣りの補填確認を継続中
		EndSaveLastFishing,
		NextScene,                  // デッキ選択画面へ移行
	};
	Phase phase = Phase.Idle;
    /// <summary>
    /// JSON handed to the error dialog. OnConnectionErrorOccurred fills it before it sets
    /// ServerError.
    /// </summary>
    string errorJson = "{}";

	public string username{get; set;}
	public string password{get; set;}
    string nickname {get; set;}
    string handoverCode {get; set;}
	/// <summary>
	/// Listeners copy typed text into the input fields' text components, and the jingle coroutine
	/// delays the sound briefly. When no text popup ad is recorded as displayed, an ad component is
	/// added and the mask stays shown until OnTextPopupAdClosed hides it.
	/// </summary>
	void Start() 
	{
        // input field の変更通知を受信
        inputNickname.onValueChanged.AddListener(OnNicknameValueChanged);
        inputHandover.onValueChanged.AddListener(OnHandoverValueChanged);

        // データが未登録の場合、登録処理を追加
        PrepareNewPlayer();

        StartCoroutine("WaitForJingle");

        // ここでアドを表示
        if (PlayRecord.Instance.textPopupDisplayed == null)
        {
            adComponent = gameObject.AddComponent<IMobileTextPopupAd>();
            if (adComponent != null)
            {
                // アド表示処理
                adComponent.OnTextPopupAdClosed.AddListener(OnTextPopupAdClosed);
            }
            // ユーザーが何かする前にアドの突き抜けを見せなくする
            Helper.ShowContent(mask.gameObject);
        }
        else
        {
            // ここでアド非表示
            Helper.HideContent(mask.gameObject);
        }
    }
	
	/// <summary>
	/// Dispatches on the current phase. Only the starting phases and the error phase do work here,
	/// and several branches first destroy the component of a request whose callback has already
	/// moved the phase on.
	/// </summary>
	void Update()
    {
	    if (phase == Phase.LoadAccount)
		{
			this.LoadAccount();
		}
		else if(phase == Phase.CreateUser)
		{
			this.CreateUser();
		}
		else if(phase == Phase.EnterNickname)
		{
            // The createUser request has completed by this point, so its component is dropped
            // before the nickname box opens.
            RemoveInvoker("createUser");
			this.EnterNickname();
		}
		else if(phase == Phase.SignupUser)
		{
			this.SignupUser();
		}
		else if(phase == Phase.EnterHandoverCode)
		{
			this.EnterHandoverCode();
		}
		else if(phase == Phase.Handover)
		{
			this.Handover();
		}
        else if (phase == Phase.RevokeHandoverCode)
        {
            RemoveInvoker("handover");
            this.RevokeHandoverCode();
        }
		else if(phase == Phase.SigninUser)
		{
            // Drops the request components of whichever path led here, handover or signup.
            // RemoveInvoker skips keys that are absent.
            RemoveInvoker("revokeHandoverCode");
            RemoveInvoker("signupUser");
			this.SinginUser();
		}
		else if(phase == Phase.FetchPlayerProf)
		{
            this.WaitForLoggedIn();
			this.FetchPlayerProfile();
		}
		else if(phase == Phase.CheckRecovery)
		{
            RemoveInvoker("fetchProfile");
            // Credits stamina recovered while the app was closed, capped so that energies plus
            // recovered stars reach at most 10. For example, taking LIMIT_MINUTES as 5 with
            // energies 6 and recoveredStars 1, up to 3 can be credited. 23.7 elapsed minutes
            // truncate to 23, which is 4 whole periods with 3 minutes left over, so 3 stars are
            // credited and the timer is reset with -3 as the carry-over.
            int fragment = RecoveryTimeCounter.LIMIT_MINUTES;
            PlayRecord record = PlayRecord.Instance;
            record.LoadRecoveredStars();
            print("energies:" + record.playerProf.energies + ", recoveredStars:" + record.recoveredStars);
            int maxapplied = Math.Max(0, 10 - (record.playerProf.energies + record.recoveredStars));
            if(maxapplied > 0)
            {
                TimeSpan elapse = SafetyTimer.Instance.GetElapsedTime();
                print("基準時間:0:" + SafetyTimer.Instance.criterionTime);
                // The cast applies before the division, so this is integer division by the period
                // length.
                long fragments = (long)Math.Truncate(elapse.TotalMinutes) / fragment;
                print("経過時間(分):" + fragments * fragment);
                if(fragments > 0)
                {
                    long residual = (long)Math.Truncate(elapse.TotalMinutes) % fragment;
                    int counts = (int)Math.Min(maxapplied, fragments);
                    record.SaveRecoveredStars(record.recoveredStars + counts);
                    print("recoveredStars:" + record.recoveredStars);

                    SafetyTimer.Instance.ResetCriterionTimeWithCarryOver(-residual);
                    print("基準時間:1:" + SafetyTimer.Instance.criterionTime);
                }
            }
            print("after:" + (record.playerProf.energies + record.recoveredStars) + " at " + SafetyTimer.Instance.criterionTime);

            // This phase runs once, because the phase moves on in the same frame whatever was
            // credited.
            phase = Phase.CheckLastReceipt;

        }
		else if(phase == Phase.CheckLastReceipt)
		{
			// A saved receipt note is resent only when its JSON exists and lists at least one
			// receipt. Otherwise the flow skips to the fishing check.
			ReceiptNote rnote = null;
			string json = Helper.LoadStringFromLocal("receiptNote");
			bool supplyReceipt = !string.IsNullOrEmpty(json);
			
			if(supplyReceipt)
			{
				print(json);
                rnote = JsonUtility.FromJson<ReceiptNote>(json);
				supplyReceipt = rnote.receipts.Count > 0;
			}

			if(supplyReceipt)
            {
                // SendLastReceipt switches to ProcessingLastReceipt, so this branch does not
                // reload the note on the next frame.
                SendLastReceipt(rnote);
			}
			else
			{
				phase = Phase.CheckLastFishing;
			}
		}
		else if(phase == Phase.CheckLastFishing)
		{
            // Any receipt request has finished by the time this phase is reached.
            RemoveInvoker("purchaseItems");
			FishingResultSaving fsaving = null;
			string json = Helper.LoadStringFromLocal(Helper.tagFishingResultSaving);
			bool supplyFishing = !string.IsNullOrEmpty(json);
			
			if(supplyFishing)
			{
				print(json);
				fsaving = JsonMapper.ToObject<FishingResultSaving>(json);
				// A saved conditionId of "N/A" marks that no fishing result is pending.
				supplyFishing = !fsaving.conditionId.Equals("N/A");
			}
			
			if(supplyFishing)
			{
                SendLastResult(fsaving);
			}
			else
			{
				phase = Phase.EndSaveLastFishing;
			}
		}
		else if(phase == Phase.EndSaveLastFishing)
		{
            RemoveInvoker("fishingResult");
			// Idle comes first, so later frames do nothing while the Home scene loads.
			phase = Phase.Idle;
            HideNowConnecting();
            StartGame();
		}
		else if(phase == Phase.ServerError)
		{
			// Switching to Modal makes this branch run once per error. Every request component is
			// destroyed and the dictionary cleared, so the same requests can be started again.
			// That cleanup happens only when a dialog is assigned.
			phase = Phase.Modal;
            HideNowConnecting();
			// コネクションエラーダイアログ表示処理
            if (connectionErrorDialog != null)
            {
                foreach (CloudCodeInvoker invoker in invokers.Values) {
                    Destroy(invoker);
                }
                invokers.Clear();
                connectionErrorDialog.ShowDialog(errorJson);
            }
		}
	}
	
    /// <summary>
    /// 新規プレイヤーの場合、保存する情報を追加
    /// </summary>
    private void PrepareNewPlayer()
    {
        // An empty progress is written back to storage unchanged, which persists the state as
        // read.
        TurorialState state = Helper.StoredTurorialState;
        if (string.IsNullOrEmpty(state.progress))
        {
            Helper.StoredTurorialState = state;
        }

        // ビデオアド表示数がゼロを登録（続けて起動する場合、表示数が足りない場合は表示しない為）
        VideoAdHistory history = Helper.StoredVideoAdHistory;
        // A zero timestamp means no history yet, so it is stamped with the current local ticks.
        if (history.t == 0L)
        {
            history.t = DateTime.Now.Ticks;
            Helper.StoredVideoAdHistory = history;
        }
    }


    protected IEnumerator WaitForJingle()
    {
        yield return new WaitForSeconds(0.1f);
        SoundController.Instance.PlaySEById("jng01");
    }

    // SEボタンから自動で呼ばれる
    // アカウントの確認処理を開始
    public void LoadAccount()
	{
        // Stored credentials decide the path. If either the username or the password is empty,
        // both are discarded and a new user is created; otherwise sign-in starts with them.
        SoundController.Instance.PlaySE(SE.BUTTON);
        phase = Phase.ProcessingLoadAccount;
        username = Helper.username;
		password = Helper.password;
		if(string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
        {
            username = null;
			password = null;
			phase = Phase.CreateUser;
		}
		else
		{
			phase = Phase.SigninUser;
		}
	}
	
	// userId未生成の場合はユーザーを作成し、userIdとpasswordを取得
	public void CreateUser()
	{
        // The key check stops repeated calls from starting a second request, and the phase change
        // stops Update from calling this again. The new credentials arrive in
        // OnCreateUserFinished.
        if (!invokers.ContainsKey("createUser"))
        {
            phase = Phase.ProcessingCreateUser;

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnCreateUserFinished);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("createUser", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("createUser", invoker);
        }
	}
	
	/// <summary>
	/// The new credentials are kept in memory only. They are saved locally once signup succeeds in
	/// OnSignupFinished.
	/// </summary>
	public void OnCreateUserFinished(IDictionary<string, object> result)
	{
		username = result[Helper.tagUsername] as string;
		password = result[Helper.tagPassword] as string;
		phase = Phase.EnterNickname;
	}

    /// <summary>
    /// 入力中の半角・全角スペースと前後の改行を削除
    /// </summary>
    string RemoveInvisibleCharacter(string s)
    {
        return s.Trim().Replace(" ", string.Empty).Replace("　", string.Empty);
    }
    
    // SEから呼ぶ
    public void EnterNickname()
    {
        // Moves to the waiting phase before opening the name box, so Update opens it only once.
        phase = Phase.ProcessingEnterNickname;
        background.BroadcastMessage("ShowPlayerNameBox", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// input field の値の変更通知を受信
    /// </summary>
    public void OnNicknameValueChanged(string str)
    {
        // Writes the value back and mirrors it into the displayed text component.
        inputNickname.text = str;
        inputNickname.textComponent.text = inputNickname.text;
    }

    /// <summary>
    /// input field から編集終了通知を受信
    /// </summary>
    public void OnNicknameEntered(InputField component)
    {
        // Only the displayed text is stripped. component.text keeps the raw input, which
        // OnNicknameOkButtonPressed strips again.
        component.textComponent.text = RemoveInvisibleCharacter(component.text);
    }
    
    // PlayerNameBoxのボタンから呼ばれる
	public void OnNicknameOkButtonPressed()
	{
        // A nickname that is empty after stripping leaves the box open and the phase unchanged, so
        // nothing is sent.
        nickname = RemoveInvisibleCharacter(inputNickname.text);
        if (!string.IsNullOrEmpty(nickname))
        {
            background.BroadcastMessage("HidePlayerNameBox", SendMessageOptions.DontRequireReceiver);
            phase = Phase.SignupUser;
        }
        else
        {
            // 該当メッセージ　※前のフローと同様、表示化されていません
        }
	}
    
    // SEから呼ぶ
    public void EnterHandoverCode()
    {
        phase = Phase.ProcessingEnterHandoverCode;
        background.BroadcastMessage("ShowHandoverCodeBox", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// input field の値の変更通知を受信
    /// </summary>
    public void OnHandoverValueChanged(string str)
    {
        inputHandover.text = str;
        inputHandover.textComponent.text = inputHandover.text;
    }

    /// <summary>
    /// input field から編集終了通知を受信
    /// </summary>
    public void OnHandoverCodeEntered(InputField component)
    {
        component.textComponent.text = RemoveInvisibleCharacter(component.text);
    }
    
    // HandoverCodeBoxのボタンから呼ばれる
	public void OnHandoverOkButtonPressed()
	{
        // A code that is empty after stripping is ignored and the box stays open. Otherwise Update
        // starts Handover on the next frame.
        handoverCode = RemoveInvisibleCharacter(inputHandover.text);
        if (!string.IsNullOrEmpty(handoverCode))
        {
            background.BroadcastMessage("HideHandoverCodeBox", SendMessageOptions.DontRequireReceiver);
            phase = Phase.Handover;
        }
	}
	
	// ユーザーデータを新規登録
	public void SignupUser()
	{
        // Sends the credentials from CreateUser together with the entered nickname.
        if (!invokers.ContainsKey("signupUser"))
        {
            phase = Phase.ProcessingSignupUser;
            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            this.ShowNowConnecting();
            invoker.SetCallback(OnSignupFinished);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add(Helper.tagUsername, username);
            invoker.args.Add(Helper.tagPassword, password);
            invoker.args.Add(Helper.tagNickname, nickname);
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("signupUser", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("signupUser", invoker);
        }
	}
	
	public void OnSignupFinished(IDictionary<string, object> result)
	{
        // A response without a handover code stores an empty one.
        if (result.ContainsKey("handoverCode"))
        {
			handoverCode = result["handoverCode"] as string;
        }
        else
        {
            handoverCode = string.Empty;
        }
        // Saving the credentials here lets LoadAccount skip account creation on the next launch.
        Helper.SaveStringToLocal(Helper.tagUsername, username);
        Helper.SaveStringToLocal(Helper.tagPassword, password);
        Helper.SaveStringToLocal(Helper.tagHandover, handoverCode);
		print("handoverCode:" + handoverCode);
		phase = Phase.SigninUser;
	}
	
	// 引き継ぎを実行
	public void Handover()
	{
        // Exchanges the entered code for the credentials of an existing account.
        if (!invokers.ContainsKey("handover"))
        {
            phase = Phase.ProcessingHandover;
            this.ShowNowConnecting();
            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnHandoverFinished);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add("handoverCode", handoverCode);
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("handover", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("handover", invoker);
        }
	}
	
	public void OnHandoverFinished(IDictionary<string, object> result)
	{
        // The returned credentials replace any held ones, and the stored handover code is cleared.
        // The handoverCode field still holds the entered code, which RevokeHandoverCode sends
        // next.
        username = result[Helper.tagUsername] as string;
        password = result[Helper.tagPassword] as string;

        Helper.SaveStringToLocal(Helper.tagUsername, username);
        Helper.SaveStringToLocal(Helper.tagPassword, password);
        Helper.SaveStringToLocal(Helper.tagHandover, string.Empty);

        phase = Phase.RevokeHandoverCode;
	}

    // 引き継ぎコードを無効にする
    public void RevokeHandoverCode()
    {
        if (!invokers.ContainsKey("revokeHandoverCode"))
        {
            phase = Phase.ProcessingRevokeHandoverCode;
            this.ShowNowConnecting();
            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnHandoverCodeRevoked);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add("handoverCode", handoverCode);
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("revokeHandoverCode", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("revokeHandoverCode", invoker);
        }
    }

    public void OnHandoverCodeRevoked(IDictionary<string, object> result)
    {
        // The handover code from the response, or an empty one, replaces the stored code.
        if (result.ContainsKey("handoverCode"))
        {
			handoverCode = result["handoverCode"] as string;
        }
        else
        {
            handoverCode = string.Empty;
        }

        Helper.SaveStringToLocal(Helper.tagHandover, handoverCode);

        // Drops progress tied to the previous local account. The recovery timer restarts,
        // recovered stars, the pending fishing result and the cached receipt are cleared, and the
        // tutorial counts as finished.
        SafetyTimer.Instance.ResetCriterionTime();
        Helper.SaveStringToLocal(PlayRecord.TAG_RECOVERED_STARS, string.Empty);
        Helper.InvalidateFishingResultSaving();
        Helper.InvalidateCachedReceipt();

        // The video ad history is read and stored back unchanged.
        VideoAdHistory history = Helper.StoredVideoAdHistory;
        Helper.StoredVideoAdHistory = history;
        Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };

        phase = Phase.SigninUser;
    }

	
	// プレイヤー情報取得
	public void SinginUser()
	{
        // Without a sign-in component the phase stays SigninUser, and Update tries again every
        // frame.
        if (signinInvoker != null)
        {
            phase = Phase.ProcessingSigninUser;
            this.ShowNowConnecting();
            signinInvoker.cb = OnSigninFinished;
            signinInvoker.cbOnFailed = OnConnectionErrorOccurred;
            signinInvoker.StartSignIn(null);
        }
    }
	
	public void OnSigninFinished(IDictionary<string, object> result)
	{
		// Expects a ParseUser under "user". The next frame moves on to fetching the profile.
		ParseUser parseUser = result["user"] as ParseUser;
		if(string.IsNullOrEmpty(parseUser.Username))
        {
			print(parseUser.Username);
		}
        phase = Phase.FetchPlayerProf;
	}
	
	/// <summary>
	/// Yields one frame at a time until Parse's current user is authenticated.
	/// </summary>
	protected IEnumerator WaitForLoggedIn()
	{
		while(!ParseUser.CurrentUser.IsAuthenticated)
		{
			yield return null;
		}
	}

    /// <summary>
    /// Calls the signinUser cloud function with the held credentials but tracks it under the
    /// fetchProfile key, which the CheckRecovery branch removes.
    /// </summary>
    private void FetchPlayerProfile()
    {
        if (!invokers.ContainsKey("fetchProfile"))
        {
            phase = Phase.ProcessingFetchPlayerProf;
            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnFetchPlayerProfFinished);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add(Helper.tagUsername, username);
            invoker.args.Add(Helper.tagPassword, password);
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("signinUser", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("fetchProfile", invoker);
        }
    }

    public void OnFetchPlayerProfFinished(IDictionary<string, object> result)
	{
        // Round-trips the result dictionary through JSON to get a typed SigninResult.
        string str = LitJson.JsonMapper.ToJson(result);
        SigninResult signinResult = JsonMapper.ToObject<SigninResult>(str);
        print(str);

        PlayRecord record = PlayRecord.Instance;
		record.playerProf = signinResult.player;
        record.bestRecord = signinResult.bestRecord;
        record.totalRank = signinResult.totalRank;
		// Null arrays from the server become empty ones here and below, and null weather becomes a
		// new WeatherCondition.
		record.lures = signinResult.lures ?? new PlayerLure[0];
        record.ReflectPlayerLure();
        // Merges missions by lureId. An incoming entry replaces any existing one, and entries for
        // lures missing from the response are kept.
        foreach (LureMissions lm in signinResult.lureMissionsList)
        {
            if (record.lureMissionsList.ContainsKey(lm.lureId))
            {
                record.lureMissionsList.Remove(lm.lureId);
            }
            record.lureMissionsList.Add(lm.lureId, lm);
        }
        record.weatherCondition = signinResult.weather ?? new WeatherCondition();
		record.StoreInformations(signinResult.informations ?? new ServiceInformation[0]);
		record.mails = signinResult.mails ?? new PlayerMail[0];
		record.movieLimit = signinResult.movieLimit;
        // The server's nickname is saved locally and replaces anything typed on this screen.
        nickname = signinResult.player.nickname;
        Helper.SaveStringToLocal(Helper.tagNickname, nickname);
        print(nickname);

        phase = Phase.CheckRecovery;
	}

    public void SendLastReceipt(ReceiptNote receiptNote)
    {
        // The whole note is sent as one JSON string, and the response comes to OnLastReceiptSent.
        if (!invokers.ContainsKey("purchaseItems"))
        {
            phase = Phase.ProcessingLastReceipt;
            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnLastReceiptSent);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add("receiptNote", JsonUtility.ToJson(receiptNote));
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("purchaseItems", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("purchaseItems", invoker);
        }
    }

    public void OnLastReceiptSent(IDictionary<string, object> result)
	{
        string str = LitJson.JsonMapper.ToJson(result);
        SupplementResponse response = JsonMapper.ToObject<SupplementResponse>(str);
        print(str);

        PlayRecord record = PlayRecord.Instance;
		record.playerProf = response.player;
        // Clearing the cached receipt after the server accepts it stops it being resent on the
        // next launch.
        Helper.InvalidateCachedReceipt();
        phase = Phase.CheckLastFishing;
	}

    public void SendLastResult(FishingResultSaving saving)
    {
        if (!invokers.ContainsKey("fishingResult"))
        {
            phase = Phase.ProcessingLastFishing;
            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnLastResultSent);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            // Sends the saved fishing outcome fields as separate arguments.
            invoker.args.Add("conditionId", saving.conditionId);
            invoker.args.Add("lureId", saving.lureId);
            invoker.args.Add("succeeded", saving.isSucceeded);
            invoker.args.Add("coin", saving.coin);
            Helper.SetClientInformation(invoker.args);
            invoker.Prepare("fishingResult", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("fishingResult", invoker);
        }
    }

    public void OnLastResultSent(IDictionary<string, object> result)
	{
        string str = LitJson.JsonMapper.ToJson(result);
        FishingResultResponse response = JsonMapper.ToObject<FishingResultResponse>(str);
        print(str);

        PlayRecord record = PlayRecord.Instance;
		// Refreshes the profile, lures and records from the server's settlement. The local saving
		// is then dropped so it is not sent again.
		record.playerProf = response.player;
		record.lures = response.lures ?? new PlayerLure[0];
        record.ReflectPlayerLure();
		record.lastRecord = response.lastRecord;
		record.bestRecord = response.bestRecord;
		Helper.InvalidateFishingResultSaving();
        // ファーストフィッシングの最後のキャストをサインイン待ちの間に開始していたら、チュートリアルを完了したことにする
        // 一度登録した後、引き継ぎした場合は読み込まれるので大丈夫
        // 引き継ぎ終了した後に追加されているので大丈夫
        if (Tutorial.Instance.PreFirstStory())
        {
            Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
        }
        phase = Phase.EndSaveLastFishing;
	}
	
	public void OnConnectionErrorOccurred(CloudCodeException exceptions)
	{
		// There are three outcomes. A server error response goes to the dialog as JSON. A Parse
		// exception message is read as an error response, where 3005 skips ahead to the Home scene
		// and other codes show the dialog. Anything else, including a message that is not error
		// JSON, shows the maintenance message.
		bool connectionError = true;
		if(exceptions.errorResponse != null)
		{
			errorJson = LitJson.JsonMapper.ToJson(exceptions.errorResponse);
			phase = Phase.ServerError;
            connectionError = false;
		}
		else if(exceptions.parseExceptions != null)
        {
            // The loop breaks after one pass, so only the first exception's message is used.
            for (int i = 0; i < exceptions.parseExceptions.Count; ++i)
            {
                ParseException pe = exceptions.parseExceptions[i];
                print(pe.Message);
                errorJson = pe.Message;
                break;
            }

            // A failed deserialization leaves connectionError true and falls through to the
            // maintenance message.
            try {
                ErrorResponse response = JsonMapper.ToObject<ErrorResponse>(errorJson);
                int status = response.code;
                if (status == 3005)
                {
                    // 精算済みの場合、次のシーンへ
                    Helper.InvalidateFishingResultSaving();
                    phase = Phase.EndSaveLastFishing;
                }
                else
                {
                    phase = Phase.ServerError;
                }
                connectionError = false;
            }
            catch(Exception) { }
		}
        if(connectionError)
        {
            errorJson = Helper.GetMaintenanceMessageAsJsonText();
            phase = Phase.ServerError;
        }
	}
    
    public void StartGame()
    {
        SceneManager.LoadScene("Home");
    }

    /// <summary>
    /// Both indicator helpers do nothing when no indicator is assigned.
    /// </summary>
    private void ShowNowConnecting()
    {
        if (nowConnecting != null)
        {
            nowConnecting.Show();
        }
    }

    private void HideNowConnecting()
    {
        if (nowConnecting != null)
        {
            nowConnecting.Hide();
        }
    }

    private void RemoveInvoker(string key)
    {
        // An absent key is skipped, so this can be called for a request that never ran.
        if (invokers.ContainsKey(key))
        {
            CloudCodeInvoker invoker = invokers[key];
            invokers.Remove(key);
            Destroy(invoker);
        }
    }

    /// <summary>
    /// テキストポップアップアドが閉じられた
    /// </summary>
    public void OnTextPopupAdClosed(string spotId)
    {
        // Unsubscribes after hiding the mask, so the handler runs once per added ad component.
        if (adComponent != null)
        {
            CloseAdUnderlay();
            adComponent.OnTextPopupAdClosed.RemoveListener(OnTextPopupAdClosed);
        }
    }

    /// <summary>
    /// アドの下敷きを隠す
    /// </summary>
    public void CloseAdUnderlay()
    {
        Helper.HideContent(mask.gameObject);
    }
}
