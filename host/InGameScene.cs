/*
 * Assembles the InGame scene in code. A canvas holds the background, the shoal, the fish
 * silhouette, the flick cells, the timer gauge, each direction and tutorial lesson, and the result
 * dialog, while Tutorial, CharacterUtil, DirectionController and the "Game Controller" are root
 * objects. DirectionController gets a reference to every direction it plays, and FlickTargetMaker
 * and GameController point at each other. GameController then walks its script, sending "x:" steps
 * to the maker and the other steps to DirectionController. The images that the scripts copy are
 * inactive templates from Template.
 */
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

// The "InGame" scene: the fishing directions, the 3x3 flick cells, the result dialog and the "Game Controller".
public static class InGameScene
{
	public static void Build()
	{
		// Here Tutorial and CharacterUtil are roots of their own, not components on a shared
		// object as in Home.
		Make.Add<Tutorial>(null, "Tutorial");
		Make.Add<CharacterUtil>(null, "CharacterUtil");
		Transform canvas = Make.Node(null, "Canvas").transform;

		BackgroundResourceLoader background = Make.Add<BackgroundResourceLoader>(canvas, "Background");
		background.template = Template<Image>(background.transform, "BackgroundImage");
		ShoalController shoal = Make.Add<ShoalController>(canvas, "Shoal");
		// There are three fish templates, Bass1 to Bass3, each an inactive Image with Swim.
		shoal.templates = new RectTransform[3];
		for (int i = 0; i < 3; i++) {
			shoal.templates[i] = Template<Image>(shoal.transform, "Bass" + (i + 1));
			shoal.templates[i].gameObject.AddComponent<Swim>();
		}
		FishImageLoader fish = Make.Add<FishImageLoader>(canvas, "Fish");
		// The fish image template sits under the shaker, so its copies are children of the
		// silhouette object.
		SilhouetteShaker shaker = Make.Add<SilhouetteShaker>(fish.transform, "Silhouette");
		fish.template = Template<Image>(shaker.transform, "FishImage");

		// The cells: tap "Canvas/FlickTargetMaker/Placeholders/Placeholder (n)/Igniter Touch" where a Target is shown.
		FlickTargetMaker maker = Make.Add<FlickTargetMaker>(canvas, "FlickTargetMaker");
		// The maker holds the shaker, a root node for placed cells, the placeholder template with
		// its igniter, and the Target template.
		maker.shaker = shaker;
		maker.placeholderRoot = Make.Rect(Make.Node(maker.transform, "Placeholders").transform);
		// Template<RectTransform> adds no component, so the placeholder is an inactive node whose
		// only content is the igniter.
		maker.placeholderTemplate = Template<RectTransform>(maker.transform, "Placeholder");
		Make.Add<TargetIgniter>(maker.placeholderTemplate, "Igniter");
		maker.template = Template<Image>(maker.transform, "Target");
		maker.template.gameObject.AddComponent<FlickTarget>();
		TimerGauge gauge = Make.Add<TimerGauge>(canvas, "TimerGauge");
		gauge.gauge = Make.Rect(Make.Add<Image>(gauge.transform, "Gauge"));

		// DirectionController is a root object, and the coin container on it gets a six-entry
		// factor table.
		DirectionController director = Make.Add<DirectionController>(null, "DirectionController");
		director.gameObject.AddComponent<CoinContainer>().multiplyingFactor = new int[] { 100, 110, 120, 130, 140, 150 };
		director.startFishing = Make.Add<StartFishing>(canvas, "StartFishing");
		director.startFishing.upperBanner = Make.Rect(Make.Add<Image>(director.startFishing.transform, "UpperBanner"));
		director.startFishing.lowerBanner = Make.Rect(Make.Add<Image>(director.startFishing.transform, "LowerBanner"));
		director.changeBackground = Make.Add<ChangeBackground>(canvas, "ChangeBackground");
		director.changeSilhouette = Make.Add<ChangeSilhouette>(canvas, "ChangeSilhouette");
		CutType1 cut1 = director.cutType1 = Make.Add<CutType1>(canvas, "CutType1");
		// Each cut gets its own back, fore and girl parts, assigned in the order of the out
		// parameters.
		Parts<Cut01BackController, Cut01BackForeController, Cut01CharController>(cut1.transform, out cut1.backBack, out cut1.backFore, out cut1.girl);
		CutType2 cut2 = director.cutType2 = Make.Add<CutType2>(canvas, "CutType2");
		Parts<Cut02BackController, Cut02BackForeController, Cut02CharController>(cut2.transform, out cut2.backBack, out cut2.backFore, out cut2.girl);
		CutType3 cut3 = director.cutType3 = Make.Add<CutType3>(canvas, "CutType3");
		Parts<Cut03BackController, Cut03BackForeController, Cut03CharController>(cut3.transform, out cut3.backBack, out cut3.backFore, out cut3.girl);
		// Cut 4 sends the same messages as cut 5 and has no parts of its own: it plays with cut 5's.
		CutType4 cut4 = director.cutType4 = Make.Add<CutType4>(canvas, "CutType4");
		Parts<Cut05BackController, Cut05BackForeController, Cut05CharController>(cut4.transform, out cut4.backBack, out cut4.backFore, out cut4.girl);
		CutType5 cut5 = director.cutType5 = Make.Add<CutType5>(canvas, "CutType5");
		Parts<Cut05BackController, Cut05BackForeController, Cut05CharController>(cut5.transform, out cut5.backBack, out cut5.backFore, out cut5.girl);
		CutType6 cut6 = director.cutType6 = Make.Add<CutType6>(canvas, "CutType6");
		Parts<Cut06BackController, Cut06BackForeController, Cut06CharController>(cut6.transform, out cut6.backBack, out cut6.backFore, out cut6.girl);
		TutorialType1 lesson1 = director.tutorialType1 = Make.Add<TutorialType1>(canvas, "TutorialType1");
		// The tutorial lessons use the two-part overload: a back part and a finger.
		Parts<Tutorial01BackController, Tutorial01FingerController>(lesson1.transform, out lesson1.backBack, out lesson1.finger);
		TutorialType2 lesson2 = director.tutorialType2 = Make.Add<TutorialType2>(canvas, "TutorialType2");
		Parts<Tutorial02BackController, Tutorial02FingerController>(lesson2.transform, out lesson2.backBack, out lesson2.finger);
		TutorialType3 lesson3 = director.tutorialType3 = Make.Add<TutorialType3>(canvas, "TutorialType3");
		Parts<Tutorial03BackController, Tutorial03FingerController>(lesson3.transform, out lesson3.backBack, out lesson3.finger);
		director.endFishing = Make.Add<EndFishing>(canvas, "EndFishing");
		director.showResult = ResultDialog(canvas);

		// This NowConnecting and the message box below are created at the moment they are assigned
		// to the director.
		director.nowConnecting = Make.Rect(Make.Add<NowConnecting>(canvas, "NowConnecting"));
		director.messageBox = Make.Add<AlertBox>(canvas, "MessageBox");
		director.messageBox.dialogText = Make.Add<Text>(director.messageBox.transform, "Message");
		director.messageBox.btnLabelText = Make.Add<Text>(director.messageBox.transform, "ButtonLabel");
		director.messageBox.btnLabelImage = Make.Add<Image>(director.messageBox.transform, "ButtonImage");
		director.messageBox.extraButton = Make.Rect(Make.Add<CanvasGroup>(director.messageBox.transform, "ExtraButton"));
		// Unlike Home, the connection error dialog sits on the message box's own object and uses
		// it as its dialog.
		director.connectionErrorDialog = director.messageBox.gameObject.AddComponent<ConnectionErrorDialog>();
		director.connectionErrorDialog.dialog = director.messageBox;

		// The Game Controller is built last, after every direction and the maker exist, and the
		// maker and it then refer to each other.
		maker.gameController = Make.Node(null, "Game Controller");
		maker.gameController.AddComponent<GameController>().flickTargetMaker = maker;
	}

	// An inactive object that the scripts clone.
	static RectTransform Template<T>(Transform parent, string name) where T : Component
	{
		RectTransform rect = Make.Rect(Make.Node(parent, name).transform);
		// With T set to RectTransform no component is added, and the node stays bare.
		if (typeof(T) != typeof(RectTransform)) {
			rect.gameObject.AddComponent<T>();
		}
		// It is deactivated only after T is added, so T's Awake has already run on the template,
		// but T never reaches Start while inactive.
		rect.gameObject.SetActive(false);
		return rect;
	}

	// A cut's parts; the girl shows the lure's portrait on "Character".
	static void Parts<TBack, TFore, TChar>(Transform cut, out GameObject backBack, out GameObject backFore, out GameObject girl)
		where TBack : Component where TFore : Component where TChar : Component
	{
		// The names "BackBack", "BackFore", "Girl" and "Character" are the same in every cut; only
		// the component types differ.
		backBack = Make.Add<TBack>(cut, "BackBack").gameObject;
		backFore = Make.Add<TFore>(cut, "BackFore").gameObject;
		girl = Make.Add<TChar>(cut, "Girl").gameObject;
		Make.Add<Image>(girl.transform, "Character");
	}

	static void Parts<TBack, TFinger>(Transform lesson, out GameObject backBack, out GameObject finger) where TBack : Component where TFinger : Component
	{
		backBack = Make.Add<TBack>(lesson, "BackBack").gameObject;
		// The finger is an Image, and the lesson's finger controller is added to the same object
		// after it.
		finger = Make.Add<Image>(lesson, "Finger").gameObject;
		finger.AddComponent<TFinger>();
	}

	// Pages: "result", then "missions" and "levelUp" when there are any; tap the dialog's OnCloseResultButtonPressed to go on.
	static FishingResultDialog ResultDialog(Transform canvas)
	{
		// All three pages and the close button sit under "DialogMover", and each page is a
		// ResultDialogCover told apart by signature.
		FishingResultDialog dialog = Make.Add<FishingResultDialog>(canvas, "FishingResultDialog");
		dialog.gameObject.AddComponent<CanvasGroup>();
		dialog.dialogMover = Make.Rect(Make.Node(dialog.transform, "DialogMover").transform);
		Transform result = Page(dialog.dialogMover, "Result", "result");
		Make.Add<Image>(result, "Banner").gameObject.AddComponent<ResultDialogBanner>();
		Make.Add<Image>(result, "Fish").gameObject.AddComponent<ResultDialogFish>();
		Label<ResultDialogBodyLength>(result, "BodyLength");
		Label<ResultDialogWeight>(result, "Weight");
		Label<ResultDialogScore>(result, "Score");
		Label<ResultDialogLabelLlb>(result, "LureBonusLabel");
		Label<ResultDialogScoreLlb>(result, "LureBonus");
		Label<ResultDialogLabelPlb>(result, "PlayerBonusLabel");
		Label<ResultDialogScorePlb>(result, "PlayerBonus");
		Label<ResultDialogBestBodyLength>(result, "BestBodyLength");
		Label<ResultDialogBestWeight>(result, "BestWeight");
		Label<ResultDialogAcquiredExp>(result, "AcquiredExp");
		Label<ResultDialogCoin>(result, "Coin");
		// The coin view is a RewardCoin holding a "Total" text, beside the "Coin" label.
		dialog.coinView = Make.Rect(Make.Add<RewardCoin>(result, "CoinView"));
		Make.Add<Text>(dialog.coinView, "Total");

		Transform missions = Page(dialog.dialogMover, "Missions", "missions");
		MissionDetail detail = Make.Add<MissionDetail>(missions, "MissionDetail");
		// Mission detail lines come from an inactive Text template; report rows come from a bare
		// node template holding a description and a category image.
		detail.template = Template<Text>(detail.transform, "Detail");
		MissionReportContentSlider report = Make.Add<MissionReportContentSlider>(missions, "MissionReport");
		report.template = Template<RectTransform>(report.transform, "Mission");
		Make.Add<Text>(report.template, "Description");
		Make.Add<Image>(report.template, "Category").gameObject.AddComponent<MissionListCategory>();

		Transform levelUp = Page(dialog.dialogMover, "LevelUp", "levelUp");
		// The player and lure level-up contents share the levelUp page.
		Transform player = Make.Add<PlayerLevelUpContent>(levelUp, "PlayerLevelUp").transform;
		Label<PlayerLevelUpDescription>(player, "Description");
		Transform lure = Make.Add<LureLevelUpContent>(levelUp, "LureLevelUp").transform;
		Make.Add<Image>(lure, "Icon").gameObject.AddComponent<LureLevelUpIcon>();
		Label<LureLevelUpDescription>(lure, "Description");

		Button close = Make.Add<Button>(dialog.dialogMover, "CloseButton");
		close.gameObject.AddComponent<CloseResultDialogButton>();
		// CloseResultDialogButton sits on the same object as the Button whose click is bound here.
		close.onClick.AddPersistentListener(dialog.OnCloseResultButtonPressed);
		return dialog;
	}

	static Transform Page(Transform parent, string name, string signature)
	{
		// Same as a Home cover without the fixed text: a named ResultDialogCover with its
		// signature.
		ResultDialogCover cover = Make.Add<ResultDialogCover>(parent, name);
		cover.signature = signature;
		return cover.transform;
	}

	static void Label<T>(Transform parent, string name) where T : Component
	{
		// The Text and T share one object; nothing is returned.
		Make.Add<Text>(parent, name).gameObject.AddComponent<T>();
	}
}
