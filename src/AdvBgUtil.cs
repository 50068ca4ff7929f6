/*
 * Maps an ADV background frame name to a Sprite. The first Instance access finds the scene
 * component and runs LoadMasterData, which BPE-decodes the compressed master file and copies each
 * FlatBuffer AdvBg entry into a list. GetSprite then searches that list for the sheet holding the
 * frame and caches each loaded sheet by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

public class AdvBgUtil : MonoBehaviour
{
	#region Singleton
	protected static AdvBgUtil instance_;
	public static AdvBgUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (AdvBgUtil)FindObjectOfType(typeof(AdvBgUtil));
				if (instance_ == null) {
					Debug.LogError("AdvBgUtil Not Found.");
				}
				instance_.LoadMasterData();
			}
			return instance_;
		}
	}
	#endregion

	private byte[] advBgBytes_ = null;

	private List<AdvBg> advBgArray_ = null;

	/// <summary>
	/// Sheet name to all sprites loaded from Resources under Textures/AdvBg, filled lazily by
	/// GetSprite so each sheet is loaded at most once.
	/// </summary>
	private Dictionary<string, Sprite[]> spriteSheets = new Dictionary<string, Sprite[]>();

	private void LoadMasterData()
	{
		// デコンプ
		var byteArray = Helper.LoadMasterDataAsByteArray("MasterDatas/AdvBgCompressed.bytes");
    	var bpe = new BPE();
		advBgBytes_ = bpe.decode(byteArray);

		// FlatBufferからListへ変換しておく
		advBgArray_ = new List<AdvBg>();
		FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(advBgBytes_);
		var adv = AdvBgList.GetRootAsAdvBgList(bb);
		for (int i = 0; i < adv.DocumentsLength; ++i) {
			var adv_bg = adv.GetDocuments(i);
			advBgArray_.Add(adv_bg);
		}
	}

	public Sprite GetSprite(string name)
    {
    	string ssName = null;
    	foreach (AdvBg advBg in advBgArray_) {
    		if (advBg.SpriteFrame.Equals(name)) {
    			ssName = advBg.SpriteSheet;
    			break;
    		}
    	}
    	// An unknown frame name falls back to the first entry's sheet, but the final lookup still
    	// uses the requested name.
    	if (string.IsNullOrEmpty(ssName)) {
    		ssName = advBgArray_[0].SpriteSheet;
    	}

        if (!spriteSheets.ContainsKey(ssName)) {
            var sheet = Resources.LoadAll<Sprite>("Textures/AdvBg/" + ssName);
            spriteSheets.Add(ssName, sheet);
        }
    	return Helper.LookupSpriteByName(spriteSheets[ssName], name);
	}
}
