/*
 * Rebuilds the flavor voice list for the player's current lure. It destroys the old items, reads
 * the voice and trigger tables from compressed FlatBuffers master data, and clones the template
 * once for each voice of that lure. Each clone is told it is unlocked when the achieved mission
 * count reaches the voice's trigger. A tap on an item comes back through PlayFlavorVoice, which
 * finds the kept voice by id. UpdateMissionModeView reloads and shows the view only for "flavors".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

/// <summary>
/// 選択中のルアーのフレーバーボイス一覧 ("Flavor List View")
/// </summary>
public class FlavorListView : MonoBehaviour
{
	public RectTransform template;

	/// <summary>
	/// Holds the voices added by the last LoadContents so PlayFlavorVoice can find one by the
	/// item's id.
	/// </summary>
	private List<FlavorVoice> voices_ = new List<FlavorVoice>();

	void Start () {
		Hide ();
	}

	public void LoadContents () {
		foreach (var item in GetComponentsInChildren<FlavorListItem> ()) {
			Destroy (item.gameObject);
		}
		voices_.Clear ();

		var lureId = PlayRecord.Instance.playerProf.lureId;
		var achieved = PlayRecord.Instance.GetNumberOfAchievedMission ();
		var trigger = LookupTrigger (lureId);
		var content = GetComponentInChildren<ScrollRect> ().content;
		var bytes = Helper.LoadCompressedMasterDataAsByteArray ("MasterDatas/FlavorVoiceCompressed.bytes");
		var documents = FlavorVoiceList.GetRootAsFlavorVoiceList (new FlatBuffers.ByteBuffer (bytes));
		for (int i = 0; i < documents.DocumentsLength; ++i) {
			var voice = documents.GetDocuments (i);
			if (voice.LureId != lureId) {
				continue;
			}
			voices_.Add (voice);

			var instance = Instantiate (template);
			instance.gameObject.SetActive (true);
			// Passing false keeps the template's local layout instead of its world position under
			// the new parent.
			instance.SetParent (content.transform, false);

			var listItem = instance.GetComponent<FlavorListItem> ();
			listItem.itemId = voice.FlavorId;
			listItem.dialogController = GetComponent<RectTransform> ();

			// 達成ミッション数がトリガー以上なら開放済み
			var unlocked = false;
			// When several entries name the same voice, the last one decides; a voice with no
			// entry stays locked. For example, a trigger of 3 with 2 missions achieved gives
			// false.
			for (int j = 0; j < trigger.TirggersLength; ++j) {
				if (trigger.GetVoiceIds (j) == voice.FlavorId) {
					unlocked = achieved >= trigger.GetTirggers (j);
				}
			}
			instance.BroadcastMessage ("UpdateFlavorVoiceButton", unlocked, SendMessageOptions.DontRequireReceiver);
		}
	}

	private FlavorTrigger LookupTrigger (int lureId) {
		var bytes = Helper.LoadCompressedMasterDataAsByteArray ("MasterDatas/FlavorTriggerCompressed.bytes");
		var documents = FlavorTriggerList.GetRootAsFlavorTriggerList (new FlatBuffers.ByteBuffer (bytes));
		for (int i = 0; i < documents.DocumentsLength; ++i) {
			if (documents.GetDocuments (i).LureId == lureId) {
				return documents.GetDocuments (i);
			}
		}
		return null;
	}

	public void PlayFlavorVoice (FlavorListItem item) {
		var voice = voices_.Find (v => v.FlavorId == item.itemId);
		SoundController.Instance.PlayVoiceById (voice.VoiceId);
		item.BroadcastMessage ("EnableFlavorVoiceCaption", voice.Text, SendMessageOptions.DontRequireReceiver);
	}

	public void UpdateMissionModeView (string target) {
		if (target.Equals ("flavors")) {
			LoadContents ();
			Show ();
		}
		else {
			Hide ();
		}
	}

	public void Show () {
		transform.localPosition = Vector3.zero;
	}

	public void Hide () {
		// Hide moves the view 960 units up while it stays active; Show puts it back at the local
		// origin.
		transform.localPosition = new Vector3 (0, 960, 0);
	}
}
