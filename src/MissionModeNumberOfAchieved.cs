/*
 * On every mode change, rewrites the achieved-mission counter as count over total, where the total
 * is 52 for lure 1 and 51 otherwise; 7 of 51 shows as " 7/51".
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionModeNumberOfAchieved : MonoBehaviour
{
	public MissionModeNumberOfAchieved () {
	}

	//-------------------------------
	// è¡¨ç¤º
	//-------------------------------
	public void UpdateMissionModeView (string target) {
		var total = PlayRecord.Instance.playerProf.lureId == 1 ? 52 : 51;
		var text = this.GetComponent<Text> ();
		text.text = string.Format ("ミッション達成数 {0, 2}/{1, 2}", PlayRecord.Instance.GetNumberOfAchievedMission (), 
		                           total);
		
	}

}
