using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

// The "Home" scene: header and stars, fishing conditions, ranking panel, menu, lure selector, missions, stories,
// flavour voices, settings, notices, the tutorial and the alerts; BuildCommerce adds the shop, gacha, mail and rankings.
public static partial class HomeScene
{
	public static void Build()
	{
		RectTransform canvas = B.Rect(B.Add<CanvasScaler>(null, "Canvas"));
		canvas.gameObject.AddComponent<CanvasAdjuster>();
		// A root after the canvas: everything below the canvas starts before HomeController opens the prologue.
		HomeController home = B.Add<HomeController>(null, "Home");
		With<Tutorial>(home);
		With<CharacterUtil>(home);
		With<AdvBgUtil>(home);
		With<LureExpUtil>(home);

		RectTransform background = Part(canvas, "HomeBackground");
		FishingConditionPanel condition = B.Add<FishingConditionPanel>(background, "Condition");
		condition.panelMonth = Part(condition.transform, "Month");
		B.Add<Text>(condition.panelMonth, "Text");
		condition.panelWeather = B.Rect(B.Add<Image>(condition.transform, "Weather"));
		condition.panelTemperature = Part(condition.transform, "Temperature");
		B.Add<Text>(condition.panelTemperature, "Text");
		B.Add<Image>(condition.transform, "Panel Scenery");
		RectTransform ranking = Part(background, "Ranking");
		With<CurrentLureSd>(With<Animator>(B.Add<Image>(ranking, "LureSd")));
		With<CurrentOrder>(B.Add<Text>(ranking, "Order"));
		With<CurrentRecordWeight>(B.Add<Text>(ranking, "Weight"));
		With<Nickname>(B.Add<Text>(ranking, "Nickname"));

		HomeHeader header = B.Add<HomeHeader>(canvas, "Header");
		B.Add<Text>(B.Add<PlayerCoin>(header.transform, "Coin").transform, "Text");
		Transform exp = B.Add<PlayerExperience>(header.transform, "Experience").transform;
		Part(exp, "UserLevel Bar");
		B.Add<Text>(exp, "Player Exp");
		B.Add<Text>(exp, "Player Level");
		StarPanel stars = B.Add<StarPanel>(header.transform, "Stars");
		StarContainer container = B.Add<StarContainer>(stars.transform, "Container");
		container.template = Template(container.transform, "Star");
		With<_2dxFX_Shiny_Reflect>(With<Animator>(With<Star>(container.template)));
		With<ExtraStar>(B.Add<Text>(stars.transform, "Extra"));
		With<RecoveryTimeRemaining>(B.Add<Text>(stars.transform, "Recovery"));
		RecoveryTimeCounter counter = With<RecoveryTimeCounter>(stars);
		counter.OnNumOfStarsUpdated = new UnityEvent();
		counter.OnNumOfStarsUpdated.AddPersistentListener(stars.OnPlayerProfUpdated);
		home.OnPlayerProfUpdated = new UnityEvent();
		home.OnPlayerProfUpdated.AddPersistentListener(stars.OnPlayerProfUpdated);
		home.OnPlayerProfUpdated.AddPersistentListener(header.OnPlayerProfUpdated);

		RectTransform story = StoryView(canvas);
		MissionModeDialog mission = MissionDialog(canvas, story);
		RectTransform selector = LureSelector(canvas);

		RectTransform menu = Part(canvas, "Menu");
		Button play = MenuButton(menu, "Play");
		play.onClick.AddPersistentListener(home.StartFishing);
		Button lure = MenuButton(menu, "Lure");
		lure.onClick.AddPersistentListener(home.ShowLureSelectorDialog);
		Button missions = MenuButton(menu, "Missions");
		missions.onClick.AddPersistentListener(mission.ShowWithSound);
		RectTransform progress = B.Rect(With<Animator>(MenuButton(menu, "Progress")));
		RectTransform firstPlay = B.Rect(B.Add<Animator>(menu, "PlayArrow"));
		With<NewMailIcon>(B.Add<Animator>(menu, "NewMail"));

		SettingsDialogController settings = B.Add<SettingsDialogController>(canvas, "Settings");
		RectTransform main = Part(settings.transform, "Main");
		With<ResultDialogCover>(main).signature = "settings";
		Volume<SettingsDialogVolumeBgm>(main, "Bgm", settings.OnBgmVolumeChanged);
		Volume<SettingsDialogVolumeSe>(main, "Se", settings.OnSeVolumeChanged);
		Volume<SettingsDialogVolumeVoice>(main, "Voice", settings.OnVoiceVolumeChanged);
		With<SettingsDialogHandoverCode>(B.Add<Text>(main, "HandoverCode"));
		RectTransform opDesc = Part(settings.transform, "OpDesc");
		With<ResultDialogCover>(opDesc).signature = "opDesc";
		With<OpDescController>(opDesc).nextButton = B.Rect(B.Add<Button>(opDesc, "Next"));
		foreach (string page in new[] { "tap", "flick", "stroke" }) {
			With<OpDescPage>(Part(opDesc, page)).signature = page;
		}

		ServiceInformationController info = B.Add<ServiceInformationController>(canvas, "Info");
		Part(info.transform, "Panel");
		RectTransform notice = Template(info.transform, "Notice");
		With<ServiceInformationDialog>(notice);
		B.Add<Text>(Part(notice, "Content"), "Information Text");
		B.Add<Toggle>(notice, "Toggle");
		info.template = notice.gameObject;

		TutorialController tutorial = B.Add<TutorialController>(canvas, "Tutorial");
		tutorial.mask = B.Rect(MenuButton(tutorial.transform, "Mask"));
		tutorial.explanationTemplate = Template(tutorial.mask, "Explanation");
		With<Text>(tutorial.explanationTemplate);
		tutorial.btnMission = B.Rect(missions);
		tutorial.btnPlay = B.Rect(play);
		tutorial.btnLure = B.Rect(lure);
		tutorial.btnProgress = progress;
		tutorial.btnFirstPlay = firstPlay;
		tutorial.storyView = story;

		B.Add<IMobileInterstitialController>(canvas, "Interstitial");
		AlertBox alert = B.Add<AlertBox>(canvas, "Alert");
		alert.dialogText = B.Add<Text>(alert.transform, "Message");
		alert.btnLabelText = B.Add<Text>(alert.transform, "Label");
		alert.btnLabelImage = B.Add<Image>(alert.transform, "LabelImage");
		alert.extraButton = B.Rect(B.Add<CanvasGroup>(alert.transform, "Extra"));
		ConnectionErrorDialog error = B.Add<ConnectionErrorDialog>(canvas, "ConnectionError");
		error.dialog = alert;

		home.homeBackground = background;
		home.homeHeader = B.Rect(header);
		home.lureSelectorDialog = selector;
		home.serviceInformationController = info;
		home.nowConnecting = B.Add<NowConnecting>(canvas, "NowConnecting");
		home.messageBox = alert;
		home.connectionErrorDialog = error;
		home.rankingPanel = ranking;
		BuildCommerce(canvas, home);
	}

	static RectTransform LureSelector(RectTransform canvas)
	{
		RectTransform selector = Part(canvas, "LureSelector");
		With<LureSelectorDialog>(With<CanvasGroup>(selector));
		LureSelectorController controller = With<LureSelectorController>(selector);
		RectTransform profile = controller.lureProfile = Part(selector, "Profile");
		With<LureProfileController>(profile).portrait = B.Rect(B.Add<Image>(profile, "Portrait"));
		RectTransform gauge = Part(profile, "Lure Level Gauge");
		B.Add<Text>(gauge, "Step");
		Gauge(Part(gauge, "Gauge Base"));
		With<LureName>(B.Add<Image>(profile, "Name"));
		With<LureImage>(B.Add<Image>(profile, "Image"));
		With<LureDescription>(B.Add<Text>(profile, "Description"));
		With<LureFlavor>(B.Add<Text>(profile, "Flavor"));
		With<LureSkillLevel>(B.Add<Text>(profile, "SkillLevel"));
		Gauge(With<LureSkillLevelExp>(Part(profile, "SkillExp")).transform);

		LureSelectorContentSlider slider = B.Add<LureSelectorContentSlider>(selector, "Slider");
		With<FsmEventIgniter>(slider);
		SliderFsm.Wire(slider.gameObject, "LureSelector");
		slider.prevPageButton = Part(selector, "Prev");
		slider.nextPageButton = Part(selector, "Next");
		RectTransform page = Template(slider.transform, "Page");
		With<LureSelectorContent>(page);
		slider.template = page.gameObject;
		for (int i = 1; i <= 4; i++) {
			LureSelectorNode node = B.Add<LureSelectorNode>(page, "Node" + i);
			node.controller = selector.gameObject;
			With<Image>(node);
			B.Add<Image>(node.transform, "Image");
			B.Add<Image>(node.transform, "Focused");
			B.Add<Image>(node.transform, "Using");
		}
		return selector;
	}

	static MissionModeDialog MissionDialog(RectTransform canvas, RectTransform story)
	{
		MissionModeDialog dialog = B.Add<MissionModeDialog>(canvas, "Mission");
		Transform d = dialog.transform;
		With<MissionModeLureName>(B.Add<Image>(d, "LureName"));
		With<MissionModeNumberOfAchieved>(B.Add<Text>(d, "Achieved"));
		foreach (string tab in new[] { "missions", "stories", "flavors" }) {
			With<MissionViewButton>(B.Add<Button>(d, tab)).signature = tab;
		}

		MissionListView missions = B.Add<MissionListView>(d, "Missions");
		Scroll(missions);
		missions.template = Template(missions.transform, "Item");
		With<MissionListItem>(missions.template);
		B.Add<Text>(missions.template, "Mission Text");
		With<MissionListCategory>(B.Add<Image>(missions.template, "Category"));
		With<MissionListClearMark>(B.Add<Image>(missions.template, "ClearMark"));

		StoryListView stories = B.Add<StoryListView>(d, "Stories");
		stories.storyView = story;
		Scroll(stories);
		stories.template = Template(stories.transform, "Item");
		With<StoryButton>(With<Button>(With<StoryListItem>(stories.template)));
		B.Add<Text>(stories.template, "Story Text");

		FlavorListView flavors = B.Add<FlavorListView>(d, "Flavor List View");
		Scroll(flavors);
		flavors.template = Template(flavors.transform, "Item");
		FlavorListItem item = With<FlavorListItem>(flavors.template);
		Button button = B.Add<Button>(item.transform, "Button");
		With<FlavorVoiceButton>(button);
		button.onClick.AddPersistentListener(item.OnButtonPressed);
		Transform caption = With<FlavorVoiceCaption>(Part(item.transform, "Caption")).transform;
		B.Add<Text>(caption, "Flavor Text");
		B.Add<Image>(caption, "Unknown");
		return dialog;
	}

	static RectTransform StoryView(RectTransform canvas)
	{
		RectTransform story = Part(canvas, "StoryView");
		With<StoryModeDialog>(story).storyController = story;
		StoryModeController controller = With<StoryModeController>(story);
		controller.dialog = story;

		StoryModeBackground background = B.Add<StoryModeBackground>(story, "Background");
		background.template = Template(background.transform, "Bg");
		With<StoryModeBackgroundChanger>(With<Image>(background.template));
		StoryModePortrait portrait = B.Add<StoryModePortrait>(story, "Portrait");
		portrait.template = Template(portrait.transform, "Face");
		With<StoryModePortraitChanger>(With<Animator>(With<Image>(portrait.template)));

		StoryModeContentSlider slider = B.Add<StoryModeContentSlider>(story, "Slider");
		With<VerticalLayoutGroup>(slider);
		SliderFsm.Wire(slider.gameObject, "StoryModeContent");
		slider.storyController = story;
		slider.template = Template(slider.transform, "Paragraph");
		With<Text>(slider.template);
		With<LayoutElement>(slider.template).preferredHeight = 200f;
		controller.slider = B.Rect(slider);

		controller.namePlate = B.Rect(With<NamePlate>(B.Add<Text>(story, "NamePlate")));
		controller.naviArrow = B.Rect(With<NaviArrow>(B.Add<Animator>(story, "NaviArrow")));
		RectTransform region = Part(story, "Interaction Region");
		NextArrow next = With<NextArrow>(B.Add<Button>(Part(region, "Next Arrow"), "Button Next"));
		next.buttonExit = B.Rect(MenuButton(story, "Exit"));
		B.Add<Button>(region, "Button Prev");
		return story;
	}

	static RectTransform Part(Transform parent, string name)
	{
		return B.Rect(B.Node(parent, name).transform);
	}

	static RectTransform Template(Transform parent, string name)
	{
		RectTransform t = Part(parent, name);
		t.gameObject.SetActive(false);
		return t;
	}

	static T With<T>(Component c) where T : Component
	{
		return c.gameObject.AddComponent<T>();
	}

	static Button MenuButton(Transform parent, string name)
	{
		return With<Button>(B.Add<Image>(parent, name));
	}

	static void Scroll(Component view)
	{
		ScrollRect scroll = B.Add<ScrollRect>(view.transform, "Scroll");
		scroll.content = Part(scroll.transform, "Content");
	}

	static void Gauge(Transform gauge)
	{
		B.Add<Text>(gauge, "Ratio");
		Part(gauge, "Gauge Bar");
	}

	static void Volume<T>(Transform parent, string name, UnityAction<Slider> changed) where T : Component
	{
		Slider slider = B.Add<Slider>(parent, name);
		With<SliderTouch>(With<T>(slider));
		slider.onValueChanged.AddPersistentListener(v => changed(slider));
	}
}
