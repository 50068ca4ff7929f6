/*
 * Loads the item master from FlatBuffers data into a list when the instance is first resolved.
 * Lookups then search that list linearly, by exact item id, by id prefix or by store product name.
 * The instance is found in the scene, or created and kept across scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

/// <summary>
/// アイテムマスタ(MasterDatas/ItemMasterSerialized.bytes)を引くクラス
/// </summary>
public class ItemUtil : MonoBehaviour
{
	#region Singleton
	protected static ItemUtil instance_;
	public static ItemUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (ItemUtil)FindObjectOfType(typeof(ItemUtil));
				if (instance_ == null) {
					GameObject go = new GameObject("Item Util");
					instance_ = go.AddComponent<ItemUtil>();
					DontDestroyOnLoad(go);
				}
				// Runs once, when the singleton is first resolved, whether it was found in the
				// scene or created.
				instance_.LoadMasterData();
			}
			return instance_;
		}
	}
	#endregion

	private List<ItemMasterClientSide> itemMasterArray_ = null;

	private void LoadMasterData()
	{
		// FlatBufferからListへ変換しておく
		itemMasterArray_ = new List<ItemMasterClientSide>();
		FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(Helper.LoadMasterDataAsByteArray("MasterDatas/ItemMasterSerialized.bytes"));
		var items = ItemMasterClientSideList.GetRootAsItemMasterClientSideList(bb);
		for (int i = 0; i < items.DocumentsLength; ++i) {
			itemMasterArray_.Add(items.GetDocuments(i));
		}
	}

	public ItemMasterClientSide LookupItemMasterByItemId(string itemId)
	{
		foreach (var item in itemMasterArray_) {
			// The first match wins, and a missing id gives null.
			if (item.ItemId.Equals(itemId)) {
				return item;
			}
		}
		return null;
	}

	public List<ItemMasterClientSide> LookupItemMasters(string prefix)
	{
		var items = new List<ItemMasterClientSide>();
		foreach (var item in itemMasterArray_) {
			// An empty prefix matches every item; the result is a new list, so callers may change
			// it.
			if (item.ItemId.StartsWith(prefix)) {
				items.Add(item);
			}
		}
		return items;
	}

	public ItemMasterClientSide LookupItemMasterByProductName(string storeProductId)
	{
		foreach (var item in itemMasterArray_) {
			if (item.ProductName.Equals(storeProductId)) {
				return item;
			}
		}
		return null;
	}
}
