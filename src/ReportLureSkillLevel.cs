/*
 * Fills the lure skill report from the dictionary sent by ReportDialogController. It sets the body
 * text from the report type and lure type, then passes the lure id on to the icon, gauge and name
 * refreshers among its children.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

public class ReportLureSkillLevel : MonoBehaviour {

    public void RefreshLureSkillLevel(Dictionary<string, object> dic)
    {
        // These direct casts throw if a key is missing or the value has another type. A report
        // type other than "levelUp" or "gainExp" leaves the body text unchanged.
        string reportType = (string)dic["reportType"];
        int lureId = (int)dic["lureId"];
        LureProfile profile = LureUtil.Instance.LookupLureProfileByLureId(lureId);
        Text text = transform.Find("Report Body Text").GetComponent<Text>();
        if (reportType.Equals("levelUp"))
        {
            text.text = string.Format("【{0}】\nスキルレベルアップ", profile.LureType);
        }
        if (reportType.Equals("gainExp"))
        {
            text.text = string.Format("【{0}】\nスキル経験値獲得", profile.LureType);
        }
        BroadcastMessage("RefreshLureIcon", lureId, SendMessageOptions.RequireReceiver);
        BroadcastMessage("RefreshLureSkillLevelGauge", lureId, SendMessageOptions.RequireReceiver);
        BroadcastMessage("RefreshLureName", lureId, SendMessageOptions.RequireReceiver);
    }
}
