/*
 * Loads the lure profile master into a list once, when the instance is first resolved, and finds a
 * profile by lure id by linear search, giving the first match or null. Lure icons come from
 * ConsoleUtil's Lure01 sheet. The instance is found in the scene, or created and kept across scene
 * loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

/// <summary>
/// ルアープロフィールマスタ(MasterDatas/LureProfileSerialized.bytes)を引くクラス
/// </summary>
public class LureUtil : MonoBehaviour
{
	#region Singleton
	protected static LureUtil instance_;
	public static LureUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (LureUtil)FindObjectOfType(typeof(LureUtil));
				if (instance_ == null) {
					GameObject go = new GameObject("Lure Util");
					instance_ = go.AddComponent<LureUtil>();
					DontDestroyOnLoad(go);
				}
				instance_.LoadMasterData();
			}
			return instance_;
		}
	}
	#endregion

	private List<LureProfile> lureProfileArray_ = null;

	private void LoadMasterData()
	{
		// FlatBufferからListへ変換しておく
		lureProfileArray_ = new List<LureProfile>();
		FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(Helper.LoadMasterDataAsByteArray("MasterDatas/LureProfileSerialized.bytes"));
		var profiles = LureProfileList.GetRootAsLureProfileList(bb);
		for (int i = 0; i < profiles.DocumentsLength; ++i) {
			lureProfileArray_.Add(profiles.GetDocuments(i));
		}
	}

	public LureProfile LookupLureProfileByLureId(int lureId)
	{
		foreach (var profile in lureProfileArray_) {
			if (profile.LureId == lureId) {
				return profile;
			}
		}
		return null;
	}

	public Sprite GetSprite(int lureId)
	{
		// Lure 5 maps to the sprite "lure-icon05".
		return ConsoleUtil.Instance.GetLureIcon(lureId);
	}
}
