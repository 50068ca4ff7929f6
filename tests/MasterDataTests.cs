/*
 * Checks the lookup singletons against the shipped master data: items by id prefix, product name
 * and item id; missions by lure; mails by id from PlayRecord; character offsets, prefixes and
 * short names; scenario files decoded with FlatBuffers; and lure profiles and art. For every
 * unknown key tested, the lookup returns null instead of throwing. CharacterUtil and AdvBgUtil are
 * added as components before their Instance is read.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using net.dallelin.scenarioconverter.model;

// The lookups the scenes rest on, over the shipped master data.
public class MasterDataTests
{
	[Fact]
	public void ItemsByPrefixAndProductName()
	{
		Support.Fresh();
		var items = ItemUtil.Instance;
		// Items sharing a prefix come back in master order: 1, 5, 10.
		Assert.Equal(new[] { "ITEM-STAR-1", "ITEM-STAR-5", "ITEM-STAR-10" }, items.LookupItemMasters("ITEM-STAR").Select(i => i.ItemId));
		// The one free star item is the only one whose product name is "N/A".
		Assert.Equal(new[] { "N/A" }, items.LookupItemMasters("ITEM-STAR").Where(i => i.Price == 0).Select(i => i.ProductName));
		Assert.Equal(new[] { "ITEM-TICKET-1", "ITEM-TICKET-5" }, items.LookupItemMasters("ITEM-TICKET").Select(i => i.ItemId));
		Assert.Equal("ITEM-TICKET-5", items.LookupItemMasterByProductName("ITEM-TICKET-5").ItemId);
		// Unknown product names and unknown item ids both give null.
		Assert.Null(items.LookupItemMasterByProductName("ITEM-TICKET-99"));
		Assert.Equal("N/A", items.LookupItemMasterByItemId("ITEM-COIN-1000").ProductName);
		Assert.Equal(480, items.LookupItemMasterByItemId("ITEM-STAR-5").Price);
		Assert.Null(items.LookupItemMasterByItemId("ITEM-STAR-99"));
	}

	[Fact]
	public void MissionsByLure()
	{
		Support.Fresh();
		var missions = MissionUtil.Instance.LookupMissionsByLureId(3);
		// Lure 3 has missions 1 to 3, each with its own category.
		Assert.Equal(new[] { 1, 2, 3 }, missions.Select(m => m.MissionId));
		Assert.Equal(new[] { "B", "bodyLength", "coin" }, missions.Select(m => m.Category));
		Assert.Equal("bodyLength", MissionUtil.Instance.LookupMissionById(8, 2).Category);
		// Lure 8 has a mission 2 but no mission 4.
		Assert.Null(MissionUtil.Instance.LookupMissionById(8, 4));
	}

	[Fact]
	public void MailById()
	{
		Support.Fresh();
		var mail = new PlayerMail();
		mail.objectId = "m2";
		mail.itemId = "ITEM-COIN-1000";
		// The first mail has no object id, so the lookup has to skip it to find "m2".
		PlayRecord.Instance.mails = new PlayerMail[] { new PlayerMail(), mail };
		Assert.Same(mail, MailUtil.Instance.LookupMailById("m2"));
		Assert.Null(MailUtil.Instance.LookupMailById("m3"));
	}

	[Fact]
	public void CharactersAndDisplayOffsets()
	{
		Support.Fresh();
		new GameObject("u").AddComponent<CharacterUtil>();
		var util = CharacterUtil.Instance;
		Assert.Equal(-20f, util.GetDisplayOffset("cut02", 8));
		Assert.Equal(0f, util.GetDisplayOffset("cut06", 9));
		// These calls assert nothing; each only has to run without throwing.
		foreach (var view in new[] { "cut01", "cut03", "cut05" }) util.GetDisplayOffset(view, 1);
		Assert.Equal("hn", util.GetPrefixByLureId(1));
		Assert.Equal(2, util.GetLureIdByShortName("みお"));
		Assert.Equal("portrait-02", util.LoadPortrait(2).name);
	}

	[Fact]
	public void StoriesDecodeForEveryLure()
	{
		Support.Fresh();
		new GameObject("u").AddComponent<CharacterUtil>();
		new GameObject("b").AddComponent<AdvBgUtil>();
		var prologue = ScenarioElementModels.GetRootAsScenarioElementModels(new FlatBuffers.ByteBuffer(
			Helper.LoadCompressedMasterDataAsByteArray("ScenarioDatas/01/01-hn-00_compressed.bytes")));
		// The prologue's first document gives its speaker and its music, bgm05.
		Assert.Equal("執事", prologue.GetDocuments(0).Speaker);
		Assert.Equal("bgm05", prologue.GetDocuments(0).Bgm);
		for (int lure = 1; lure <= 8; lure++) {
			// Builds each lure's first-chapter path from the lure's prefix. For lure 1, whose
			// prefix is "hn", this gives "ScenarioDatas/01/01-hn-01_compressed.bytes".
			string path = string.Format("ScenarioDatas/{0:D2}/{0:D2}-{1}-{2:D2}_compressed.bytes", lure, CharacterUtil.Instance.GetPrefixByLureId(lure), 1);
			var story = ScenarioElementModels.GetRootAsScenarioElementModels(new FlatBuffers.ByteBuffer(Helper.LoadCompressedMasterDataAsByteArray(path)));
			Assert.Equal(4, story.DocumentsLength);
			// The character of the second document maps back to the same lure, and the fourth
			// document's background has a sprite.
			Assert.Equal(lure, CharacterUtil.Instance.GetLureIdByShortName(story.GetDocuments(1).Character));
			Assert.NotNull(AdvBgUtil.Instance.GetSprite(story.GetDocuments(3).Background));
		}
	}

	[Fact]
	public void LureProfilesAndArt()
	{
		Support.Fresh();
		Assert.Equal(1, LureUtil.Instance.LookupLureProfileByLureId(5).Depth);
		// Lure 9 has no profile.
		Assert.Null(LureUtil.Instance.LookupLureProfileByLureId(9));
		Assert.Equal("lure-icon08", LureUtil.Instance.GetSprite(8).name);
		var console = ConsoleUtil.Instance;
		Assert.Equal("fish-B", console.GetFishImage("B").name);
		Assert.NotNull(console.GetSdLureImage(1));
		Assert.NotNull(console.GetNamePlate(1));
		Assert.NotNull(console.GetMissionModeLureName(1));
		Assert.NotNull(console.GetSprite("wether-04"));
		// An unknown sprite name gives null.
		Assert.Null(console.GetSprite("no-such-sprite"));
	}
}
