/*
 * Builds the mission report text for the current player's lure: a heading line with the character
 * name and the achieved-mission count, then an optional story line and an optional flavor-voice
 * line. RefreshMissionReport reads PlayRecord.Instance and sorts each achieved mission into a
 * story number or a flavor value using its o field. It clones the hidden template once for each
 * line it emits, so the lines appear as children in emission order. Flavor values are checked
 * against the FlavorTrigger document that FilterFlavorVoiceTriggers picks for the same lure id.
 */
using System.Collections.Generic;
using System.Text;
using net.dallelin.luregirlsconverter.model;
using UnityEngine;
using UnityEngine.UI;

public class MissionDetail : MonoBehaviour {

	public RectTransform template;
	
	public MissionDetail() {}

	public void RefreshMissionReport() {

		PlayRecord record = PlayRecord.Instance;

		string name = CharacterUtil.Instance.GetNameByLureId(record.playerProf.lureId);

		RectTransform clone = this.CloneTemplate();
		Text text = clone.GetComponent<Text>();
		text.text = string.Format("{0} ミッション {1}個目クリア！", name, record.GetNumberOfAchievedMission());

		List<int> stories = new List<int>();
		List<int> flavors = new List<int>();
		// For lure id 1, the entry whose i is 1 is skipped. Otherwise an o divisible by 4 becomes
		// story o/4+1 (o=8 gives 3), and any other o goes into flavors unchanged (o=6 stays 6).
		foreach (AchievedMission achievedMission in record.achievedMissions) {
			if (record.playerProf.lureId == 1 && achievedMission.i == 1) {
				print("プロローグ found");
				continue;
			}
			print("OpenCount:" + achievedMission.o);
			if (achievedMission.o % 4 == 0) {
				if (record.playerProf.lureId == 1 && achievedMission.o == 0) {
					stories.Add(1);
				}
				else {
					stories.Add((achievedMission.o / 4) + 1);
				}
			}
			else {
				if (record.playerProf.lureId == 1 && achievedMission.o == 0) {
					continue;
				}
				flavors.Add(achievedMission.o);
			}
		}
		
		if (stories.Count > 0) {
			StringBuilder builder = new StringBuilder();
			builder.Append("ストーリー 第");
			for (int i = 0; i < stories.Count; ++i) {
				if (i > 0) builder.Append("、");
				builder.Append(stories[i]);
			}
			builder.Append("話 ＯＰＥＮ！");
			clone = this.CloneTemplate();
			text = clone.GetComponent<Text>();
			text.text = builder.ToString();
		}

		if (flavors.Count > 0) {
			// count starts at the number of flavor values. It drops by one for each value whose
			// matching trigger reuses a voice id already seen at an earlier trigger index, and the
			// banner appears only if something remains.
			int count = flavors.Count;
			byte[] data = Helper.LoadCompressedMasterDataAsByteArray("MasterDatas/FlavorTriggerCompressed.bytes");
			FlavorTrigger documents = this.FilterFlavorVoiceTriggers(FlavorTriggerList.GetRootAsFlavorTriggerList(new FlatBuffers.ByteBuffer(data)));
			for (int i = 0; i < flavors.Count; ++i) {
				for (int j = 0; j < documents.TirggersLength; ++j) {
					int trigger = documents.GetTirggers(j);
					print("a:" + trigger + ", b:" + (flavors[i] + 1));
					// The trigger is compared with the flavor value plus one, so a value of 6
					// matches trigger 7. The break below means only the first matching index is
					// used.
					if (trigger == (flavors[i] + 1)) {
						int voiceId = documents.GetVoiceIds(j);
						// Only indices before j are scanned, so the first trigger carrying a voice
						// id is never counted as a repeat. For example, voice ids [5, 7, 5] with a
						// match at j=2 decrement count.
						for (int k = 0; k < j; ++k) {
							if (voiceId == documents.GetVoiceIds(k)) {
								--count;
								break;
							}
						}
						break;
					}
				}
			}
			if (count > 0) {
				clone = this.CloneTemplate();
				text = clone.GetComponent<Text>();
				text.text = "フレーバーボイス ＯＰＥＮ！";
			}
		}
	}

	/// <summary>
	/// Each call makes an active copy of template under this object, placed at the local origin
	/// with unit scale. Earlier copies are not removed, so every refresh adds more lines.
	/// </summary>
	private RectTransform CloneTemplate() {
		RectTransform clone = Instantiate(this.template);
		clone.gameObject.SetActive(true);
		clone.SetParent(this.transform);
		clone.localPosition = Vector3.zero;
		clone.localScale = Vector3.one;
		return clone;
	}

	/// <summary>
	/// Returns the first document whose LureId equals the player's lure id, or null if none does.
	/// </summary>
	private FlavorTrigger FilterFlavorVoiceTriggers(FlavorTriggerList documents) {
		int lureId = PlayRecord.Instance.playerProf.lureId;
		for (int i = 0; i < documents.DocumentsLength; ++i) {
			FlavorTrigger document = documents.GetDocuments(i);
			if (document.LureId == lureId) {
				return document;
			}
		}
		return null;
	}
}
