/*
 * The tests drive the scenes through Play's command strings and read results back from UI objects,
 * the server's JSON file and local storage through Helper. The private helpers set up what an
 * earlier session would have left behind: LeaveUnsent writes a pending server entry, a saved
 * fishing result and a cached receipt; PaidOrder completes a store purchase and returns its order
 * id; BackdateCriterion moves the stored recovery start back. These are run inside Restart's
 * whileAway callback, while the game is closed, so that Boot and Title find them on the next
 * start.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The Boot and Title scenes, played as a player does, then the Title rules.
public class TitleTests
{
	// A result and a receipt left unsent when the game closed.
	static void LeaveUnsent(string conditionId, bool pendingOnServer, string orderId)
	{
		if (pendingOnServer) {
			// With this entry the later-start test counts the saved 120 coins; without it, as in
			// AResultAlreadySettledIsDroppedAndTheGameGoesOn, the coin stays at 1000.
			ServerPlayer(p => p["pending"][conditionId] = 450);
		}
		// Split on '"', this text gives "{", "conditionId", ":", then the id as the fourth piece,
		// which the tests check at index 3 to see it replaced by N/A.
		Helper.SaveStringToLocal(Helper.tagFishingResultSaving, "{\"conditionId\":\"" + conditionId + "\",\"isSucceeded\":true,\"lureId\":1,\"coin\":120}");
		if (orderId != null) {
			Helper.CacheReceipt("ITEM-STAR-5", orderId);
		}
	}

	// An order the store completed, whose answer never reached the server.
	static string PaidOrder()
	{
		string orderId = null;
		InAppPurchaseModule.Purchaser.Instance.paid = true;
		// The callback's string is parsed three times: its Payload field is itself JSON, whose
		// json field is JSON again holding orderId. The id is returned after BuyConsumable, so it
		// relies on the listener having run by then.
		InAppPurchaseModule.Purchaser.Instance.cb.AddListener(r => orderId = (string)JObject.Parse((string)JObject.Parse((string)JObject.Parse(r)["Payload"])["json"])["orderId"]);
		InAppPurchaseModule.Purchaser.Instance.BuyConsumable("ITEM-STAR-5");
		return orderId;
	}

	static void BackdateCriterion(int minutes)
	{
		// The time is stored as the text of DateTime.ToBinary, taken from UnbiasedTime minus the
		// given minutes; the stars counted on the next start follow from it.
		Helper.SaveStringToLocal("criterionTime", UnbiasedTime.Instance.Now().AddMinutes(-minutes).ToBinary().ToString());
	}

	[Fact]
	public void BootShowsProcessingStartsTimersAndLoadsTitle()
	{
		Support.Fresh();
		Scenes.Register();
		Engine.LoadScene("Boot");
		Do("wait 0");
		Assert.True(Shown("Boot/NowConnecting"));
		Assert.NotNull(GameObject.Find("Safety Timer"));
		Assert.NotNull(GameObject.Find("Oneday Timer"));
		Do("wait 0.3");
		Assert.Equal("Title", Engine.sceneName);
		Assert.NotNull(GameObject.Find("ParseInitializer"));
	}

	[Fact]
	public void FirstStartCreatesAnAccountWithTheNicknameTyped()
	{
		Support.Fresh();
		StartAtTitle();
		Do("tap Title LoadAccount");
		Do("wait 1");
		Assert.True(Shown("Title/Background/PlayerNameBox"));
		InputField field = At("Title/Background/PlayerNameBox/Nickname").GetComponent<InputField>();
		// The second blank mixes ordinary spaces with an ideographic space; each blank keeps the
		// name box open and leaves the server with no player.
		foreach (string blank in new[] { "", " 　 " }) {
			Engine.Run(() => field.Type(blank));
			Do("tap Title OnNicknameOkButtonPressed");
			Do("wait 1");
			Assert.True(Shown("Title/Background/PlayerNameBox"));
			Assert.Null(ServerPlayer());
		}
		// The typed text has spaces around Taro; the field and every stored copy show Taro without
		// them.
		Do("type Title/Background/PlayerNameBox/Nickname  Taro ");
		Assert.Equal("Taro", Text("Title/Background/PlayerNameBox/Nickname/Text"));
		Do("tap Title OnNicknameOkButtonPressed");
		UntilHome();
		Assert.Equal("Home", Engine.sceneName);
		Assert.Equal("Taro", PlayRecord.Instance.playerProf.nickname);
		Assert.Equal("Taro", (string)ServerPlayer()["nickname"]);
		Assert.Equal("Taro", Helper.LoadStringFromLocal("nickname"));
		Assert.Equal(8, Helper.LoadStringFromLocal("handover").Length);
	}

	[Fact]
	public void LaterStartSignsInRecoversStarsAndSendsWhatWasLeft()
	{
		Support.Fresh();
		NewPlayer("Taro");
		ServerPlayer(p => p["energies"] = 4);
		string orderId = PaidOrder();
		Restart(() => {
			LeaveUnsent("c1", true, orderId);
			BackdateCriterion(17);
		});
		Assert.Equal("Home", Engine.sceneName);
		// Signing in again on the same device adds no second account on the server.
		Assert.Single(Server()["users"]);
		Assert.Equal(3, PlayRecord.Instance.recoveredStars);
		Assert.Equal(4 + 5, (int)ServerPlayer()["energies"]);
		Assert.Equal(1000 + 120 + 3 * 100, PlayRecord.Instance.playerProf.coin);
		// The saved result is replaced by N/A and the receipt note emptied, so neither is sent
		// again on a later start.
		Assert.Equal("N/A", Helper.LoadStringFromLocal(Helper.tagFishingResultSaving).Split('"')[3]);
		Assert.Equal("{\"receipts\":[]}", Helper.LoadStringFromLocal("receiptNote"));
		Assert.Equal("EndFirstFishing", Helper.StoredTurorialState.progress);
	}

	[Fact]
	public void HandoverMovesTheAccountToAnotherDeviceOnce()
	{
		Support.Fresh();
		NewPlayer("Taro");
		ServerPlayer(p => p["coin"] = 4321);
		string code = Helper.LoadStringFromLocal("handover");
		HandOver(code);
		Assert.Equal("Home", Engine.sceneName);
		Assert.Equal("Taro", PlayRecord.Instance.playerProf.nickname);
		Assert.Equal(4321, PlayRecord.Instance.playerProf.coin);
		string fresh = Helper.LoadStringFromLocal("handover");
		Assert.NotEqual(code, fresh);
		// The new code is saved both locally and on the server's account; the old one is refused
		// with code 920 on the second try.
		Assert.Equal(fresh, (string)((JProperty)Server()["users"].First).Value["handoverCode"]);
		Assert.Equal("EndFirstFishing", Helper.StoredTurorialState.progress);
		HandOver(code);
		Assert.Equal("Title", Engine.sceneName);
		Assert.Contains("(920)", Text("Title/ConnectionErrorDialog/AlertBox/Message"));
	}

	// The player types the code on a new device.
	static void HandOver(string code)
	{
		Engine.Quit();
		Engine.Reset();
		// Only the data folder is replaced, so the device is new while the server and its account
		// stay.
		Environment.SetEnvironmentVariable("LUREGIRLS_DATA", Support.NewFolder());
		StartAtTitle();
		Do("tap Title EnterHandoverCode");
		Do("wait 0");
		Assert.True(Shown("Title/Background/HandoverCodeBox"));
		Do("type Title/Background/HandoverCodeBox/HandoverCode " + code);
		Do("tap Title OnHandoverOkButtonPressed");
		UntilHome();
	}

	[Fact]
	public void TheTextPopupAdClosesItsUnderlayOnTheFirstTitleOnly()
	{
		Support.Fresh();
		string output = Printed(StartAtTitle);
		Assert.Contains("Closed:SpotId", output);
		Assert.Equal(1, PlayRecord.Instance.textPopupDisplayed);
		Assert.False(Shown("Title/Mask"));
		Engine.LoadScene("Title");
		Do("wait 0");
		// On the second Title of the same run, no ad component is added.
		Assert.Null(At("Title").GetComponent<IMobileTextPopupAd>());
	}

	[Fact]
	public void ARefusedCallShowsTheServerMessageAndTheButtonGoesBackToTitle()
	{
		Support.Fresh();
		StartAtTitle();
		Do("tap Title EnterHandoverCode");
		Do("type Title/Background/HandoverCodeBox/HandoverCode WRONG123");
		Do("tap Title OnHandoverOkButtonPressed");
		Do("wait 0.2");
		Assert.True(Shown("Title/ConnectionErrorDialog/AlertBox"));
		Assert.Equal("引き継ぎコードが正しくないか、\n使用済みです\n(920)", Text("Title/ConnectionErrorDialog/AlertBox/Message"));
		Assert.Equal("タイトルへ", Text("Title/ConnectionErrorDialog/AlertBox/OK/Label"));
		Do("tap Title/ConnectionErrorDialog/AlertBox OnConfirmButtonPressed");
		Do("wait 0.2");
		Assert.Equal("Title", Engine.sceneName);
		Assert.False(Shown("Title/ConnectionErrorDialog/AlertBox"));
		// The null-coalescing treats a missing text the same as an empty one.
		Assert.Equal("", Text("Title/ConnectionErrorDialog/AlertBox/Message") ?? "");
	}

	[Fact]
	public void ThePushPluginsDeviceTokenIsKept()
	{
		Support.Fresh();
		StartAtTitle();
		Do("tap LogPush DeviceToken abc");
		Do("tap LogPush ReceiveCustomField {\"k\":1}");
		Assert.Equal("abc", LogPush.GetDeviceToken());
		Assert.Equal("{\"k\":1}", LogPush.CustomeField);
	}

	// Rules: the phase order, the error codes, the recovery arithmetic

	[Fact]
	public void TheReceiptIsSentBeforeTheResultAndBothBeforeHome()
	{
		Support.Fresh();
		NewPlayer("Taro");
		string orderId = PaidOrder();
		string output = Printed(() => Restart(() => LeaveUnsent("c1", true, orderId)));
		// Each key marks one request in the printed output; a missing key gives -1 and fails the
		// ordering check, whose message shows the whole output.
		int profile = output.IndexOf("\"movieLimit\""), receipt = output.IndexOf("\"purchased\""), result = output.IndexOf("\"detailedScore\"");
		Assert.True(profile >= 0 && profile < receipt && receipt < result, output);
		Assert.Equal("Home", Engine.sceneName);
	}

	[Fact]
	public void AResultAlreadySettledIsDroppedAndTheGameGoesOn()
	{
		Support.Fresh();
		NewPlayer("Taro");
		Restart(() => LeaveUnsent("settled", false, null));
		Assert.Equal("Home", Engine.sceneName);
		Assert.Equal(1000, PlayRecord.Instance.playerProf.coin);
		Assert.Equal("N/A", Helper.LoadStringFromLocal(Helper.tagFishingResultSaving).Split('"')[3]);
	}

	[Fact]
	public void AnUnknownAccountGetsTheConnectionMessage()
	{
		Support.Fresh();
		NewPlayer("Taro");
		// Without the file the server no longer knows the account, so the start stops on Title
		// with code 101 and the connecting indicator hidden.
		File.Delete(ServerFile);
		Restart();
		Assert.Equal("Title", Engine.sceneName);
		Assert.EndsWith("再度アクセスしてください\n(101)", Text("Title/ConnectionErrorDialog/AlertBox/Message"));
		Assert.False(Shown("Title/NowConnecting"));
	}

	/// <summary>
	/// Rows: 17 minutes is 3 × 5 + 2; at 57 minutes, 11 stars would fit the time but only 10 - 4 =
	/// 6 fit the cap, and the 2 minutes of 57 mod 5 remain; at 10 energies nothing is counted and
	/// all 60 minutes stay; 4 minutes is short of one star.
	/// </summary>
	[Theory]
	[InlineData(4, 17, 3, 2)]	// one star per 5 minutes, the 2 minutes left carry over
	[InlineData(4, 57, 6, 2)]	// up to 10 with the energies
	[InlineData(10, 60, 0, 60)]	// full: nothing counted, the time is kept
	[InlineData(0, 4, 0, 4)]
	public void StarsRecoveredWhileAway(int energies, int minutesAway, int recovered, int minutesLeft)
	{
		Support.Fresh();
		NewPlayer("Taro");
		ServerPlayer(p => p["energies"] = energies);
		Restart(() => BackdateCriterion(minutesAway));
		Assert.Equal(recovered, PlayRecord.Instance.recoveredStars);
		Assert.Equal(minutesLeft, (int)SafetyTimer.Instance.GetElapsedTime().TotalMinutes);
	}
}
