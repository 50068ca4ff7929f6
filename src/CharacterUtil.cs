/*
 * Lookup service over three master tables loaded on first Instance access. Character and
 * display-offset data are BPE-decoded before FlatBuffer parsing, while portrait data is parsed
 * directly, and each load is skipped when its byte field is already set. Lookups scan the lists
 * for the first matching lure ID and return empty strings or 0 when nothing matches. Portrait
 * sprites come from Resources sheets cached by sheet name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;


/// <summary>
/// キャラクタ情報を持ち回るクラス<br />
/// マスタデータ(MasterDatas/*.bytes)内の値をList化して管理
/// </summary>
public class CharacterUtil : MonoBehaviour
{
	#region Singleton
	protected static CharacterUtil instance_;
	public static CharacterUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (CharacterUtil)FindObjectOfType(typeof(CharacterUtil));
				if (instance_ == null) {
					Debug.LogError("CharacterUtil Not Found.");
				}
				instance_.LoadMasterDatas();
			}
			return instance_;
		}
	}
	#endregion

	public const int CHAR_ID_PLAYER = 1000;
	public const int CHAR_ID_BUTLER = 1001;
	
	private byte[] characterMasterBytes_ = null;
	private List<CharacterMaster> characterMasterArray_ = null;
	private byte[] portraitMasterBytes_ = null;
	private List<PortraitMaster> portraitMasterArray_ = null;
	private byte[] displayOffsetBytes_ = null;
	/// <summary>
	/// Keyed by each entry's View, so Add throws if two entries share a View.
	/// </summary>
	private Dictionary<string, DisplayOffset> displayOffsetArray_ = null;

	private Dictionary<string, Sprite[]> portraitSpriteSheets = new Dictionary<string, Sprite[]>();
	
	private void LoadMasterDatas()
	{
		if (characterMasterBytes_ == null) {
			// キャラクタマスタデータ(バイナリ)はBPE圧縮されているのでデコード
			var byteArray = Helper.LoadMasterDataAsByteArray("MasterDatas/CharacterMasterCompressed.bytes");
			var bpe = new BPE();
			characterMasterBytes_ = bpe.decode(byteArray);

			// FlatBufferからListへ変換しておく
			characterMasterArray_ = new List<CharacterMaster>();
			FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(characterMasterBytes_);
			var characters = CharacterMasterList.GetRootAsCharacterMasterList(bb);
			for (int i = 0; i < characters.DocumentsLength; ++i) {
				var chara = characters.GetDocuments(i);
				characterMasterArray_.Add(chara);
			}
		}
		
		if (portraitMasterBytes_ == null) {
			// ポートレイトマスタはBPE圧縮していない
			portraitMasterBytes_ = Helper.LoadMasterDataAsByteArray("MasterDatas/PortraitMasterSerialized.bytes");

			// FlatBufferからListへ変換しておく
			portraitMasterArray_ = new List<PortraitMaster>();
			FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(portraitMasterBytes_);
			var portraits = PortraitMasterList.GetRootAsPortraitMasterList(bb);
			for (int i = 0; i < portraits.DocumentsLength; ++i) {
				var portrait = portraits.GetDocuments(i);
				portraitMasterArray_.Add(portrait);
			}
		}
		
		if (displayOffsetBytes_ == null) {
			// 表示オフセットマスタ(バイナリ)はBPE圧縮されているのでデコード
			var byteArray = Helper.LoadMasterDataAsByteArray("MasterDatas/DisplayOffsetCompressed.bytes");
			var bpe = new BPE();
			displayOffsetBytes_ = bpe.decode(byteArray);
			
			// FlatBufferからListへ変換しておく
			displayOffsetArray_ = new Dictionary<string, DisplayOffset>();
			FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(displayOffsetBytes_);
			var offsets = DisplayOffsetList.GetRootAsDisplayOffsetList(bb);
			for (int i = 0; i < offsets.DocumentsLength; ++i) {
				var offset = offsets.GetDocuments(i);
				displayOffsetArray_.Add(offset.View, offset);
			}
		}
	}

	/// <summary>
	/// Returns the Name of the first character whose LureId matches, or an empty string; the
	/// ShortName, Prefix and Portrait getters below use the same scan.
	/// </summary>
	public string GetNameByLureId(int lureId)
	{
		var name = string.Empty;
		foreach (var cm in characterMasterArray_) {
			if (cm.LureId == lureId) {
				name = cm.Name;
				break;
			}
		}
		return name;
	}
	
	public string GetShortNameByLureId(int lureId)
	{
		var shortName = string.Empty;
		foreach (var cm in characterMasterArray_) {
			if (cm.LureId == lureId) {
				shortName = cm.ShortName;
				break;
			}
		}
		return shortName;
	}
	
	public string GetPrefixByLureId(int lureId)
	{
		var prefix = string.Empty;
		foreach (var cm in characterMasterArray_) {
			if (cm.LureId == lureId) {
				prefix = cm.Prefix;
				break;
			}
		}
		return prefix;
	}

	/// <summary>
	/// Matches ShortName exactly and returns 0 when no entry matches.
	/// </summary>
	public int GetLureIdByShortName(string name)
	{
		foreach (var cm in characterMasterArray_) {
			if (cm.ShortName.Equals(name)) {
				return cm.LureId;
			}
		}
		return 0;
	}
	
	public string GetPortraitByLureId(int lureId)
	{
		var name = string.Empty;
		foreach (var cm in characterMasterArray_) {
			if (cm.LureId == lureId) {
				name = cm.Portrait;
				break;
			}
		}
		return name;
	}

	/// <summary>
	/// Takes the sheet and frame from the first portrait entry with this lure ID; if either is
	/// missing or empty, the portraits01 sheet and portrait-01 frame are used instead.
	/// </summary>
	public Sprite LoadPortrait(int lureId)
	{
		string ssName = null;
		string spName = null;
		foreach (var portrait in portraitMasterArray_) {
			if (portrait.LureId == lureId) {
				ssName = portrait.SpriteSheet;
				spName = portrait.SpriteFrame;
				break;
			}
		}
		if (string.IsNullOrEmpty(ssName) || string.IsNullOrEmpty(spName)) {
			ssName = "portraits01";
			spName = "portrait-01";
		}
		
		// Each sheet is loaded from Textures/Portrait once and reused from portraitSpriteSheets
		// afterwards.
		if (!portraitSpriteSheets.ContainsKey(ssName)) {
			var sheet = Resources.LoadAll<Sprite>("Textures/Portrait/" + ssName);
			portraitSpriteSheets.Add(ssName, sheet);
		}
		return Helper.LookupSpriteByName(portraitSpriteSheets[ssName], spName);
	}
	
	/// <summary>
	/// Offsets are stored per view in a zero-based array while lure IDs count from one, so lureId 3
	/// reads index 2. IDs below 1 or past the array end give 0, and an unknown view throws
	/// KeyNotFoundException from the indexer.
	/// </summary>
	public float GetDisplayOffset(string view, int lureId)
	{
		var offset = displayOffsetArray_[view];
		if (offset != null) {
			lureId--;
			if (0 <= lureId && lureId < offset.OffsetsLength) {
				return offset.GetOffsets(lureId);
			}
		}
		return 0;
	}
}
