using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Home: gacha, shop, mail, rankings and the error dialog, as a signed-in player uses them.
public class HomeCommerceTests
{
	static void Do(string line)
	{
		Commands.Run(line, Console.Out);
	}

	// The host's tap cannot name a path with spaces ("Sale List Dialog"): the same message, sent directly.
	static void Press(string path)
	{
		GameObject go = Commands.Find(path);
		Engine.Run(() => go.SendMessage("OnButtonPressed"));
	}

	static string Shown(string path)
	{
		return Commands.Find(path).GetComponent<Text>().text;
	}

	static bool IsOpen(string path)
	{
		return ((RectTransform)Commands.Find(path).transform).anchorMin.y == 0f;
	}

	// The page a dialog shows: its cover at full alpha.
	static string Page(string dialog)
	{
		return Commands.Find(dialog).GetComponentsInChildren<ResultDialogCover>().Single(c => c.GetComponent<CanvasGroup>().alpha == 1f).name;
	}

	static int Items(string list)
	{
		return Commands.Find(list).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name.EndsWith("(Clone)"));
	}

	static string ServerFile
	{
		get { return Path.Combine(Environment.GetEnvironmentVariable("LUREGIRLS_SERVER"), "server.json"); }
	}

	// Changes the server's store, as an operator would between two steps; gives the store's only player.
	static JObject Server(Action<JObject> change = null)
	{
		JObject store = JObject.Parse(File.ReadAllText(ServerFile));
		JObject player = (JObject)((JObject)store["users"]).Properties().Single(u => u.Value["player"].HasValues).Value["player"];
		if (change != null) {
			change(player);
			File.WriteAllText(ServerFile, store.ToString());
		}
		return player;
	}

	static void AllLuresAtMax(JObject player)
	{
		player["lures"] = new JArray(Enumerable.Range(1, 8).Select(id => new JObject { ["lureId"] = id, ["level"] = 1, ["exp"] = 0, ["skillLevel"] = 6, ["skillExp"] = 150 }));
	}

	[Fact]
	public void GachaByCoinAndTicketReportsTheLureAndUpdatesThePanels()
	{
		Support.Fresh();
		Play.NewPlayer("Gacha");
		Server(p => p["coin"] = 30000);
		Play.Restart();
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.Equal("30,000", Shown("Canvas/Gacha/Coin"));
		foreach (string use in new[] { "UseCoin", "UseTicket" }) {
			int lures = PlayRecord.Instance.lures.Length;
			Do("tap Canvas/Gacha " + use);
			Do("wait 0");
			Assert.Contains(Page("Canvas/Report"), lures == PlayRecord.Instance.lures.Length ? new[] { "LevelUp", "GainExp" } : new[] { "NewLure" });
			Assert.Contains("【", Shown("Canvas/Report/" + Page("Canvas/Report") + "/Report Body Text"));
			Do("tap Home HideGachaReportDialog");
		}
		Assert.False(IsOpen("Canvas/Report"));
		Assert.Equal(0, Server()["coin"].Value<int>());
		Assert.Equal("0", Shown("Canvas/Header/Coin/Text"));
		Assert.Equal("0", Shown("Canvas/Gacha/Tickets"));
		Assert.False(Commands.Find("Canvas/Gacha/UseCoin").GetComponent<Button>().interactable);
	}

	[Fact]
	public void ShopListsItemsAndCreditsOnlyPaidPurchases()
	{
		Support.Fresh();
		Play.NewPlayer("Shopper");
		Do("tap Home ShowSaleDialog");
		Assert.Equal(new[] { "スター1個\n120円", "スター5個\n480円" }, Commands.Find("Canvas/Sale List Dialog/Content").GetComponentsInChildren<Text>().Select(t => t.text));
		Do("tap Home ShowGachaTicketDialog");
		Assert.Equal(2, Items("Canvas/Gacha Ticket Dialog/Content"));

		Press("Canvas/Sale List Dialog/Content/Item(Clone)");
		Assert.Equal("Energy", Page("Canvas/Confirmation"));
		Do("tap Canvas/Confirmation OnOkButtonPressed");
		Assert.Equal("PurchaseFailed", Page("Canvas/Report"));
		Assert.Equal("スターを購入できませんでした", Shown("Canvas/Report/PurchaseFailed/Report Body Text"));
		Do("tap Home HidePurchaseReportDialog");
		Assert.Equal(10, Server()["energies"].Value<int>());

		InAppPurchaseModule.Purchaser.Instance.paid = true;
		Press("Canvas/Gacha Ticket Dialog/Content/Item(Clone)");
		Do("tap Canvas/Confirmation OnOkButtonPressed");
		Do("wait 0.1");
		Assert.Equal("ルアーガチャチケットを\n1枚入手しました", Shown("Canvas/Report/Purchased/Report Body Text"));
		Assert.Equal(2, Server()["tickets"].Value<int>());
		Assert.Equal(2, PlayRecord.Instance.playerProf.tickets);
		Assert.Single(JObject.Parse(File.ReadAllText(ServerFile))["credited"]);
	}

	[Fact]
	public void MailIsReceivedOneThenAll()
	{
		Support.Fresh();
		Play.NewPlayer("Mailer");
		Do("tap Home OnMailButtonPressed");
		Assert.Equal(2, Items("Canvas/Mail/Content"));
		Do("tap Canvas/Mail/Content/Item(Clone) OnReceiveButtonPressed");
		Assert.True(IsOpen("Canvas/MailConfirmation"));
		Assert.Equal("✕  5個", Shown("Canvas/MailConfirmation/One/Content"));
		Do("tap Canvas/MailConfirmation OnOkButtonPressed");
		Do("wait 0");
		Assert.Equal("MailReceived", Page("Canvas/Report"));
		Assert.Equal(15, PlayRecord.Instance.playerProf.energies);
		Do("tap Home HideMailActionReportDialog");
		Do("wait 0");
		Assert.Equal(1, Items("Canvas/Mail/Content"));

		Do("tap Canvas/Mail OnReceiveButtonPressed");
		Do("tap Canvas/MailConfirmation OnOkButtonPressed");
		Do("wait 0");
		Do("tap Home HideMailActionReportDialog");
		Do("wait 0");
		Assert.Equal(0, Items("Canvas/Mail/Content"));
		Assert.Equal("2,000", Shown("Canvas/Header/Coin/Text"));
		Assert.All(Server()["mails"], m => Assert.True(m["used"].Value<bool>()));
	}

	[Fact]
	public void RankingsShowTourAnnualTotalHistoryAndRules()
	{
		Support.Fresh();
		Play.NewPlayer("Angler");
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		JObject store = JObject.Parse(File.ReadAllText(ServerFile));
		store["measure"] = now - 10 * 24 * 3600 * 1000L - 3600 * 1000L;
		File.WriteAllText(ServerFile, store.ToString());

		Do("tap Home OnRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("FinalResult", Page("Canvas/RankingPage"));
		Server(p => p["catches"] = new JArray(new JObject { ["t"] = now, ["weight"] = 1200, ["bodyLength"] = 450, ["score"] = 1300 }));
		Do("tap Home OnRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("Progress", Page("Canvas/RankingPage"));
		Assert.Equal("ただいまの順位    1 位", Shown("Canvas/RankingPage/Progress/Order"));
		Assert.Equal("1,200 g", Shown("Canvas/RankingPage/Progress/Total/Text (R)"));

		Do("tap Home OnAnnualRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("Annual", Page("Canvas/RankingPage"));
		Assert.Equal(6, Items("Canvas/RankingPage/Annual/Records"));
		Do("tap Home OnTotalRankingButtonPressed");
		Do("wait 0");
		Assert.Equal("1 位", Shown("Canvas/RankingPage/TotalRanking/Order/Text (R)"));
		Assert.Equal("Angler", Shown("Canvas/RankingPage/TotalRanking/Rankers/Row(Clone)/Text (Name)"));
		Do("tap Home OnHistoryButtonPressed");
		Assert.Equal("Angler", Shown("Canvas/RankingPage/History/Player/Text (L)"));

		Do("tap Canvas/Report TourCondition");
		Assert.Equal("TourCondition", Page("Canvas/Report"));
		Do("tap Home HideTourConditionDialog");
		Assert.False(IsOpen("Canvas/Report"));
		Do("tap Canvas/RankingPage OnCloseButtonPressed");
		Do("wait 0.1");
		Assert.NotNull(Commands.Find("Canvas/Interstitial").GetComponent<IMobileInterstitialAd>());
		Assert.False(IsOpen("Canvas/RankingPage"));
	}

	[Fact]
	public void RefusedCallShowsTheErrorDialog()
	{
		Support.Fresh();
		Play.NewPlayer("Lost");
		File.Delete(ServerFile);
		Do("tap Canvas/Gacha UseTicket");
		Do("wait 0");
		Assert.True(IsOpen("Canvas/Alert"));
		Assert.EndsWith("(209)", Shown("Canvas/Alert/Message"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Do("wait 0");
		Assert.Equal("Title", Engine.sceneName);
	}

	// Refusals the server gives a player whose Home shows stale values.
	[Fact]
	public void DrawRefusalsBecomeAlertsOrReports()
	{
		Support.Fresh();
		Play.NewPlayer("Stale");
		Server(p => p["coin"] = 30000);
		Play.Restart();
		Server(p => { p["coin"] = 0; p["tickets"] = 0; });
		Do("tap Canvas/Gacha UseCoin");
		Do("wait 0");
		Assert.Equal("コインが不足しています", Shown("Canvas/Alert/Message"));
		Assert.Equal("閉じる", Shown("Canvas/Alert/Label"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Do("tap Canvas/Gacha UseTicket");
		Do("wait 0");
		Assert.Equal("ルアーガチャチケットが\n不足しています", Shown("Canvas/Alert/Message"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Assert.True(IsOpen("Canvas/Gacha Ticket Dialog"));

		Server(AllLuresAtMax);
		Do("tap Canvas/Gacha UseCoin");
		Do("wait 0");
		Assert.Equal("すでにすべてのルアーが最高レベルになっています", Shown("Canvas/Report/Purchased/Report Body Text"));
	}

	[Fact]
	public void GachaButtonsFollowCoinTicketsAndMaxLevel()
	{
		Support.Fresh();
		Play.NewPlayer("Buttons");
		Func<string, bool> enabled = b => Commands.Find("Canvas/Gacha/" + b).GetComponent<Button>().interactable;
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.False(enabled("UseCoin"));
		Assert.True(enabled("UseTicket"));
		Server(p => { p["coin"] = 59999; p["tickets"] = 0; });
		Play.Restart();
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.True(enabled("UseCoin"));
		Assert.False(enabled("UseTicket"));
		Assert.Equal("30,000", Shown("Canvas/Gacha/Coin"));
		Server(p => { AllLuresAtMax(p); p["tickets"] = 3; });
		Play.Restart();
		Do("tap Canvas/Gacha ShowWithSound");
		Assert.False(enabled("UseCoin"));
		Assert.False(enabled("UseTicket"));
	}

	// A store receipt gives the order id and, by product, the item; it stays on the device until the server takes it.
	[Fact]
	public void ReceiptIsParsedAndKeptUntilSent()
	{
		Support.Fresh();
		Play.NewPlayer("Receipt");
		File.Delete(ServerFile);
		foreach (string product in new[] { "ITEM-STAR-5", "unknown.product" }) {
			string json = new JObject { ["orderId"] = "GPA.1", ["productId"] = product }.ToString(Newtonsoft.Json.Formatting.None);
			string receipt = new JObject { ["Payload"] = new JObject { ["json"] = json }.ToString(Newtonsoft.Json.Formatting.None) }.ToString(Newtonsoft.Json.Formatting.None);
			Do("tap Home OnPurchaseProcessed " + receipt);
			Do("wait 0.1");
		}
		JArray kept = (JArray)JObject.Parse(Helper.LoadStringFromLocal("receiptNote"))["receipts"];
		Assert.Equal(new[] { "ITEM-STAR-5/GPA.1", "ITEM-TICKET-001/GPA.1" }, kept.Select(r => r["itemId"] + "/" + r["receiptId"]));
		Assert.EndsWith("(209)", Shown("Canvas/Alert/Message"));
	}
}
