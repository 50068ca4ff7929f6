/*
 * Opens the report dialog for one kind of event. Each entry point broadcasts a CoverAction naming
 * the report type, then for most types a refresh message carrying the data, then shows the dialog.
 * MailReport, NoInformation and TourCondition only switch the cover and show. The dialog hides
 * itself on Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReportDialogController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Hide();
	}
	
	private void SetReportType( string contentType )
	{
		BroadcastMessage ("CoverAction", contentType,  SendMessageOptions.RequireReceiver);
    }

    public void LureSkillUpdated(int lureId, int exp)
    {
        string reportType;
        // JustImproved picks between the level-up report with se10 and the experience-gain report
        // with se09. The chosen type is also put into the dictionary, so ReportLureSkillLevel can
        // choose its text.
        if (LureExpUtil.Instance.JustImproved(exp))
        {
            reportType = "levelUp";
            SoundController.Instance.PlaySEById("se10");
        }
        else
        {
            reportType = "gainExp";
            SoundController.Instance.PlaySEById("se09");
        }
        SetReportType( reportType );
        // The keys "reportType", "lureId" and "exp" must match what the RefreshLureSkillLevel
        // receivers read. ReportLureSkillLevel reads only the first two.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("reportType", reportType);
        dic.Add("lureId", lureId);
        dic.Add("exp", exp);
        BroadcastMessage("RefreshLureSkillLevel", dic, SendMessageOptions.RequireReceiver);
        Show();

    }

    public void NewLure(int lureId)
    {
        SetReportType("newLure");
        BroadcastMessage("RefreshNewLure", lureId, SendMessageOptions.RequireReceiver);
        Show();
    }

    /**
     * 有料アイテムを購入した（使った）情報を設定して表示
     * スターは1回の購入で複数個入手できる
     */
    public void TransactionResult(string itemId)
    {
        SetReportType("supStar");
        BroadcastMessage("RefreshTransactionResult", itemId, SendMessageOptions.RequireReceiver);
        Show();
    }

    /**
     * 有料アイテムの購入に失敗した情報を設定して表示
     */
    public void TransactionFailed(string itemId)
    {
        SetReportType("supFail");
        BroadcastMessage("RefreshTransactionFailed", itemId, SendMessageOptions.RequireReceiver);
        Show();
    }

    public void MailReport()
    {
        SetReportType("mailAct");
        Show();
    }

    public void NoInformation()
    {
        SetReportType("noInfo");
        Show();
    }

    public void TourCondition()
    {
        SetReportType("tourCondition");
        Show();
    }
	
    public void Show()
    {
        Helper.ShowContent(gameObject);
    }

    public void Hide()
    {
        Helper.HideContent(gameObject);
    }
}
