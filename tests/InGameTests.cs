/*
 * Plays the fishing scene reached from Home's Play button. ToInGame sets up a new player, with or
 * without the tutorial state, and taps Play. Fish keeps touching the igniter of every flick target
 * until the result score has text or a message box appears. CloseResult taps through the result
 * pages until the scene leaves InGame. Coin reads the coin container on the direction controller,
 * so the coin expectations are sums of per-target amounts and special-action amounts. Every loop
 * has a bound of 100, 200 or 5 rounds, so a stuck scene ends the test instead of hanging it.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The fishing: a player taps Play at Home, touches the armed cells, and closes the result dialog.
public class InGameTests
{
	const string Dialog = "Canvas/FishingResultDialog";

	// A new player (or one past the tutorial) taps Play at Home.
	static void ToInGame(bool firstFishing)
	{
		// The tutorial state is stored before NewPlayer, so the game starts past the tutorial.
		if (!firstFishing) {
			Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
		}
		NewPlayer("Taro");
		Do("tap Home StartFishing");
		Do("wait 0.5");
	}

	// The player touches every armed cell (as "tap <cell>/Igniter Touch" does); returns how many.
	static int TouchArmedCells()
	{
		FlickTarget[] targets = At("Canvas/FlickTargetMaker").GetComponentsInChildren<FlickTarget>();
		foreach (FlickTarget target in targets) {
			// The igniter to touch is found through the target's parent.
			TargetIgniter cell = target.transform.parent.GetComponentInChildren<TargetIgniter>();
			Engine.Run(() => cell.SendMessage("Touch"));
		}
		Do("wait 0.5");
		// Returns the number of targets found before touching; touching none returns 0.
		return targets.Length;
	}

	static void UntilTargets()
	{
		// Waits at most 100 steps of 0.1 seconds, 10 seconds in all, for targets to appear.
		for (int i = 0; i < 100 && At("Canvas/FlickTargetMaker").GetComponentsInChildren<FlickTarget>().Length == 0; i++) {
			Do("wait 0.1");
		}
	}

	// Plays until the result dialog (or an alert) is up, touching every target; returns the targets touched.
	static int Fish()
	{
		int touched = 0;
		// An empty score text means the result dialog has not been filled in yet.
		for (int i = 0; i < 200 && Text(Dialog + "/DialogMover/Result/Score") == "" && !Shown("Canvas/MessageBox"); i++) {
			touched += TouchArmedCells();
		}
		Do("wait 0.5");
		return touched;
	}

	// Closes the result dialog page by page until Home is loaded; returns the pages seen.
	static int CloseResult()
	{
		int pages = 0;
		// Allows at most five pages.
		for (; pages < 5 && Engine.sceneName == "InGame"; pages++) {
			Do("tap " + Dialog + " OnCloseResultButtonPressed");
			Do("wait 0.5");
		}
		return pages;
	}

	static int MissionCoin()
	{
		// Sums the p value of every achieved mission.
		return PlayRecord.Instance.achievedMissions.Sum(m => m.p);
	}

	static int Coin()
	{
		return DirectionController.Instance.GetComponent<CoinContainer>().coin;
	}

	static float Page(string name)
	{
		return At(Dialog + "/DialogMover/" + name).GetComponent<CanvasGroup>().alpha;
	}

	[Fact]
	public void TheFirstFishingIsTheTutorialWithoutTimerAndEndsIt()
	{
		Support.Fresh();
		ToInGame(true);
		UntilTargets();
		Assert.Equal(5, Coin());	// "Tut:01" came first and reported its action
		Do("wait 8");
		Assert.True(DirectionController.Instance.succeeded);
		Assert.NotEmpty(At("Canvas/FlickTargetMaker").GetComponentsInChildren<FlickTarget>());
		int touched = Fish();
		// Adds 2 coins per target touched to three times 5. For example, 6 targets touched give 15
		// + 12 = 27.
		Assert.Equal(3 * 5 + 2 * touched, Coin());
		Assert.Equal("EndFirstFishing", Helper.StoredTurorialState.progress);	// the result is sent: quitting now keeps it
		// The first fishing closes in two pages and ends at Home with the tutorial finished.
		Assert.Equal(2, CloseResult());
		Assert.Equal("Home", Engine.sceneName);
		Assert.True(Tutorial.Instance.EndFirstFishing());
		Assert.Equal("bgm01", SoundController.Instance.currentBgm);
	}

	[Fact]
	public void FishingPlaysScenesFlicksAndCutIns()
	{
		Support.Fresh();
		ToInGame(false);
		// The server has already spent one star, leaving 9.
		Assert.Equal(9, ServerPlayer()["energies"].Value<int>());
		Assert.Equal("01-r-01", SoundController.Instance.lastVoice);
		int touched = Fish();
		Assert.True(DirectionController.Instance.succeeded);
		// 2 coins a target; cut-ins 01-06 and the shoal's background b02_2 from the SpecialActionCoin master.
		Assert.Equal(2 * touched + 10 + 10 + 10 + 20 + 20 + 30 + 10, Coin());
		Assert.Equal("ingamebg-02", At("Canvas/Background/BackgroundImage(Clone)").GetComponent<Image>().sprite.name);
		Assert.Equal("portrait-01", At("Canvas/CutType4/Girl/Character").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void TheResultIsSavedSentShownAndHomeShowsIt()
	{
		Support.Fresh();
		ToInGame(false);
		int before = ServerPlayer()["coin"].Value<int>();
		Fish();
		JObject player = ServerPlayer();
		// The server's coins grow by the scene's coins plus the coins of the achieved missions.
		Assert.Equal(before + Coin() + MissionCoin(), player["coin"].Value<int>());
		// After a completed send, the local saved-result slot holds "N/A".
		Assert.Contains("\"N/A\"", Helper.LoadStringFromLocal(Helper.tagFishingResultSaving));
		Assert.Equal("fish-B", At(Dialog + "/DialogMover/Result/Fish").GetComponent<Image>().sprite.name);
		Assert.EndsWith(" cm", Text(Dialog + "/DialogMover/Result/BodyLength"));
		Assert.EndsWith(" g", Text(Dialog + "/DialogMover/Result/Weight"));
		Assert.Equal(PlayRecord.Instance.lastRecord.score.ToString("#,0"), Text(Dialog + "/DialogMover/Result/Score"));
		Assert.Equal("30", Text(Dialog + "/DialogMover/Result/AcquiredExp"));
		Assert.Equal(Coin().ToString(), Text(Dialog + "/DialogMover/Result/Coin"));
		// Gives the total coin view a second to settle before comparing it with the server's
		// total.
		Do("wait 1");
		Assert.Equal(player["coin"].Value<int>().ToString("#,0"), Text(Dialog + "/DialogMover/Result/CoinView/Total"));
		Assert.Equal(2, CloseResult());
		Assert.Equal("Home", Engine.sceneName);
		// Home's header and the player's experience of 30 show the saved result.
		Assert.Equal(player["coin"].Value<int>().ToString("#,0"), Text("Canvas/Header/Coin/Text"));
		Assert.Equal(30, PlayRecord.Instance.playerProf.exp);
	}

	[Fact]
	public void AFailedSendIsKeptAndSentOnTheNextStart()
	{
		Support.Fresh();
		ToInGame(false);
		string server = Environment.GetEnvironmentVariable("LUREGIRLS_SERVER");
		// Pointing the server at a new empty folder makes the send fail; the real value is
		// restored before the next start.
		Environment.SetEnvironmentVariable("LUREGIRLS_SERVER", Support.NewFolder());
		Fish();
		int coin = Coin();
		Assert.True(Shown("Canvas/MessageBox"));
		// The failed result stays in the local slot, which still holds the condition id.
		Assert.Contains(PlayRecord.Instance.fishingCondition.conditionId, Helper.LoadStringFromLocal(Helper.tagFishingResultSaving));
		Environment.SetEnvironmentVariable("LUREGIRLS_SERVER", server);
		int before = ServerPlayer()["coin"].Value<int>();
		Do("tap Canvas/MessageBox OnConfirmButtonPressed");
		Do("wait 1");
		Do("tap Title LoadAccount");
		UntilHome();
		JObject player = ServerPlayer();
		// The kept result is sent at the next start: its coins arrive, plus 100 for each of lure
		// 1's achieved missions.
		Assert.Equal(before + coin + 100 * player["missions"]["1"].Count(), player["coin"].Value<int>());
		Assert.Contains("\"N/A\"", Helper.LoadStringFromLocal(Helper.tagFishingResultSaving));
	}

	[Fact]
	public void Flicks_TouchingAllInTimeAddsTwoCoinsATarget_TheGaugeRunningOutFails()
	{
		Support.Fresh();
		ToInGame(false);
		UntilTargets();
		// Touching all three targets in time earns 2 coins each, 6 in all, and counts as a
		// success.
		Assert.Equal(3, TouchArmedCells());
		Assert.Equal(6, Coin());
		Assert.True(DirectionController.Instance.succeeded);
		UntilTargets();
		// By the next set of targets, 10 more coins make 16.
		Assert.Equal(16, Coin());
		// Touching nothing for 6.1 seconds empties the timer gauge and fails the flick.
		Do("wait 6.1");
		Assert.False(DirectionController.Instance.succeeded);
		Assert.Equal(0f, At("Canvas/TimerGauge/Gauge").transform.localScale.x);
		TouchArmedCells();
		// Touches after the failure add no coins.
		Assert.Equal(16, Coin());
		Fish();
		// A failed fishing records the condition's failure body length.
		Assert.Equal(PlayRecord.Instance.fishingCondition.bodyLengthOnFailed, PlayRecord.Instance.lastRecord.bodyLength);
	}

	[Fact]
	public void Stars_TimeAtFullStarsEarnsNothing_TheStarSpentStartsAFreshTimer()
	{
		Support.Fresh();
		Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
		NewPlayer("Taro");
		// Ten minutes at full stars, before the star is spent, earn no extra stars.
		Do("wait 600");
		Do("tap Home StartFishing");
		Do("wait 0.5");
		Fish();
		CloseResult();
		Do("wait 1");
		Assert.Equal("Home", Engine.sceneName);
		Assert.Equal(9, PlayRecord.Instance.playerProf.energies + PlayRecord.Instance.recoveredStars);
		// The timer restarts at 5:00 when the star is spent, so after the fishing it reads under
		// five minutes.
		Assert.StartsWith("4:", Text("Canvas/Header/Stars/Recovery"));	// 5:00 from the star spent, less the fishing
	}

	[Fact]
	public void SpecialActions_CoinIsMultipliedByTheLureSkillFactor()
	{
		Support.Fresh();
		NewPlayer("Taro");
		// The lure's skill level is raised to 3 before the restart.
		ServerPlayer(p => p["lures"][0]["skillLevel"] = 3);
		Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
		Restart();
		Do("tap Home StartFishing");
		Do("wait 0.5");
		UntilTargets();
		TouchArmedCells();
		Assert.Equal(7, Coin());
		UntilTargets();
		// The step that added 10 coins at the default skill adds 12 here.
		Assert.Equal(7 + 12, Coin());
	}

	[Fact]
	public void ResultPages_GoThroughMissionsAndLevelUpsBeforeHome()
	{
		Support.Fresh();
		NewPlayer("Taro");
		// With both at 90, the 30 experience of one fishing is enough to raise both levels.
		ServerPlayer(p => { p["exp"] = 90; p["lures"][0]["exp"] = 90; });
		Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
		Do("tap Home StartFishing");
		Do("wait 0.5");
		Fish();
		Assert.Equal(1f, Page("Result"));
		// The pages come in order: result, then missions, then level up.
		Do("tap " + Dialog + " OnCloseResultButtonPressed");
		Assert.Equal(1f, Page("Missions"));
		Assert.Equal(0f, Page("Result"));
		Assert.Contains("ミッション", Text(Dialog + "/DialogMover/Missions/MissionDetail/Detail(Clone)"));
		Do("tap " + Dialog + " OnCloseResultButtonPressed");
		Assert.Equal(1f, Page("LevelUp"));
		Assert.Equal("プレイヤーレベル Lv.2 !!", Text(Dialog + "/DialogMover/LevelUp/PlayerLevelUp/Description"));
		Assert.Equal("ルアーレベル Lv.2 !!", Text(Dialog + "/DialogMover/LevelUp/LureLevelUp/Description"));
		// One more close leaves the level-up page for Home.
		Assert.Equal(1, CloseResult());
		Assert.Equal("Home", Engine.sceneName);
	}
}
