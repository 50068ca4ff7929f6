/*
 * Drives the Home scene through the Play helpers, with command strings ("tap <path> <message>",
 * "wait <seconds>") and direct SendMessage or onClick calls, then checks texts, sprites, sounds
 * and the PlayRecord and SoundController singletons. Each test begins with Support.Fresh, then
 * either NewPlayer alone for the tutorial path or Returning, which edits the server's player
 * record and restarts so the scene loads that record. Some tests restart part-way to check what
 * outlasts a restart, such as volumes and hidden notices. The small helpers read a sprite name,
 * collect components under a path and count the star animators last triggered "On".
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The Home scene, played as a signed-in player: taps are the messages the scene's buttons send.
public class HomeTests
{
	// A player past the first fishing (the device marked as the game marks it then); `edit` changes the server's
	// record of the player before the game is started again.
	static void Returning(Action<JObject> edit = null)
	{
		NewPlayer("Taro");
		// The tutorial state is stored before the restart, so the restarted game starts past the
		// tutorial instead of in the prologue.
		Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
		ServerPlayer(edit);
		// The edit only changes the server's record, so the game must start again for the scene to
		// load the edited values.
		Restart();
		// One second of play lets the restarted scene run before any test reads it.
		Do("wait 1");
	}

	// Lure 1's missions achieved.
	static Action<JObject> Achieved(params int[] missions) => p => p["missions"] = new JObject { ["1"] = new JArray(missions) };

	static string Sprite(string path) => At(path).GetComponent<Image>().sprite.name;
	/// <summary>
	/// Unity's GetComponentsInChildren also returns a component on the object at the path itself,
	/// and by default skips inactive children.
	/// </summary>
	static T[] All<T>(string path) => At(path).GetComponentsInChildren<T>();
	/// <summary>
	/// Sends the named message to the component's object through Engine.Run, the same way the
	/// scene's buttons call their handlers.
	/// </summary>
	static void Tap(Component c, string method) => Engine.Run(() => c.SendMessage(method));
	static void Click(string path) => Engine.Run(() => At(path).GetComponent<Button>().onClick.Invoke());
	/// <summary>
	/// Counts the lit stars. For example, a player with 7 energies has 7 animators whose last
	/// trigger is "On".
	/// </summary>
	static int StarsOn() => All<Animator>("Canvas/Header/Stars/Container").Count(a => a.lastTrigger == "On");
	static PlayRecord Record => PlayRecord.Instance;
	static SoundController Sound => SoundController.Instance;

	[Fact]
	public void HomeShowsThePlayersValues()
	{
		Support.Fresh();
		// The 12345 coins must show with a thousands separator as "12,345".
		Returning(p => { p["coin"] = 12345; p["energies"] = 7; });
		Assert.Equal("12,345", Text("Canvas/Header/Coin/Text"));
		Assert.Equal("1", Text("Canvas/Header/Experience/Player Level"));
		// Experience at zero is padded to six characters, leading spaces included.
		Assert.Equal("  0.0%", Text("Canvas/Header/Experience/Player Exp"));
		Assert.Equal(7, StarsOn());
		// One second after start, the five-minute recovery countdown reads somewhere between 4:00
		// and 4:59.
		Assert.Matches(@"^4:[0-5]\d$", Text("Canvas/Header/Stars/Recovery"));
		// The month number is followed by one of two time-of-day words.
		Assert.Matches(@"^\d+月 (朝|夕)$", Text("Canvas/HomeBackground/Condition/Month/Text"));
		Assert.EndsWith("℃", Text("Canvas/HomeBackground/Condition/Temperature/Text"));
		Assert.Equal("Taro", Text("Canvas/HomeBackground/Ranking/Nickname"));
		Assert.Equal("lure-sd01", Sprite("Canvas/HomeBackground/Ranking/LureSd"));
		// A player with no fishing record yet shows the placeholder weight.
		Assert.Equal("--- g", Text("Canvas/HomeBackground/Ranking/Weight"));
		Assert.Equal("bgm01", Sound.currentBgm);
	}

	[Fact]
	public void TutorialLeadsFromThePrologueToTheFirstFishing()
	{
		Support.Fresh();
		NewPlayer("Taro");
		// With no stored tutorial state, the new player opens in the prologue story.
		Do("wait 1");
		Assert.True(Shown("Canvas/StoryView"));
		Assert.Equal("執事", Text("Canvas/StoryView/NamePlate"));
		Do("tap Canvas/StoryView/Slider OnNextPageButtonPressed");
		Do("wait 0.5");
		// Two page turns reach the prologue's last page, where the navigation arrow's animator was
		// last triggered "Show".
		Do("tap Canvas/StoryView/Slider OnNextPageButtonPressed");
		Do("wait 0.5");
		Assert.Equal("Show", At("Canvas/StoryView/NaviArrow").GetComponent<Animator>().lastTrigger);
		Do("tap Canvas/StoryView OnCloseStoryViewButtonPressed");
		Do("wait 0.5");
		Assert.Equal("ようこそ！\nまずは一匹釣ってみましょう。", Text("Canvas/Tutorial/Mask/Explanation(Clone)"));
		Do("tap Canvas/Tutorial Next");
		Do("wait 0.5");
		Assert.Equal("ミッションを達成すると\nストーリーが開きます。", Text("Canvas/Tutorial/Mask/Explanation(Clone)"));
		// During the tutorial the Missions button only advances the explanation; the Mission panel
		// stays hidden.
		Click("Canvas/Tutorial/Mask/Missions(Clone)");
		Do("wait 0.5");
		Assert.False(Shown("Canvas/Mission"));
		Assert.Equal("ここでルアーを\n選べます。", Text("Canvas/Tutorial/Mask/Explanation(Clone)"));
		Click("Canvas/Tutorial/Mask/Lure(Clone)");
		Do("wait 0.5");
		Assert.Equal("準備ができたら\n釣りに出かけましょう！", Text("Canvas/Tutorial/Mask/Explanation(Clone)"));
		Click("Canvas/Tutorial/Mask/Play(Clone)");
		// Play leaves for InGame after a zero-second wait.
		Do("wait 0");
		Assert.Equal("InGame", Engine.sceneName);
		// The first fishing is set up with a body length of 420.
		Assert.Equal(420, Record.fishingCondition.bodyLength);
	}

	[Fact]
	public void StartFishingSpendsAStarOrOffersTheShop()
	{
		Support.Fresh();
		Returning();
		Do("tap Home StartFishing");
		Do("wait 0");
		Assert.Equal("01-g-01", Sound.lastVoice);
		// Starting to fish spends one star, leaving the returning player with 9.
		Assert.Equal(9, Record.playerProf.energies);
		Assert.Equal("InGame", Engine.sceneName);

		Support.Fresh();
		// Fresh resets everything, so this second run starts from a returning player with no
		// stars.
		Returning(p => p["energies"] = 0);
		Do("tap Home StartFishing");
		// With no stars the alert is already up with no wait, and its button offers to buy stars.
		Assert.Equal("スターが不足しています", Text("Canvas/Alert/Message"));
		Assert.Equal("スター購入", Text("Canvas/Alert/Label"));
		// Confirming that alert opens the shop's sale list.
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Assert.True(Shown("Canvas/Sale List Dialog"));
	}

	[Fact]
	public void LureSelectionChangesTheLureInUse()
	{
		Support.Fresh();
		// Adds lure 2 at level 3 and skill level 2 to the player's lures.
		Returning(p => ((JArray)p["lures"]).Add(JObject.FromObject(new { lureId = 2, level = 3, skillLevel = 2 })));
		Do("tap Home ShowLureSelectorDialog");
		Do("wait 0");
		Assert.True(Shown("Canvas/LureSelector"));
		// The third node shows the empty sprite because the player owns only two lures.
		Assert.Equal("lure-noitem", Sprite("Canvas/LureSelector/Slider/Page(Clone)/Node3"));
		Do("tap Canvas/LureSelector/Slider/Page(Clone)/Node3 OnFocused");
		Assert.Equal("lure-name01", Sprite("Canvas/LureSelector/Profile/Name"));
		Do("tap Canvas/LureSelector/Slider/Page(Clone)/Node2 OnFocused");
		Assert.Equal("lure-name02", Sprite("Canvas/LureSelector/Profile/Name"));
		Assert.Equal("lure-icon02", Sprite("Canvas/LureSelector/Profile/Image"));
		// The gauge reads current level over maximum level, here "3/25"; the skill reads "2/6".
		Assert.Equal("3/25", Text("Canvas/LureSelector/Profile/Lure Level Gauge/Step"));
		Assert.Equal("2/6", Text("Canvas/LureSelector/Profile/SkillLevel"));
		Assert.NotEmpty(Text("Canvas/LureSelector/Profile/Description"));
		Assert.NotEmpty(Text("Canvas/LureSelector/Profile/Flavor"));
		Do("tap Canvas/LureSelector OnLureSelected");
		// Selecting the lure is not enough: the record shows lure 2 only after the profile update
		// is requested.
		Do("tap Home RequestProfileUpdate");
		Assert.Equal(2, Record.playerProf.lureId);
		Assert.Equal("lure-sd02", Sprite("Canvas/HomeBackground/Ranking/LureSd"));
		Assert.False(Shown("Canvas/LureSelector"));
		Assert.Equal("bgm01", Sound.currentBgm);
	}

	[Fact]
	public void MissionListShowsTheCurrentLuresMissions()
	{
		// Fresh clears the state the earlier tests left behind.
		Support.Fresh();
		// Every lure but lure 2 at the top skill level: the ticket drawn below gives lure 2.
		Returning(p => {
			// Marks lure 1's mission 1 achieved within the same edit that replaces the lures.
			Achieved(1)(p);
			// Each listed lure is owned at skill level 6.
			p["lures"] = new JArray(new[] { 1, 3, 4, 5, 6, 7, 8 }.Select(id => JObject.FromObject(new { lureId = id, skillLevel = 6 })));
		});
		Do("tap Canvas/Mission ShowWithSound");
		Assert.True(Shown("Canvas/Mission"));
		Assert.Equal("bgm04", Sound.currentBgm);
		// Mission 1 is the only one of the 52 achieved.
		Assert.Equal("ミッション達成数  1/52", Text("Canvas/Mission/Achieved"));
		MissionListItem[] items = All<MissionListItem>("Canvas/Mission/Missions");
		// Only the achieved first mission gets the clear01 mark; the other two keep clear02.
		Assert.Equal(new[] { "mission-clear01", "mission-clear02", "mission-clear02" },
			items.Select(i => i.transform.Find("ClearMark").GetComponent<Image>().sprite.name));
		Assert.Equal("ブラックバスを釣る", items[0].transform.Find("Mission Text").GetComponent<Text>().text);
		Do("tap Canvas/Mission HideWithSound");
		Assert.False(Shown("Canvas/Mission"));

		// A lure just drawn, once selected, shows its own missions.
		Do("tap Canvas/Gacha UseTicket");
		// A zero-second wait lets the draw run before its report dialog is hidden.
		Do("wait 0");
		Do("tap Home HideGachaReportDialog");
		Do("tap Home ShowLureSelectorDialog");
		Do("wait 0");
		// Node2 is lure 2, the lure the ticket gave.
		Do("tap Canvas/LureSelector/Slider/Page(Clone)/Node2 OnFocused");
		Do("tap Canvas/LureSelector OnLureSelected");
		Do("tap Home RequestProfileUpdate");
		Do("tap Canvas/Mission ShowWithSound");
		Assert.Equal(2, Record.playerProf.lureId);
		// Lure 2 has no achieved missions, so all three of its marks are clear02.
		Assert.Equal(new[] { "mission-clear02", "mission-clear02", "mission-clear02" },
			All<MissionListItem>("Canvas/Mission/Missions").Select(i => i.transform.Find("ClearMark").GetComponent<Image>().sprite.name));
	}

	[Fact]
	public void StoryModePlaysAChapterAndClosesThroughTheAd()
	{
		Support.Fresh();
		// Achieving lure 1's mission 1 opens the first chapter.
		Returning(Achieved(1));
		Do("tap Canvas/Mission ShowWithSound");
		Do("tap Canvas/Mission ToStoryList");
		StoryListItem[] items = All<StoryListItem>("Canvas/Mission/Stories");
		Assert.Equal(new[] { "プロローグ", "ストーリー 第1話", "ストーリー 第2話" },
			items.Take(3).Select(i => i.transform.Find("Story Text").GetComponent<Text>().text));
		// The prologue and chapter 1 are open and chapter 2 is still locked.
		Assert.Equal(new[] { true, true, false }, items.Take(3).Select(i => i.GetComponent<Button>().interactable));
		// The second item is chapter 1.
		Tap(items[1], "OnButtonPressed");
		Assert.True(Shown("Canvas/StoryView"));
		Assert.Equal("story-bg01", Sprite("Canvas/StoryView/Background/Bg(Clone)"));
		string first = Text("Canvas/StoryView/NamePlate");
		Do("tap Canvas/StoryView/Slider OnNextPageButtonPressed");
		Do("wait 0.5");
		// After one page turn a face is shown and a chapter-1 voice is played.
		Assert.NotNull(At("Canvas/StoryView/Portrait/Face(Clone)"));
		Assert.StartsWith("01-01-", Sound.lastVoice);
		Do("tap Canvas/StoryView/Slider OnPrevPageButtonPressed");
		Do("wait 0.5");
		// Going back a page restores the speaker shown on the first page.
		Assert.Equal(first, Text("Canvas/StoryView/NamePlate"));
		Do("tap Canvas/StoryView OnCloseStoryViewButtonPressed");
		// Closing the story shows the interstitial, which is gone 0.1 seconds later along with the
		// story view.
		Assert.True(Shown("Canvas/Interstitial"));
		Do("wait 0.1");
		Assert.False(Shown("Canvas/Interstitial"));
		Assert.False(Shown("Canvas/StoryView"));
		// The Mission panel's music is playing again.
		Assert.Equal("bgm04", Sound.currentBgm);
	}

	[Fact]
	public void FlavourVoicesPlayOnceUnlocked()
	{
		Support.Fresh();
		Returning(Achieved(1, 2));
		Do("tap Canvas/Mission ShowWithSound");
		Do("tap Canvas/Mission ToFlavorList");
		FlavorListItem[] items = All<FlavorListItem>("Canvas/Mission/Flavor List View");
		// With missions 1 and 2 achieved, only the first of the two flavour items can be pressed.
		Assert.Equal(new[] { true, false }, items.Select(i => i.GetComponentInChildren<Button>().interactable));
		Tap(items[0], "OnButtonPressed");
		Assert.Equal("01-f-01", Sound.lastVoice);
		// Pressing it plays flavour voice 01-f-01 and fills in its caption.
		Assert.Equal("いっしょに釣れてうれしいな。", items[0].transform.Find("Caption/Flavor Text").GetComponent<Text>().text);
	}

	[Fact]
	public void SettingsKeepVolumesAndShowHowToPlay()
	{
		Support.Fresh();
		Returning();
		Do("tap Canvas/Settings ShowWithSound");
		// The handover code shown is the one stored locally, and it is never empty.
		Assert.Equal(Helper.LoadStringFromLocal("handover"), Text("Canvas/Settings/Main/HandoverCode"));
		Assert.NotEmpty(Text("Canvas/Settings/Main/HandoverCode"));
		// Each Drag sets its slider to the given value: 0.25 for music, 0.5 for voices.
		Do("tap Canvas/Settings/Main/Bgm Drag 0.25");
		Do("tap Canvas/Settings/Main/Voice Drag 0.5");
		Assert.Equal(0.25f, Sound.settings.volumeBgm);
		Do("tap Canvas/Settings OnOpenOpDescriptionPressed");
		// The how-to-play view opens on its first of three pages.
		Assert.Equal(new[] { true, false, false }, new[] { "tap", "flick", "stroke" }.Select(p => Shown("Canvas/Settings/OpDesc/" + p)));
		Do("tap Canvas/Settings/OpDesc OnNextButonPressed");
		// Two Next presses move to the third page.
		Do("tap Canvas/Settings/OpDesc OnNextButonPressed");
		Assert.Equal(new[] { false, false, true }, new[] { "tap", "flick", "stroke" }.Select(p => Shown("Canvas/Settings/OpDesc/" + p)));
		// A third Next closes the how-to-play view, bringing the main settings page back to full
		// alpha.
		Do("tap Canvas/Settings/OpDesc OnNextButonPressed");
		Assert.Equal(1f, At("Canvas/Settings/Main").GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0f, At("Canvas/Settings/OpDesc").GetComponent<CanvasGroup>().alpha);
		Do("tap Canvas/Settings HideWithSound");

		// The volumes must outlast the restart: the music slider reloads at 0.25 and the voice
		// volume at 0.5.
		Restart();
		Do("wait 1");
		Do("tap Canvas/Settings ShowWithSound");
		Assert.Equal(0.25f, At("Canvas/Settings/Main/Bgm").GetComponent<Slider>().value);
		Assert.Equal(0.5f, Sound.settings.volumeVoice);
	}

	[Fact]
	public void NoticesShowOneByOneUntilHidden()
	{
		Support.Fresh();
		Returning();
		string first = Text("Canvas/Info/Panel/Notice(Clone)/Content/Information Text");
		// Toggling before closing marks this notice not to be shown again.
		Do("tap Canvas/Info/Panel/Notice(Clone) SwitchToggle");
		Do("tap Canvas/Info/Panel/Notice(Clone) CloseDialog");
		Do("wait 0");
		// Closing one notice replaces it with the next one.
		Assert.NotEqual(first, Text("Canvas/Info/Panel/Notice(Clone)/Content/Information Text"));
		Do("tap Canvas/Info/Panel/Notice(Clone) CloseDialog");
		Do("wait 0");
		// After the second close no notices remain and the Info panel hides.
		Assert.False(Shown("Canvas/Info"));

		Restart();
		Do("wait 1");
		// After the restart only one notice is left, since the toggled one is not shown again.
		Assert.Single(All<ServiceInformationDialog>("Canvas/Info/Panel"));
		Do("tap Canvas/Info/Panel/Notice(Clone) SwitchToggle");
		Do("tap Canvas/Info/Panel/Notice(Clone) CloseDialog");
		// With that last notice also toggled and closed, asking for notices shows the report
		// dialog's "noInfo" cover.
		Do("tap Home ShowInformations");
		ReportDialogController report = HomeController.Instance.reportDialog;
		// An anchorMin.y below 1 is how the test tells the report dialog has moved into view.
		Assert.True(((RectTransform)report.transform).anchorMin.y < 1f);
		Assert.Equal(1f, report.GetComponentsInChildren<ResultDialogCover>().First(c => c.signature == "noInfo").GetComponent<CanvasGroup>().alpha);
		Do("tap Home HideNoInformationDialog");
		// Hiding moves the dialog back, to an anchorMin.y of 1 or more.
		Assert.False(((RectTransform)report.transform).anchorMin.y < 1f);
	}

	[Fact]
	public void StarsRecoverEveryFiveMinutesAndTheVideoAdGivesTen()
	{
		Support.Fresh();
		Returning(p => p["energies"] = 3);
		Assert.Equal(3, StarsOn());
		// Waiting one full recovery period recovers one star, taking 3 to 4.
		Do("wait " + RecoveryTimeCounter.LIMIT_SECONDS);
		Assert.Equal(1, Record.recoveredStars);
		Assert.Equal(4, StarsOn());
		Do("tap Canvas/Header/Stars OnMovieAdFinished");
		// The video ad adds 10 to the 4 stars: all 10 star slots light and the 4 left over show as
		// "+4".
		Assert.Equal(10, StarsOn());
		Assert.Equal("+4", Text("Canvas/Header/Stars/Extra"));
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		Support.Fresh();
		Returning();
		// Printed captures the log, and each link handler is expected to print an OpenURL line
		// with its address.
		Assert.Contains("OpenURL: http://www.studio.example/terms/", Printed(() => Do("tap Home OpenLegalDocument")));
		Assert.Contains("OpenURL: http://www.studio.example/license/", Printed(() => Do("tap Home OpenLicenseDocument")));
		Assert.Contains("OpenURL: http://www.studio.example/game-list/game0003/faq/", Printed(() => Do("tap Home OpenFaqDocument")));
		Assert.Contains("OpenURL: https://mobile.twitter.com/StudioAccount", Printed(() => Do("tap Home OpenTwitter")));
	}

	// The rules the scene rests on.

	[Fact]
	public void ServerRefusalsBecomeTheirAlerts()
	{
		Support.Fresh();
		Returning();
		// The server's stars are zeroed after the game has started, so the client still believes
		// it has stars and the server must refuse.
		ServerPlayer(p => p["energies"] = 0);
		Do("tap Home StartFishing");
		Do("wait 0");
		Assert.Equal("スターが不足しています", Text("Canvas/Alert/Message"));
		// The refusal becomes the same out-of-stars alert, with its extra part shown, and the
		// scene stays Home.
		Assert.Equal(1f, At("Canvas/Alert/Extra").GetComponent<CanvasGroup>().alpha);
		Assert.Equal("Home", Engine.sceneName);

		Support.Fresh();
		Returning();
		// Wiping the server's users removes the player, so the start request fails.
		Server(s => s["users"] = new JObject());
		Do("tap Home StartFishing");
		Do("wait 0");
		// That failure's alert ends with code 209, and confirming it returns to Title.
		Assert.EndsWith("(209)", Text("Canvas/Alert/Message"));
		Do("tap Canvas/Alert OnConfirmButtonPressed");
		Assert.Equal("Title", Engine.sceneName);
	}

	[Fact]
	public void SliderPagesMoveOnTheAutoMoveTimer()
	{
		Support.Fresh();
		Returning();
		Do("tap Home ShowLureSelectorDialog");
		Do("wait 0");
		Transform slider = At("Canvas/LureSelector/Slider").transform;
		float first = slider.position.x;
		// A Next press moves the slider left.
		Do("tap Canvas/LureSelector/Slider OnNextPageButtonPressed");
		Do("wait 0.5");
		float second = slider.position.x;
		Assert.True(second < first);
		// A second Next press leaves the position where the first one left it.
		Do("tap Canvas/LureSelector/Slider OnNextPageButtonPressed");
		Do("wait 0.5");
		Assert.Equal(second, slider.position.x);
		// A flick of 200 brings the slider back to its first position.
		Do("tap Canvas/LureSelector/Slider Flick 200");
		Do("wait 0.5");
		Assert.Equal(first, slider.position.x);
	}
}
