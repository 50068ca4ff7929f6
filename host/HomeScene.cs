/*
 * Assembles the Home scene's object tree in code. It makes a canvas root, then a separate "Home"
 * root carrying HomeController and its helper components, and under the canvas every panel, dialog
 * and template the Home scripts look up. The builders run in dependency order, so each object
 * exists before anything that stores a reference to it: the story view before the mission dialog,
 * both before the menu, and the menu before the tutorial. Home's fields are filled last, and then
 * BuildCommerce adds the rest. Buttons, sliders and events get their listeners here, and lists and
 * sliders get inactive templates from Template.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Make = Build;

// The "Home" scene: header and stars, fishing conditions, ranking panel, menu, lure selector, missions, stories,
// flavour voices, settings, notices, the tutorial and the alerts; BuildCommerce adds the shop, gacha, mail and rankings.
public static partial class HomeScene
{
	public static void Build()
	{
		// Adding CanvasScaler also adds the Canvas it requires, which gives the object a
		// RectTransform, so this root can be cast.
		RectTransform canvas = Make.Rect(Make.Add<CanvasScaler>(null, "Canvas"));
		canvas.gameObject.AddComponent<CanvasAdjuster>();
		// A root after the canvas: everything below the canvas starts before HomeController opens the prologue.
		HomeController home = Make.Add<HomeController>(null, "Home");
		// Tutorial, CharacterUtil, AdvBgUtil and LureExpUtil all sit on the same "Home" object as
		// HomeController.
		With<Tutorial>(home);
		With<CharacterUtil>(home);
		With<AdvBgUtil>(home);
		With<LureExpUtil>(home);

		RectTransform background = Part(canvas, "HomeBackground");
		FishingConditionPanel condition = Make.Add<FishingConditionPanel>(background, "Condition");
		condition.panelMonth = Part(condition.transform, "Month");
		Make.Add<Text>(condition.panelMonth, "Text");
		condition.panelWeather = Make.Rect(Make.Add<Image>(condition.transform, "Weather"));
		condition.panelTemperature = Part(condition.transform, "Temperature");
		Make.Add<Text>(condition.panelTemperature, "Text");
		Make.Add<Image>(condition.transform, "Panel Scenery");
		RectTransform ranking = Part(background, "Ranking");
		// The lure image carries an Animator and CurrentLureSd on the same object.
		With<CurrentLureSd>(With<Animator>(Make.Add<Image>(ranking, "LureSd")));
		With<CurrentOrder>(Make.Add<Text>(ranking, "Order"));
		With<CurrentRecordWeight>(Make.Add<Text>(ranking, "Weight"));
		With<Nickname>(Make.Add<Text>(ranking, "Nickname"));

		HomeHeader header = Make.Add<HomeHeader>(canvas, "Header");
		Make.Add<Text>(Make.Add<PlayerCoin>(header.transform, "Coin").transform, "Text");
		Transform exp = Make.Add<PlayerExperience>(header.transform, "Experience").transform;
		Part(exp, "UserLevel Bar");
		Make.Add<Text>(exp, "Player Exp");
		Make.Add<Text>(exp, "Player Level");
		StarPanel stars = Make.Add<StarPanel>(header.transform, "Stars");
		StarContainer container = Make.Add<StarContainer>(stars.transform, "Container");
		// The Star, Animator and shine effect are put on the inactive template itself, so every
		// copy of it has all three.
		container.template = Template(container.transform, "Star");
		With<_2dxFX_Shiny_Reflect>(With<Animator>(With<Star>(container.template)));
		With<ExtraStar>(Make.Add<Text>(stars.transform, "Extra"));
		With<RecoveryTimeRemaining>(Make.Add<Text>(stars.transform, "Recovery"));
		RecoveryTimeCounter counter = With<RecoveryTimeCounter>(stars);
		// Each event is replaced with a new UnityEvent before listeners are added, so it carries
		// only the ones added here. The stars refresh both when the recovery counter changes the
		// star count and when home updates the profile; the header listens only to home.
		counter.OnNumOfStarsUpdated = new UnityEvent();
		counter.OnNumOfStarsUpdated.AddPersistentListener(stars.OnPlayerProfUpdated);
		home.OnPlayerProfUpdated = new UnityEvent();
		home.OnPlayerProfUpdated.AddPersistentListener(stars.OnPlayerProfUpdated);
		home.OnPlayerProfUpdated.AddPersistentListener(header.OnPlayerProfUpdated);

		// The story view comes first because the mission dialog's story list needs it, and the
		// tutorial stores it later.
		RectTransform story = StoryView(canvas);
		MissionModeDialog mission = MissionDialog(canvas, story);
		RectTransform selector = LureSelector(canvas);

		RectTransform menu = Part(canvas, "Menu");
		// Each menu button is an Image with a Button on the same object; Play and Lure call home,
		// and Missions calls the mission dialog.
		Button play = MenuButton(menu, "Play");
		play.onClick.AddPersistentListener(home.StartFishing);
		Button lure = MenuButton(menu, "Lure");
		lure.onClick.AddPersistentListener(home.ShowLureSelectorDialog);
		Button missions = MenuButton(menu, "Missions");
		missions.onClick.AddPersistentListener(mission.ShowWithSound);
		// Progress and the play arrow get no click listener here; the tutorial keeps references to
		// them.
		RectTransform progress = Make.Rect(With<Animator>(MenuButton(menu, "Progress")));
		RectTransform firstPlay = Make.Rect(Make.Add<Animator>(menu, "PlayArrow"));
		With<NewMailIcon>(Make.Add<Animator>(menu, "NewMail"));

		SettingsDialogController settings = Make.Add<SettingsDialogController>(canvas, "Settings");
		RectTransform main = Part(settings.transform, "Main");
		// The settings pages are covers told apart by signature: "settings" on Main and "opDesc"
		// on the operation description.
		With<ResultDialogCover>(main).signature = "settings";
		// Each volume slider passes itself to its settings handler through the listener that
		// Volume adds.
		Volume<SettingsDialogVolumeBgm>(main, "Bgm", settings.OnBgmVolumeChanged);
		Volume<SettingsDialogVolumeSe>(main, "Se", settings.OnSeVolumeChanged);
		Volume<SettingsDialogVolumeVoice>(main, "Voice", settings.OnVoiceVolumeChanged);
		With<SettingsDialogHandoverCode>(Make.Add<Text>(main, "HandoverCode"));
		RectTransform opDesc = Part(settings.transform, "OpDesc");
		With<ResultDialogCover>(opDesc).signature = "opDesc";
		With<OpDescController>(opDesc).nextButton = Make.Rect(Make.Add<Button>(opDesc, "Next"));
		// The three description pages carry the signatures "tap", "flick" and "stroke" and sit
		// under opDesc next to its Next button.
		foreach (string page in new[] { "tap", "flick", "stroke" }) {
			With<OpDescPage>(Part(opDesc, page)).signature = page;
		}

		ServiceInformationController info = Make.Add<ServiceInformationController>(canvas, "Info");
		Part(info.transform, "Panel");
		// The notice is an inactive template holding the dialog, a text under "Content" and a
		// Toggle; info keeps its GameObject as the template.
		RectTransform notice = Template(info.transform, "Notice");
		With<ServiceInformationDialog>(notice);
		Make.Add<Text>(Part(notice, "Content"), "Information Text");
		Make.Add<Toggle>(notice, "Toggle");
		info.template = notice.gameObject;

		TutorialController tutorial = Make.Add<TutorialController>(canvas, "Tutorial");
		// The mask is itself an Image button, and the explanation template sits under it.
		tutorial.mask = Make.Rect(MenuButton(tutorial.transform, "Mask"));
		tutorial.explanationTemplate = Template(tutorial.mask, "Explanation");
		With<Text>(tutorial.explanationTemplate);
		// The tutorial stores the menu buttons built above and the story view, which is why it is
		// built after them.
		tutorial.btnMission = Make.Rect(missions);
		tutorial.btnPlay = Make.Rect(play);
		tutorial.btnLure = Make.Rect(lure);
		tutorial.btnProgress = progress;
		tutorial.btnFirstPlay = firstPlay;
		tutorial.storyView = story;

		Make.Add<IMobileInterstitialController>(canvas, "Interstitial");
		// The AlertBox fields point at children created here; the connection error dialog is a
		// separate object that uses this alert as its dialog.
		AlertBox alert = Make.Add<AlertBox>(canvas, "Alert");
		alert.dialogText = Make.Add<Text>(alert.transform, "Message");
		alert.btnLabelText = Make.Add<Text>(alert.transform, "Label");
		alert.btnLabelImage = Make.Add<Image>(alert.transform, "LabelImage");
		alert.extraButton = Make.Rect(Make.Add<CanvasGroup>(alert.transform, "Extra"));
		ConnectionErrorDialog error = Make.Add<ConnectionErrorDialog>(canvas, "ConnectionError");
		error.dialog = alert;

		// Home's fields are set only after every panel they refer to exists.
		home.homeBackground = background;
		home.homeHeader = Make.Rect(header);
		home.lureSelectorDialog = selector;
		home.serviceInformationController = info;
		// This NowConnecting is created under the canvas at the moment it is assigned.
		home.nowConnecting = Make.Add<NowConnecting>(canvas, "NowConnecting");
		home.messageBox = alert;
		home.connectionErrorDialog = error;
		home.rankingPanel = ranking;
		BuildCommerce(canvas, home);
	}

	static RectTransform LureSelector(RectTransform canvas)
	{
		// The selector object carries a CanvasGroup, the dialog and the controller together. Its
		// profile part shows one lure, and the slider below pages through the lures.
		RectTransform selector = Part(canvas, "LureSelector");
		With<LureSelectorDialog>(With<CanvasGroup>(selector));
		LureSelectorController controller = With<LureSelectorController>(selector);
		RectTransform profile = controller.lureProfile = Part(selector, "Profile");
		With<LureProfileController>(profile).portrait = Make.Rect(Make.Add<Image>(profile, "Portrait"));
		RectTransform gauge = Part(profile, "Lure Level Gauge");
		Make.Add<Text>(gauge, "Step");
		// Gauge adds a "Ratio" text and a "Gauge Bar" part; it is used here for the lure level and
		// for skill experience.
		Gauge(Part(gauge, "Gauge Base"));
		With<LureName>(Make.Add<Image>(profile, "Name"));
		With<LureImage>(Make.Add<Image>(profile, "Image"));
		With<LureDescription>(Make.Add<Text>(profile, "Description"));
		With<LureFlavor>(Make.Add<Text>(profile, "Flavor"));
		With<LureSkillLevel>(Make.Add<Text>(profile, "SkillLevel"));
		Gauge(With<LureSkillLevelExp>(Part(profile, "SkillExp")).transform);

		LureSelectorContentSlider slider = Make.Add<LureSelectorContentSlider>(selector, "Slider");
		With<FsmEventIgniter>(slider);
		// Wire takes the name "LureSelector", so its events are "Start LureSelector Auto Move
		// Timer" and "End LureSelector Auto Move". It runs on the live slider, not on the page
		// template.
		SliderFsm.Wire(slider.gameObject, "LureSelector");
		slider.prevPageButton = Part(selector, "Prev");
		slider.nextPageButton = Part(selector, "Next");
		RectTransform page = Template(slider.transform, "Page");
		With<LureSelectorContent>(page);
		slider.template = page.gameObject;
		// Each page template holds four nodes, Node1 to Node4. Each node has its own Image, three
		// child images and a controller field pointing back at the selector object.
		for (int i = 1; i <= 4; i++) {
			LureSelectorNode node = Make.Add<LureSelectorNode>(page, "Node" + i);
			node.controller = selector.gameObject;
			With<Image>(node);
			Make.Add<Image>(node.transform, "Image");
			Make.Add<Image>(node.transform, "Focused");
			Make.Add<Image>(node.transform, "Using");
		}
		return selector;
	}

	static MissionModeDialog MissionDialog(RectTransform canvas, RectTransform story)
	{
		MissionModeDialog dialog = Make.Add<MissionModeDialog>(canvas, "Mission");
		Transform d = dialog.transform;
		With<MissionModeLureName>(Make.Add<Image>(d, "LureName"));
		With<MissionModeNumberOfAchieved>(Make.Add<Text>(d, "Achieved"));
		// The tab buttons carry the signatures "missions", "stories" and "flavors". Each list view
		// below gets a scroll area and an inactive item template.
		foreach (string tab in new[] { "missions", "stories", "flavors" }) {
			With<MissionViewButton>(Make.Add<Button>(d, tab)).signature = tab;
		}

		MissionListView missions = Make.Add<MissionListView>(d, "Missions");
		Scroll(missions);
		missions.template = Template(missions.transform, "Item");
		With<MissionListItem>(missions.template);
		Make.Add<Text>(missions.template, "Mission Text");
		With<MissionListCategory>(Make.Add<Image>(missions.template, "Category"));
		With<MissionListClearMark>(Make.Add<Image>(missions.template, "ClearMark"));

		StoryListView stories = Make.Add<StoryListView>(d, "Stories");
		// The story list holds the story view that was built before this dialog.
		stories.storyView = story;
		Scroll(stories);
		stories.template = Template(stories.transform, "Item");
		With<StoryButton>(With<Button>(With<StoryListItem>(stories.template)));
		Make.Add<Text>(stories.template, "Story Text");

		FlavorListView flavors = Make.Add<FlavorListView>(d, "Flavor List View");
		Scroll(flavors);
		flavors.template = Template(flavors.transform, "Item");
		// FlavorListItem sits on the template itself, and the click of its child button calls that
		// item's OnButtonPressed.
		FlavorListItem item = With<FlavorListItem>(flavors.template);
		Button button = Make.Add<Button>(item.transform, "Button");
		With<FlavorVoiceButton>(button);
		button.onClick.AddPersistentListener(item.OnButtonPressed);
		// The caption holds the flavor text and an "Unknown" image.
		Transform caption = With<FlavorVoiceCaption>(Part(item.transform, "Caption")).transform;
		Make.Add<Text>(caption, "Flavor Text");
		Make.Add<Image>(caption, "Unknown");
		return dialog;
	}

	/// <summary>
	/// The story view object refers to itself: StoryModeDialog.storyController and
	/// StoryModeController.dialog both point at it.
	/// </summary>
	static RectTransform StoryView(RectTransform canvas)
	{
		RectTransform story = Part(canvas, "StoryView");
		With<StoryModeDialog>(story).storyController = story;
		StoryModeController controller = With<StoryModeController>(story);
		controller.dialog = story;

		// The background and the portrait each hold one inactive template carrying its changer
		// component.
		StoryModeBackground background = Make.Add<StoryModeBackground>(story, "Background");
		background.template = Template(background.transform, "Bg");
		With<StoryModeBackgroundChanger>(With<Image>(background.template));
		StoryModePortrait portrait = Make.Add<StoryModePortrait>(story, "Portrait");
		portrait.template = Template(portrait.transform, "Face");
		With<StoryModePortraitChanger>(With<Animator>(With<Image>(portrait.template)));

		StoryModeContentSlider slider = Make.Add<StoryModeContentSlider>(story, "Slider");
		With<VerticalLayoutGroup>(slider);
		// This is the same wiring as the lure selector, with event names built from
		// "StoryModeContent".
		SliderFsm.Wire(slider.gameObject, "StoryModeContent");
		slider.storyController = story;
		slider.template = Template(slider.transform, "Paragraph");
		With<Text>(slider.template);
		// Each paragraph copy asks for a preferred height of 200 within the slider's vertical
		// layout.
		With<LayoutElement>(slider.template).preferredHeight = 200f;
		controller.slider = Make.Rect(slider);

		controller.namePlate = Make.Rect(With<NamePlate>(Make.Add<Text>(story, "NamePlate")));
		controller.naviArrow = Make.Rect(With<NaviArrow>(Make.Add<Animator>(story, "NaviArrow")));
		RectTransform region = Part(story, "Interaction Region");
		// NextArrow sits on "Button Next" inside the interaction region and keeps the Exit button,
		// which is a direct child of the story view.
		NextArrow next = With<NextArrow>(Make.Add<Button>(Part(region, "Next Arrow"), "Button Next"));
		next.buttonExit = Make.Rect(MenuButton(story, "Exit"));
		Make.Add<Button>(region, "Button Prev");
		return story;
	}

	static RectTransform Part(Transform parent, string name)
	{
		// Part is a plain named child node, given as a RectTransform.
		return Make.Rect(Make.Node(parent, name).transform);
	}

	static RectTransform Template(Transform parent, string name)
	{
		// The template is deactivated as soon as it is made, so components added to it afterwards
		// do not wake until a copy is activated.
		RectTransform t = Part(parent, name);
		t.gameObject.SetActive(false);
		return t;
	}

	static T With<T>(Component c) where T : Component
	{
		// With adds to the given component's own object and returns the new component, so nested
		// calls stack several components on one object.
		return c.gameObject.AddComponent<T>();
	}

	static Button MenuButton(Transform parent, string name)
	{
		// A menu button is an Image with a Button added to the same object.
		return With<Button>(Make.Add<Image>(parent, name));
	}

	static void Scroll(Component view)
	{
		// The scroll area is a child "Scroll" ScrollRect, and its content is that child's own
		// "Content" node.
		ScrollRect scroll = Make.Add<ScrollRect>(view.transform, "Scroll");
		scroll.content = Part(scroll.transform, "Content");
	}

	static void Gauge(Transform gauge)
	{
		Make.Add<Text>(gauge, "Ratio");
		Part(gauge, "Gauge Bar");
	}

	static void Volume<T>(Transform parent, string name, UnityAction<Slider> changed) where T : Component
	{
		Slider slider = Make.Add<Slider>(parent, name);
		With<SliderTouch>(With<T>(slider));
		// The listener ignores the new value v and hands over the slider, so the handler reads the
		// value from the slider.
		slider.onValueChanged.AddPersistentListener(v => changed(slider));
	}
}
