/*
 * Drives the home screen: it sends server requests through CloudCodeInvoker components for fishing
 * conditions, mail, purchases, lure draws and rankings, stores the replies in the shared
 * PlayRecord, and updates dialogs and panels. Each pending request is kept in the invokers
 * dictionary under its request key, so a second press while it is pending does nothing. Reply and
 * error callbacks only store data and set phase. Update reads phase every frame, removes the
 * matching invoker, hides the connecting indicator and shows the result. Store purchase receipts
 * are queued by a listener and turned into purchaseItems requests from Update, at most one per
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using LitJson;
using net.dallelin.luregirlsconverter.model;
using net.dallelin.luregirls.data;
using net.dallelin.luregirls.constants;

public class HomeController : MonoBehaviour
{
    /// <summary>
    /// Cached controller, filled lazily by Instance.
    /// </summary>
    protected static HomeController instance_;
    public RectTransform homeBackground;
    public RectTransform homeHeader;
    public RectTransform lureSelectorDialog;
    public MailDialogController mailDialogController;
    public ServiceInformationController serviceInformationController;
    public NowConnecting nowConnecting;
    public AlertBox messageBox;
    public ConnectionErrorDialog connectionErrorDialog;
    public ReportDialogController reportDialog;
    public RectTransform gachaDialog;
    public RectTransform rankingPage;
    public RectTransform rankingPanel;
    /// <summary>
    /// Keyed by request name rather than by cloud function name. Both draw functions share
    /// drawLureLots, and both purchase callbacks come from purchaseItems, so only one request of
    /// each kind runs at a time.
    /// </summary>
    private Dictionary<string, CloudCodeInvoker> invokers = new Dictionary<string, CloudCodeInvoker>();

    /// <summary>
    /// Hand-off state between server callbacks and Update. Update consumes each Finished or
    /// shortage value once and resets it to Idle. The Processing values and Modal have no branch in
    /// Update, so they stay until a callback or button handler overwrites them.
    /// </summary>
    enum Phase
    {
        Idle,
        FishingConditionReceived,
        NoStars,
        NoCoins,
        NoTickets,
        AllLuresMaxLevel,
        MailHandlingProcessFinished,
        SuppEnergiesProcessFinished,
        PurchaseTicketsProcessFinished,
        DrawLureLotsProcessFinished,
        ReadActiveRankingProcessing,
        ReadActiveRankingFinished,
        ReadAnnualRecordsProcessing,
        ReadAnnualRecordsFinished,
        ReadTotalRankingProcessing,
        ReadTotalRankingFinished,
        ServerError,
        Modal
    }

    public UnityEngine.Events.UnityEvent OnPlayerProfUpdated;

    // 釣り開始時のカウントを記録しておく
    private PlayRecord playRecord;
    /// <summary>
    /// Lure returned by the latest draw, read by Update in the DrawLureLotsProcessFinished branch.
    /// </summary>
    private PlayerLure processedLure;
    /// <summary>
    /// Raw store receipts waiting for ParseReceipt. The queue is created in Start, so
    /// OnPurchaseProcessed and Update rely on Start having run.
    /// </summary>
    private Queue<string> receiptQueue;
    private Phase phase = Phase.Idle;
    /// <summary>
    /// Payload handed to the connection error dialog. It starts as an empty JSON object and is
    /// replaced by the server error or the maintenance message.
    /// </summary>
    private string errorJson = "{}";

    /// <summary>
    /// Returns the cached controller and searches the scene only when nothing is cached. If none
    /// exists it logs an error and returns null, and the search repeats on the next access.
    /// </summary>
    public static HomeController Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ =
                 (HomeController)FindObjectOfType(typeof(HomeController));
                if (instance_ == null)
                {
                    Debug.LogError("HomeController Not Found.");
                }
            }
            return instance_;
        }
    }


    /// <summary>
    /// Purchase result string from the last supplement reply, shown by Update in the transaction
    /// report.
    /// </summary>
    private string purchased { get; set; }

    // Use this for initialization
    void Start()
    {
        playRecord = PlayRecord.Instance;
        receiptQueue = new Queue<string>();
        // Paired with the RemoveListener in OnDestroy, so the purchaser stops calling this
        // controller once it is destroyed.
        InAppPurchaseModule.Purchaser.Instance.cb.AddListener(OnPurchaseProcessed);
        if (Tutorial.Instance.PreFirstStory())
        {
            // Tutorial will be started if first story of player is not played
            TutorialController.Instance.BeginTutorial();
        }
        else
        {
            // BGM Start 
            SoundController.Instance.PlayBGM(0);
        }

    }

    void OnDestroy()
    {
        InAppPurchaseModule.Purchaser.Instance.cb.RemoveListener(OnPurchaseProcessed);
    }

    // Update is called once per frame
    void Update()
    {
        // Each branch below sets phase to Idle so it runs once, and clears its request's invoker
        // so the same button can issue a new request afterwards.
        if (phase == Phase.FishingConditionReceived)
        {
            RemoveInvoker("fishingCondition");
            phase = Phase.Idle;
            HideNowConnecting();
            LoadNextScene();
        }

        if (phase == Phase.NoStars)
        {
            RemoveInvoker("fishingCondition");
            phase = Phase.Idle;
            HideNowConnecting();
            if (messageBox != null)
            {
                // The extra button on this box opens the sale list through ShowSaleDialog.
                messageBox.cb = ShowSaleDialog;
                messageBox.SetMessage("スターが不足しています", "スター購入", false);
                messageBox.ActivateExtraButton();
                messageBox.Show();
            }
        }

        if (phase == Phase.NoCoins)
        {
            RemoveInvoker("drawLureLots");
            phase = Phase.Idle;
            HideNowConnecting();
            if (messageBox != null)
            {
                // This box gets an empty callback, so its button only dismisses it.
                messageBox.cb = DoNothing;
                messageBox.SetMessage("コインが不足しています", "閉じる", false);
                messageBox.Show();
            }
        }

        if (phase == Phase.NoTickets)
        {
            RemoveInvoker("drawLureLots");
            phase = Phase.Idle;
            HideNowConnecting();
            TicketIsShort();
        }

        if (phase == Phase.AllLuresMaxLevel)
        {
            RemoveInvoker("drawLureLots");
            phase = Phase.Idle;
            HideNowConnecting();
            // The constant MAX-LEVEL takes the place of a purchase result string in the
            // transaction report.
            reportDialog.TransactionResult( "MAX-LEVEL" );
            HideNowConnecting();
        }

        if (phase == Phase.MailHandlingProcessFinished)
        {
            RemoveInvoker("handlePlayerMail");
            phase = Phase.Idle;
            // Listeners refresh from the profile that OnMailHandlingFinished already stored.
            OnPlayerProfUpdated.Invoke();
            reportDialog.MailReport();
            HideNowConnecting();
        }

        if (phase == Phase.SuppEnergiesProcessFinished)
        {
            RemoveInvoker("purchaseItems");
            phase = Phase.Idle;
            reportDialog.TransactionResult( purchased );
            HideNowConnecting();
        }

        if (phase == Phase.PurchaseTicketsProcessFinished)
        {
            RemoveInvoker("purchaseItems");
            phase = Phase.Idle;
            reportDialog.TransactionResult( purchased );
            HideNowConnecting();
        }

        if (phase == Phase.DrawLureLotsProcessFinished)
        {
            RemoveInvoker("drawLureLots");
            phase = Phase.Idle;
            // A positive skillExp is reported as a skill gain for that lure. Zero or negative is
            // reported as a new lure.
            if( processedLure.skillExp > 0 )
            {
                reportDialog.LureSkillUpdated(processedLure.lureId, processedLure.skillExp);
            }
            else
            {
                reportDialog.NewLure(processedLure.lureId);
            }
            UpdateLurePanel();
            HideNowConnecting();
        }
        if (phase == Phase.ReadActiveRankingFinished)
        {
            RemoveInvoker("activeRanking");
            phase = Phase.Idle;
            HideNowConnecting();
            // ランキング中のスローガン通知
            if( playRecord.activeTourRecord.prize < 0 )
            {
                rankingPage.SendMessage("RankingProgress", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
            // ランキング終了時のスローガン通知
                rankingPage.SendMessage("RankingFinalResult", SendMessageOptions.DontRequireReceiver);
            }
        }
        if (phase == Phase.ReadAnnualRecordsFinished)
        {
            RemoveInvoker("annualRecords");
            phase = Phase.Idle;
            HideNowConnecting();
            rankingPage.SendMessage("AnnualRanking",SendMessageOptions.DontRequireReceiver);
        }
        if (phase == Phase.ReadTotalRankingFinished)
        {
            RemoveInvoker("totalRanking");
            phase = Phase.Idle;
            HideNowConnecting();
            rankingPage.SendMessage("TotalRanking",SendMessageOptions.DontRequireReceiver);
            rankingPanel.BroadcastMessage("RefreshRankingPanel", SendMessageOptions.DontRequireReceiver );
        }

        if (phase == Phase.ServerError)
        {
            // すべてのインボーカを取り消し
            foreach (string key in invokers.Keys.ToList())
            {
                RemoveInvoker(key);
            }

            // Switching to Modal stops this branch from reopening the dialog on every following
            // frame.
            phase = Phase.Modal;
            HideNowConnecting();
            if (connectionErrorDialog != null)
            {
                // errorJson is passed as the message argument. The dialog is reached by method
                // name, so a missing receiver is ignored.
                connectionErrorDialog.SendMessage("ShowDialog",errorJson, SendMessageOptions.DontRequireReceiver);
            }
        }
        // Runs every frame whatever the phase, taking at most one queued receipt.
        ParseReceipt();
    }

    #region Call Sequece


    /// <summary>
    /// Stops the home BGM before switching to the InGame scene.
    /// </summary>
    public void LoadNextScene()
    {
        SoundController.Instance.StopBGM();
        SceneManager.LoadScene("InGame");
    }
    #endregion

    #region UI control

    public void StartFishing()
    {
        // Fishing is allowed when stored energies plus recovered stars is positive. For example,
        // energies 0 and recoveredStars 2 give 2, so the request goes out, while 0 and 0 show the
        // star shortage box. The server can still answer with a NoStars error.
        int goodyForFishing = playRecord.playerProf.energies + playRecord.recoveredStars;
        if (goodyForFishing > 0)
        {
            // The voice id is the lure id padded to two digits: lureId 3 gives 03-g-01.
            string toPlay = string.Format("{0:D2}-g-01", playRecord.playerProf.lureId);
            SoundController.Instance.PlayVoiceById(toPlay);
            GetFishingCondition();
        }
        else
        {
            if( messageBox != null )
            {
                messageBox.cb = ShowSaleDialog;
                messageBox.SetMessage("スターが不足しています", "スター購入", false);
                messageBox.ActivateExtraButton();
                messageBox.Show();
            }
        }
    }

    /// <summary>
    /// Disables the lure selector before hiding it. Hiding restores BGM 0 and refreshes the
    /// portrait and header from the current profile.
    /// </summary>
    public void RequestProfileUpdate()
    {
        SoundController.Instance.PlaySE(SE.BUTTON); 
        InactivateLureSelectorDialog();
        HideLureSelectorDialog();
    }

    public void GetFishingCondition()
    {
        // Ignored while a fishingCondition request is pending.
        if (!invokers.ContainsKey("fishingCondition"))
        {
            ShowNowConnecting();

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnFishingConditionReceived);
            // Every request shares this failure handler, which turns server error codes into
            // phases.
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add("lureId", playRecord.playerProf.lureId);
            // The server is told whether the first story is still unplayed: 1 for yes, 0 for no.
            if(Tutorial.Instance.PreFirstStory())
            {
                invoker.args.Add("tutorial", 1);
            }
            else
            {
                invoker.args.Add("tutorial", 0);
            }
            Helper.SetClientInformation(invoker.args );
            invoker.Prepare("fishingCondition", invoker.args).StartConnection();
            // The invoker id is a hash of the current UTC time string.
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("fishingCondition", invoker);
        }
    }

    /// <summary>
    /// Converts the reply dictionary to JSON text, maps it onto FishingConditionResponse, then
    /// stores player, lure and condition. Any exception while mapping puts the maintenance message
    /// in errorJson and sends Update to the ServerError branch instead of loading the game scene.
    /// </summary>
    public void OnFishingConditionReceived(IDictionary<string, object> result)
    {
        try
        {
            string jsonText = JsonMapper.ToJson(result);
            FishingConditionResponse response = JsonMapper.ToObject<FishingConditionResponse>(jsonText);
            print(jsonText);
            playRecord.playerProf = response.player;
            playRecord.playerLure = response.playerLure;
            playRecord.fishingCondition = response.condition;
            // Recovered-star tracking is reset with a flag that is true when energies is at least
            // 10.
            playRecord.ResetRecoveredStarsContext(playRecord.playerProf.energies >= 10);
            phase = Phase.FishingConditionReceived;
        }
        catch (Exception)
        {
            errorJson = Helper.GetMaintenanceMessageAsJsonText();
            phase = Phase.ServerError;
        }
    }

    /// <summary>
    /// Finds the dialog by object name on each call. If it is absent nothing happens, not even the
    /// button sound.
    /// </summary>
    public void ShowSaleDialog()
    {
        GameObject saleListDialog = GameObject.Find("Sale List Dialog");
        if (saleListDialog != null)
        {
            SoundController.Instance.PlaySE(SE.BUTTON); 
            saleListDialog.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ShowGachaTicketDialog()
    {
        GameObject gachaListDialog = GameObject.Find("Gacha Ticket Dialog");
        if (gachaListDialog != null)
        {
            SoundController.Instance.PlaySE(SE.BUTTON); 
            gachaListDialog.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DoNothing()
    {
    }

    /// <summary>
    /// Ticket shortage box whose extra button opens the ticket purchase dialog.
    /// </summary>
    void TicketIsShort()
    {
        if (messageBox != null)
        {
            messageBox.cb = ShowGachaTicketDialog;
            messageBox.SetMessage("ルアーガチャチケットが\n不足しています", "チケット購入", false);
            messageBox.ActivateExtraButton();
            messageBox.Show();
        }
    }

    #region Dialog

    public void ShowLureSelectorDialog()
    {
        SoundController.Instance.PlaySE(SE.BUTTON); 
        SoundController.Instance.PlayBGM(1);
        lureSelectorDialog.SendMessage("ShowDialog",SendMessageOptions.DontRequireReceiver );
    }

    public void InactivateLureSelectorDialog()
    {
        lureSelectorDialog.SendMessage("InactivateDialog", SendMessageOptions.DontRequireReceiver);
    }
    
    public void HideLureSelectorDialog()
    {
        SoundController.Instance.PlayBGM(0);
        homeBackground.BroadcastMessage("UpdatePortrait", SendMessageOptions.DontRequireReceiver );
        homeHeader.BroadcastMessage("OnPlayerProfUpdated", SendMessageOptions.DontRequireReceiver );
        lureSelectorDialog.SendMessage("HideDialog", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    public void OnMailButtonPressed()
    {
        if (mailDialogController != null)
        {
            SoundController.Instance.PlaySE(SE.BUTTON);
            mailDialogController.Show();
        }
    }

    /// <summary>
    /// Sends the selected mail ids to handlePlayerMail. The reply replaces the profile, lures and
    /// mails in PlayRecord.
    /// </summary>
    public void DoReceiveMail(string[] ids)
    {
        if (!invokers.ContainsKey("handlePlayerMail"))
        {
            ShowNowConnecting();

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnMailHandlingFinished);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add("mailIds", ids);
            Helper.SetClientInformation(invoker.args );
            invoker.Prepare("handlePlayerMail", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("handlePlayerMail", invoker);
        }
    }

    public void OnMailHandlingFinished(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        MailHandleResponse response = JsonMapper.ToObject<MailHandleResponse>(jsonText);
        print(jsonText);
        playRecord.playerProf = response.player;
        playRecord.lures = response.lures;
        playRecord.mails = response.mails;
        phase = Phase.MailHandlingProcessFinished;
    }

    /// <summary>
    /// Only the first receipt in the note picks the callback: an item id starting with ITEM-TICKET
    /// uses the ticket callback, and anything else uses the energy callback. The whole note is sent
    /// as JSON, along with that receipt's item and receipt ids. A call while purchaseItems is
    /// pending does nothing.
    /// </summary>
    public void PurchaseItems(ReceiptNote receiptNote)
    {
        if (!invokers.ContainsKey("purchaseItems"))
        {
            ShowNowConnecting();

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            Receipt receipt = receiptNote.receipts[0];
            if (receipt.itemId.StartsWith("ITEM-TICKET"))
            {
                invoker.SetCallback(OnPurchaseTicketsFinished);
            }
            else
            {
                invoker.SetCallback(OnPurchaseEnergiesFinished);
            }
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            invoker.args.Add("receiptNote", JsonMapper.ToJson( receiptNote ));
            invoker.args.Add("itemId", receipt.itemId);
            invoker.args.Add("receiptId", receipt.receiptId);
            Helper.SetClientInformation(invoker.args );
            invoker.Prepare("purchaseItems", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("purchaseItems", invoker);
        }
    }

    /// <summary>
    /// Store listener: non-empty receipts are queued for ParseReceipt in Update, while null or
    /// empty ones are only logged.
    /// </summary>
    public void OnPurchaseProcessed(string receipt)
    {
        if(!string.IsNullOrEmpty(receipt))
        {
            print( "Purchase receipt:" + receipt);
            receiptQueue.Enqueue(receipt);
        }
        else
        {
            print( "Purchase no receipt" );
        }
    }

    /// <summary>
    /// The stored receipt is JSON whose Payload field is itself a JSON string. That string's json
    /// field is again a JSON string holding orderId and productId, so the receipt is decoded three
    /// times. The product is mapped to an item id through ItemUtil, falling back to ITEM-TICKET-001
    /// when no master matches. The pair is cached through Helper before the request, and both
    /// purchase callbacks invalidate that cache.
    /// </summary>
    private void ParseReceipt()
    {
        if (receiptQueue.Count > 0)
        {
            string stored = receiptQueue.Dequeue();
            JsonData receiptJson = JsonMapper.ToObject( stored );
            JsonData payload = JsonMapper.ToObject( (string)receiptJson["Payload"]);
            JsonData json = JsonMapper.ToObject( (string)payload["json"]);
            string receiptId = (string)json["orderId"];
            string productId = (string)json["productId"];
            Debug.Log( "receipt receiptId:" + receiptId );
            Debug.Log( "receipt productId:" + productId );

            net.dallelin.luregirlsconverter.model.ItemMasterClientSide itemMaster =
                ItemUtil.Instance.LookupItemMasterByProductName(productId);
            string itemId =
                (itemMaster != null) ? 
                    itemMaster.ItemId :
                    "ITEM-TICKET-001";
            Debug.Log( "receipt itemId:" + itemId );
            Helper.CacheReceipt(itemId, receiptId );

            ReceiptNote receiptNote = new ReceiptNote();
            receiptNote.AddReceipt(itemId, receiptId );
            PurchaseItems( receiptNote );
        }
    }

    /// <summary>
    /// The energy and ticket purchase replies are handled the same way and differ only in the phase
    /// they set. Both Update branches show the purchased string.
    /// </summary>
    public void OnPurchaseEnergiesFinished(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        SupplementResponse response = JsonMapper.ToObject<SupplementResponse>(jsonText);
        print("OnPurchaseEnergiesFinished:"+jsonText);
        playRecord.playerProf = response.player;
        purchased = response.purchased;
        playRecord.ResetRecoveredStarsContext(
            playRecord.playerProf.energies >= 10);
        Helper.InvalidateCachedReceipt();
        phase = Phase.SuppEnergiesProcessFinished;
    }

    public void OnPurchaseTicketsFinished(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        SupplementResponse response = JsonMapper.ToObject<SupplementResponse>(jsonText);
        print("OnPurchaseTicketsFinished:"+jsonText);
        playRecord.playerProf = response.player;
        purchased = response.purchased;
        playRecord.ResetRecoveredStarsContext(
            playRecord.playerProf.energies >= 10);
        Helper.InvalidateCachedReceipt();
        phase = Phase.PurchaseTicketsProcessFinished;
    }

    /// <summary>
    /// Checks the local ticket count before asking the server. Zero or fewer tickets shows the
    /// shortage box without sending a request.
    /// </summary>
    public void InvokeDrawLureLotsByTicket(string id)
    {
        if (playRecord.playerProf.tickets > 0)
        {
            if (!invokers.ContainsKey("drawLureLots"))
            {
                ShowNowConnecting();

                CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
                invoker.SetCallback(OnDrawLureLotsByTicketFinished);
                invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
                invoker.args.Clear();
                invoker.args.Add("lureId", playRecord.playerProf.lureId);
                Helper.SetClientInformation(invoker.args );
                invoker.Prepare("drawLureLotsByTicket", invoker.args).StartConnection();
                invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
                invokers.Add("drawLureLots", invoker);
            }
        }
        else
        {
            TicketIsShort();
        }
    }

    /// <summary>
    /// Stores the new profile and lure list, lets PlayRecord reflect the player lure, and keeps the
    /// processed lure for the report shown by Update.
    /// </summary>
    public void OnDrawLureLotsByTicketFinished(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        DrawLureLotsResponse response = JsonMapper.ToObject<DrawLureLotsResponse>(jsonText);
        print("OnDrawLureLotsByTicketFinished: " + jsonText);
        playRecord.playerProf = response.player;
        playRecord.lures = response.lures;
        playRecord.ReflectPlayerLure();
        processedLure = response.processedLure;
        phase = Phase.DrawLureLotsProcessFinished;
    }

    public void InvokeDrawLureLotsByCoin(string id)
    {
        // The local check requires at least 30000 coin. Below that the shortage box is shown and
        // no request is sent.
        if (playRecord.playerProf.coin >= 30000)
        {
            if (!invokers.ContainsKey("drawLureLots"))
            {
                ShowNowConnecting();

                CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
                invoker.SetCallback(OnDrawLureLotsByCoinFinished);
                invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
                invoker.args.Clear();
                invoker.args.Add("lureId", playRecord.playerProf.lureId);
                Helper.SetClientInformation(invoker.args );
                invoker.Prepare("drawLureLotsByCoin", invoker.args).StartConnection();
                invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
                invokers.Add("drawLureLots", invoker);
            }
        }
        else
        {
            if (messageBox != null)
            {
                messageBox.SetMessage("コインが不足しています", "とじる", true);
                messageBox.Show();
            }
        }
    }

    /// <summary>
    /// Same handling as the ticket draw reply. Both feed the shared DrawLureLotsProcessFinished
    /// branch.
    /// </summary>
    public void OnDrawLureLotsByCoinFinished(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        DrawLureLotsResponse response = JsonMapper.ToObject<DrawLureLotsResponse>(jsonText);
        print("OnDrawLureLotsByCoinFinished: " + jsonText);
        playRecord.playerProf = response.player;
        playRecord.lures = response.lures;
        playRecord.ReflectPlayerLure();
        processedLure = response.processedLure;
        phase = Phase.DrawLureLotsProcessFinished;
    }

    /// <summary>
    /// Sets a Processing phase, which Update ignores, until OnActiveRankingReceived sets the
    /// Finished phase.
    /// </summary>
    public void OnRankingButtonPressed()
    {
        if (!invokers.ContainsKey("activeRanking"))
        {
            phase = Phase.ReadActiveRankingProcessing;
            ShowNowConnecting();

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnActiveRankingReceived);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            Helper.SetClientInformation(invoker.args );
            invoker.Prepare("activeRanking", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("activeRanking", invoker);
        }
    }

    public void OnActiveRankingReceived(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        ActiveRankingResponse response = JsonMapper.ToObject<ActiveRankingResponse>(jsonText);
        print("OnActiveRankingReceived: " + jsonText);
        playRecord.activeTourRecord = response.activeTourRecord;
        playRecord.activeTourRankerRecords = response.rankerRecords;
        // The server time from the reply is stored with each ranking read.
        playRecord.serverMeasureTime = response.st;
        phase = Phase.ReadActiveRankingFinished;
    }

    public void OnAnnualRankingButtonPressed()
    {
        if (!invokers.ContainsKey("annualRecords"))
        {
            phase = Phase.ReadAnnualRecordsProcessing;
            ShowNowConnecting();

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnAnnualRecordsReceived);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            Helper.SetClientInformation(invoker.args );
            invoker.Prepare("annualRecords", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("annualRecords", invoker);
        }
    }

    public void OnAnnualRecordsReceived(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        AnnualRcordsResponse response = JsonMapper.ToObject<AnnualRcordsResponse>(jsonText);
        print("OnAnnualRecordsReceived: " + jsonText);
        playRecord.annualRecords = response.annualRecords;
        playRecord.serverMeasureTime = response.st;
        phase = Phase.ReadAnnualRecordsFinished;
    }


    public void OnTotalRankingButtonPressed()
    {
        if (!invokers.ContainsKey("totalRanking"))
        {
            phase = Phase.ReadTotalRankingProcessing;
            ShowNowConnecting();

            CloudCodeInvoker invoker = gameObject.AddComponent<CloudCodeInvoker>();
            invoker.SetCallback(OnTotalRankingReceived);
            invoker.SetCallbackOnFailed(OnConnectionErrorOccurred);
            invoker.args.Clear();
            Helper.SetClientInformation(invoker.args );
            invoker.Prepare("totalRanking", invoker.args).StartConnection();
            invoker.invokerId = Helper.HashString(DateTime.UtcNow.ToString());
            invokers.Add("totalRanking", invoker);
        }
    }

    /// <summary>
    /// Stores the best record, ranker list and total rank. Update then refreshes both the ranking
    /// page and the ranking panel.
    /// </summary>
    public void OnTotalRankingReceived(IDictionary<string, object> result)
    {
        string jsonText = JsonMapper.ToJson(result);
        TotalRankingResponse response = JsonMapper.ToObject<TotalRankingResponse>(jsonText);
        print("OnTotalRankingReceived: " + jsonText);
        playRecord.bestRecord = response.bestRecord;
        playRecord.rankerRecords = response.rankerRecords;
        playRecord.totalRank = response.totalRank;
        playRecord.serverMeasureTime = response.st;
        phase = Phase.ReadTotalRankingFinished;
    }

    /// <summary>
    /// Maps failures to phases. A non-null errorResponse is serialized into errorJson and shown as
    /// a server error. Otherwise the first parse exception's message is read as JSON error text;
    /// with an empty list, errorJson keeps its earlier value. Codes 2005, 2006, 2007 and 2099
    /// become the shortage or max-level phases, and any other code becomes a server error. If the
    /// text cannot be mapped, or neither field is set, the maintenance message is shown.
    /// </summary>
    public void OnConnectionErrorOccurred(CloudCodeException exceptions)
    {
        bool defaultHandling = true;


        if (exceptions.errorResponse != null)
        {
            errorJson = JsonMapper.ToJson(exceptions.errorResponse);
            phase = Phase.ServerError;
            defaultHandling = false;
        }

        else if (exceptions.parseExceptions != null)
        {
            // ParseExceptionを割り当ててみる
            for (int idx = 0; idx < exceptions.parseExceptions.Count; idx++)
            {
                // Only the first exception is read, because the loop breaks after it.
                Parse.ParseException exception = exceptions.parseExceptions[idx];
                /* JSONにパースしようとして失敗したやつ*/
                errorJson = exception.Message;
                break;
            }

            try
            {
                ErrorResponse errorResponse = JsonMapper.ToObject<ErrorResponse>(errorJson);
                // For example, message text whose code is 2006 gives NoTickets. The next Update
                // then removes the drawLureLots invoker and shows the ticket shortage box.
                switch (errorResponse.code)
                {
                    case 2005:
                        phase = Phase.NoStars;
                        break;
                    case 2006:
                        phase = Phase.NoTickets;
                        break;
                    case 2007:
                        phase = Phase.NoCoins;
                        break;
                    case 2099:
                        phase = Phase.AllLuresMaxLevel;
                        break;
                    default:
                        phase = Phase.ServerError;
                        break;
                }
                defaultHandling = false;
            }
            catch (Exception)
            {
            }
        }
        if (defaultHandling)
        {
            errorJson = Helper.GetMaintenanceMessageAsJsonText();
            phase = Phase.ServerError;
        }
    }

    void ShowNowConnecting()
    {
        if (nowConnecting != null)
        {
            nowConnecting.Show();
        }
    }

    void HideNowConnecting()
    {
        if (nowConnecting != null)
        {
            nowConnecting.Hide();
        }
    }

    /// <summary>
    /// Refreshes the lure-related panels before closing the report.
    /// </summary>
    public void HideGachaReportDialog()
    {
        SoundController.Instance.PlaySE(SE.BUTTON);
        // update panel
        UpdateLurePanel();
        // hide dialog
        reportDialog.Hide();
    }

    public void UpdateStarPanel()
    {
        // update panel
        OnPlayerProfUpdated.Invoke();
    }

    /// <summary>
    /// Tells the lure selector, gacha dialog and header to redraw from PlayRecord. Receivers are
    /// found by method name, and missing ones are ignored.
    /// </summary>
    public void UpdateLurePanel()
    {
        lureSelectorDialog.BroadcastMessage("UpdateLurePanel", SendMessageOptions.DontRequireReceiver);
        gachaDialog.BroadcastMessage("UpdateGachaPanel", SendMessageOptions.DontRequireReceiver);
        gachaDialog.BroadcastMessage("RefreshGachaAvailableExpense", SendMessageOptions.DontRequireReceiver);
        homeHeader.BroadcastMessage("OnPlayerProfUpdated", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Refreshes both the star listeners and the lure panels, because a purchase reply replaces the
    /// whole profile.
    /// </summary>
    public void HidePurchaseReportDialog()
    {
        SoundController.Instance.PlaySE(SE.BUTTON);
        // update panel
        UpdateStarPanel();
        UpdateLurePanel();
        // hide dialog
        reportDialog.Hide();
    }

    public void HideMailActionReportDialog()
    {
        // update panel
        mailDialogController.Refresh();
        // hide dialog
        reportDialog.Hide();
    }

    /// <summary>
    /// Opens the information list only when PlayRecord has entries. Otherwise it shows the
    /// no-information report.
    /// </summary>
    public void ShowInformations()
    {
        if( playRecord.HasInformations() )
        {
            serviceInformationController.ShowInformations();
        }
        else
        {
            reportDialog.NoInformation();
        }
    }

    public void HideNoInformationDialog()
    {
        SoundController.Instance.PlaySE(SE.BUTTON);
        // hide dialog
        reportDialog.Hide();
    }

    public void OnHistoryButtonPressed()
    {
        rankingPage.SendMessage("History", SendMessageOptions.DontRequireReceiver);
    }

    public void HideTourConditionDialog()
    {
        reportDialog.Hide();
    }

    public void OpenLegalDocument ()
    {
        Application.OpenURL ("http://www.studio.example/terms/");
    }

    public void OpenLicenseDocument()
    {
        Application.OpenURL("http://www.studio.example/license/");
    }

    public void OpenFaqDocument()
    {
        Application.OpenURL("http://www.studio.example/game-list/game0003/faq/");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://mobile.twitter.com/StudioAccount");
    }

    #endregion

    /// <summary>
    /// Removes the entry before destroying the component, so a new request under the same key can
    /// be added. Unknown keys are ignored.
    /// </summary>
    private void RemoveInvoker(string key)
    {
        if (invokers.ContainsKey(key))
        {
            CloudCodeInvoker invoker = invokers[key];
            invokers.Remove(key);
            Destroy(invoker);
        }
    }
}
