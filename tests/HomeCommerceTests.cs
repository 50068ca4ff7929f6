/*
 * Drives the Home scene as a signed-in player uses it for gacha draws, shop purchases, mail,
 * rankings and refusals, then checks the screens, PlayRecord.Instance and the server's stored
 * data. Each test starts from Support.Fresh() and a named player, edits the server's player or
 * global data where a case needs it, and calls Restart when Home must show the edit. Actions go
 * through Do commands and Press, and "wait" steps come before assertions on results that arrive
 * later. Dialog state is read from layout alone: IsOpen checks a panel's bottom anchor, and Page
 * checks which cover of a dialog has its CanvasGroup at full alpha.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Home: gacha, shop, mail, rankings and the error dialog, as a signed-in player uses them.
public class HomeCommerceTests
{
	/// <summary>
	/// Sends OnButtonPressed inside Engine.Run, so any Destroy or scene load that the handler
	/// requests is carried out before Press returns.
	/// </summary>
	static void Press(string path)
	{
		GameObject go = At(path);
		Engine.Run(() => go.SendMessage("OnButtonPressed"));
	}

	/// <summary>
	/// The check is exact: a panel whose anchorMin.y is still moving toward 0 counts as closed.
	/// </summary>
	static bool IsOpen(string path)
	{
		return ((RectTransform)At(path).transform).anchorMin.y == 0f;
	}

	// The page a dialog shows: its cover at full alpha.
	static string Page(string dialog)
	{
		// Single throws if no cover or more than one cover is at alpha 1, so a dialog caught
		// mid-fade fails the test here.
		return At(dialog).GetComponentsInChildren<ResultDialogCover>().Single(c => c.GetComponent<CanvasGroup>().alpha == 1f).name;
	}

	/// <summary>
	/// Counts only active children whose names end in "(Clone)", the rows made by Instantiate, so
	/// an inactive template row is not counted.
	/// </summary>
	static int Items(string list)
	{
		return At(list).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name.EndsWith("(Clone)"));
	}

	/// <summary>
	/// Replaces the lure list with ids 1 to 8, each at skill level 6 with 150 skill exp; the tests
	/// below use this as the state in which every gacha draw is refused as all lures being at
	/// maximum level.
	/// </summary>
	static void AllLuresAtMax(JObject player)
	{
		player["lures"] = new JArray(Enumerable.Range(1, 8).Select(id => new JObject { ["lureId"] = id, ["level"] = 1, ["exp"] = 0, ["skillLevel"] = 6, ["skillExp"] = 150 }));
	}

	[Fact]
	public void GachaByCoinAndTicketReportsTheLureAndUpdatesThePanels()
	{
		Support.Fresh();
		NewPlayer("Gacha");
		ServerPlayer(p => p["coin"] = 30000);
		Restart();
		Do("tap Canvas/Gacha ShowWithSound");
		// Canvas/Gacha/Coin shows the price of a draw, not the balance: it reads 30,000 here with
		// 30,000 coins and again in GachaButtonsFollowCoinTicketsAndMaxLevel with 59,999.
		Assert.Equal("30,000", Text("Canvas/Gacha/Coin"));
		foreach (string use in new[] { "UseCoin", "UseTicket" }) {
			// The lure count before the draw decides the expected page: an unchanged count means
			// an owned lure was drawn (LevelUp or GainExp), and a larger one means NewLure.
			int lures = PlayRecord.Instance.lures.Length;
			Do("tap Canvas/Gacha " + use);
			Do("wait 0");
			Assert.Contains(Page("Canvas/Report"), lures == PlayRecord.Instance.lures.Length ? new[] { "LevelUp", "GainExp" } : new[] { "NewLure" });
			Assert.Contains("【", Text("Canvas/Report/" + Page("Canvas/Report") + "/Report Body Text"));
			Do("tap Home HideGachaReportDialog");
		}
		Assert.False(IsOpen("Canvas/Report"));
		// After one coin draw and one ticket draw the coin is 0, so a coin draw costs all 30,000
		// and the new player's one ticket is used up.
		Assert.Equal(0, ServerPlayer()["coin"].Value<int>());
		Assert.Equal("0", Text("Canvas/Header/Coin/Text"));
		Assert.Equal("0", Text("Canvas/Gacha/Tickets"));
		// With 0 coins the coin button is disabled, in line with
		// GachaButtonsFollowCoinTicketsAndMaxLevel.
		Assert.False(At("Canvas/Gacha/UseCoin").GetComponent<Button>().interactable);
	}

	[Fact]
	public void ShopListsItemsAndCreditsOnlyPaidPurchases()
	{
		Support.Fresh();
		NewPlayer("Shopper");
		Do("tap Home ShowSaleDialog");
		// Each entry's label holds the item name and its price, split by a newline.
		Assert.Equal(new[] { "スター1個\n120円", "スター5個\n480円" }, At("Canvas/Sale List Dialog/Content").GetComponentsInChildren<Text>().Select(t => t.text));
		Do("tap Home ShowGachaTicketDialog");
		Assert.Equal(2, Items("Canvas/Gacha Ticket Dialog/Content"));

		Press("Canvas/Sale List Dialog/Content/Item(Clone)");
		Assert.Equal("Energy", Page("Canvas/Confirmation"));
		Do("tap Canvas/Confirmation OnOkButtonPressed");
		// Until Purchaser.Instance.paid is set, a confirmed purchase ends on the PurchaseFailed
		// page.
		Assert.Equal("PurchaseFailed", Page("Canvas/Report"));
		Assert.Equal("スターを購入できませんでした", Text("Canvas/Report/PurchaseFailed/Report Body Text"));
		Do("tap Home HidePurchaseReportDialog");
		// The failed purchase leaves energies at the new player's 10.
		Assert.Equal(10, ServerPlayer()["energies"].Value<int>());

		InAppPurchaseModule.Purchaser.Instance.paid = true;
		Press("Canvas/Gacha Ticket Dialog/Content/Item(Clone)");
		Do("tap Canvas/Confirmation OnOkButtonPressed");
		Do("wait 0.1");
		Assert.Equal("ルアーガチャチケットを\n1枚入手しました", Text("Canvas/Report/Purchased/Report Body Text"));
		Assert.Equal(2, ServerPlayer()["tickets"].Value<int>());
		Assert.Equal(2, PlayRecord.Instance.playerProf.tickets);
		// Only the paid ticket purchase shows up in the server's "credited" list; the failed one
		// adds nothing.
		Assert.Single(Server()["credited"]);
	}

	[Fact]
	public void MailIsReceivedOneThenAll()
	{
		Support.Fresh();
		NewPlayer("Mailer");
		Do("tap Home OnMailButtonPressed");
		Assert.Equal(2, Items("Canvas/Mail/Content"));
		Do("tap Canvas/Mail/Content/Item(Clone) OnReceiveButtonPressed");
		Assert.True(IsOpen("Canvas/MailConfirmation"));
		// The first mail gives 5 energies, so the 10 a new player has become 15 after it is
		// received.
		Assert.Equal("✕  5個", Text("Canvas/MailConfirmation/One/Content"));
		Do("tap Canvas/MailConfirmation OnOkButtonPressed");
		Do("wait 0");
		Assert.Equal("MailReceived", Page("Canvas/Report"));
		Assert.Equal(15, PlayRecord.Instance.playerProf.energies);
		Do("tap Home HideMailActionReportDialog");
		Do("wait 0");
		// The received mail's row goes away only after the report is hidden and a frame has run.
		Assert.Equal(1, Items("Canvas/Mail/Content"));

		Do("tap Canvas/Mail OnReceiveButtonPressed");
		Do("tap Canvas/MailConfirmation OnOkButtonPressed");
		Do("wait 0");
		Do("tap Home HideMailActionReportDialog");
		Do("wait 0");
		Assert.Equal(0, Items("Canvas/Mail/Content"));
		// Receiving all remaining mail empties the list and brings the header coin to 2,000, and
		// every mail on the server is marked used.
		Assert.Equal("2,000", Text("Canvas/Header/Coin/Text"));
		Assert.All(ServerPlayer()["mails"], m => Assert.True(m["used"].Value<bool>()));
	}

	[Fact]
	public void RankingsShowTourAnnualTotalHistoryAndRules()
	{
		Support.Fresh();
		NewPlayer("Angler");
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		// Sets the server's "measure" time to 10 days and 1 hour ago; with no catches yet, the
		// ranking page opens on FinalResult.
		Server(s => s["measure"] = now - 10 * 24 * 3600 * 1000L - 3600 * 1000L);

		Do("tap Home OnRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("FinalResult", Page("Canvas/RankingPage"));
		ServerPlayer(p => p["catches"] = new JArray(new JObject { ["t"] = now, ["weight"] = 1200, ["bodyLength"] = 450, ["score"] = 1300 }));
		Do("tap Home OnRankingButtonPressed");
		Do("wait 0");
		// One catch stamped now moves the page to Progress, with rank 1 and a total equal to the
		// catch's weight, 1200 giving "1,200 g".
		Assert.Equal("Progress", Page("Canvas/RankingPage"));
		Assert.Equal("ただいまの順位    1 位", Text("Canvas/RankingPage/Progress/Order"));
		Assert.Equal("1,200 g", Text("Canvas/RankingPage/Progress/Total/Text (R)"));

		Do("tap Home OnAnnualRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("Annual", Page("Canvas/RankingPage"));
		// The annual page lists 6 records for this player.
		Assert.Equal(6, Items("Canvas/RankingPage/Annual/Records"));
		Do("tap Home OnTotalRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("1 位", Text("Canvas/RankingPage/TotalRanking/Order/Text (R)"));
		Assert.Equal("Angler", Text("Canvas/RankingPage/TotalRanking/Rankers/Row(Clone)/Text (Name)"));
		Do("tap Home OnHistoryButtonPressed");
		Assert.Equal("Angler", Text("Canvas/RankingPage/History/Player/Text (L)"));

		Do("tap Canvas/Report TourCondition");
		Assert.Equal("TourCondition", Page("Canvas/Report"));
		Do("tap Home HideTourConditionDialog");
		Assert.False(IsOpen("Canvas/Report"));
		Do("tap Canvas/RankingPage OnCloseButtonPressed");
		Do("wait 0.1");
		// Closing the ranking page leaves an IMobileInterstitialAd component on
		// Canvas/Interstitial.
		Assert.NotNull(At("Canvas/Interstitial").GetComponent<IMobileInterstitialAd>());
		Assert.False(IsOpen("Canvas/RankingPage"));
	}

	[Fact]
	public void RefusedCallShowsTheErrorDialog()
	{
		Support.Fresh();
		NewPlayer("Lost");
		// Deleting the server's file makes the next cloud call be refused; the alert's message
		// ends in the code 209.
		File.Delete(ServerFile);
		Do("tap Canvas/Gacha UseTicket");
		Do("wait 0");
		Assert.True(IsOpen("Canvas/Alert"));
		Assert.EndsWith("(209)", Text("Canvas/Alert/Message"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Do("wait 0");
		// Confirming that alert sends the player back to the Title scene.
		Assert.Equal("Title", Engine.sceneName);
	}

	// Refusals the server gives a player whose Home shows stale values.
	[Fact]
	public void DrawRefusalsBecomeAlertsOrReports()
	{
		Support.Fresh();
		NewPlayer("Stale");
		ServerPlayer(p => p["coin"] = 30000);
		Restart();
		// Home was restarted with 30,000 coins and then the server's coin and tickets drop to 0,
		// so Home still enables both draws and the server refuses each.
		ServerPlayer(p => { p["coin"] = 0; p["tickets"] = 0; });
		Do("tap Canvas/Gacha UseCoin");
		Do("wait 0");
		Assert.Equal("コインが不足しています", Text("Canvas/Alert/Message"));
		Assert.Equal("閉じる", Text("Canvas/Alert/Label"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Do("tap Canvas/Gacha UseTicket");
		Do("wait 0");
		Assert.Equal("ルアーガチャチケットが\n不足しています", Text("Canvas/Alert/Message"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		// After the ticket refusal is confirmed, the gacha ticket shop opens.
		Assert.True(IsOpen("Canvas/Gacha Ticket Dialog"));

		ServerPlayer(AllLuresAtMax);
		Do("tap Canvas/Gacha UseCoin");
		Do("wait 0");
		// A max-level refusal is shown on the report's Purchased page, not in the alert.
		Assert.Equal("すでにすべてのルアーが最高レベルになっています", Text("Canvas/Report/Purchased/Report Body Text"));
	}

	[Fact]
	public void GachaButtonsFollowCoinTicketsAndMaxLevel()
	{
		Support.Fresh();
		NewPlayer("Buttons");
		Func<string, bool> enabled = b => At("Canvas/Gacha/" + b).GetComponent<Button>().interactable;
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.False(enabled("UseCoin"));
		Assert.True(enabled("UseTicket"));
		// 59,999 coins is enough for one 30,000 draw, so the coin button is enabled; 0 tickets
		// disables the ticket button.
		ServerPlayer(p => { p["coin"] = 59999; p["tickets"] = 0; });
		Restart();
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.True(enabled("UseCoin"));
		Assert.False(enabled("UseTicket"));
		Assert.Equal("30,000", Text("Canvas/Gacha/Coin"));
		// With all lures at maximum, both buttons are disabled, despite the coins and 3 tickets.
		ServerPlayer(p => { AllLuresAtMax(p); p["tickets"] = 3; });
		Restart();
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.False(enabled("UseCoin"));
		Assert.False(enabled("UseTicket"));
	}

	// A store receipt gives the order id and, by product, the item; it stays on the device until the server takes it.
	[Fact]
	public void ReceiptIsParsedAndKeptUntilSent()
	{
		Support.Fresh();
		NewPlayer("Receipt");
		// With the server's file gone, receipts cannot be sent, so both stay in the local
		// "receiptNote".
		File.Delete(ServerFile);
		// Both receipts use the same order id; the known product keeps its id, and the unknown one
		// is stored with ITEM-TICKET-001.
		foreach (string product in new[] { "ITEM-STAR-5", "unknown.product" }) {
			string json = new JObject { ["orderId"] = "GPA.1", ["productId"] = product }.ToString(Newtonsoft.Json.Formatting.None);
			string receipt = new JObject { ["Payload"] = new JObject { ["json"] = json }.ToString(Newtonsoft.Json.Formatting.None) }.ToString(Newtonsoft.Json.Formatting.None);
			Do("tap Home OnPurchaseProcessed " + receipt);
			Do("wait 0.1");
		}
		JArray kept = (JArray)JObject.Parse(Helper.LoadStringFromLocal("receiptNote"))["receipts"];
		Assert.Equal(new[] { "ITEM-STAR-5/GPA.1", "ITEM-TICKET-001/GPA.1" }, kept.Select(r => r["itemId"] + "/" + r["receiptId"]));
		Assert.EndsWith("(209)", Text("Canvas/Alert/Message"));
	}
}
