/*
 * Adds one entry per achieved mission by cloning the template under this object and filling its
 * "Description" child from the mission found by lure id and the entry's i. A positive p adds a
 * coin line with thousands separators (1234 shows as "1,234"). The mission's Category is broadcast
 * to the clone, and an unknown mission leaves the text empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionReportContentSlider : MonoBehaviour {

	public RectTransform template;
	
	public MissionReportContentSlider() {}
	
	public void RefreshMissionReport() {
		PlayRecord record = PlayRecord.Instance;
		if (record.achievedMissions.Length > 0) {
			foreach (AchievedMission achievedMission in record.achievedMissions) {
				RectTransform clone = Instantiate(this.template);
				clone.gameObject.SetActive(true);
				clone.SetParent(this.transform, false);
				
				Text text = clone.Find("Description").GetComponent<Text>();
				if (text != null) {
					net.dallelin.luregirlsconverter.model.MissionMasterClientSide mission = MissionUtil.Instance.LookupMissionById(record.playerProf.lureId, achievedMission.i);
					if (mission != null) {
						if (achievedMission.p > 0) {
							text.text = string.Format("{0}\nコイン {1:#,0}枚", mission.Caption, achievedMission.p);
						}
						else {
							text.text = mission.Caption;
						}
						clone.BroadcastMessage("UpdateMissionCategory", mission.Category, SendMessageOptions.DontRequireReceiver);
					}
					else {
						text.text = string.Empty;
					}
				}
			}
		}
	}
}
