/*
 * Fills the new-lure report. It writes a lure-obtained message with the lure's type into the
 * "Report Body Text" child, then passes the lure id to the icon and name refreshers among its
 * children.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

public class ReportNewLure : MonoBehaviour {

    public void RefreshNewLure(int lureId)
    {
        LureProfile profile = LureUtil.Instance.LookupLureProfileByLureId(lureId);
        Text text = transform.Find("Report Body Text").GetComponent<Text>();
        text.text = string.Format("【{0}】\nルアーを入手しました", profile.LureType);
        BroadcastMessage("RefreshLureIcon", lureId, SendMessageOptions.RequireReceiver);
        BroadcastMessage("RefreshLureName", lureId, SendMessageOptions.RequireReceiver);
    }
}
