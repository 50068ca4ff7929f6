/*
 * Builds the Home scene's shop, gacha, mail, ranking and report dialogs under the given canvas,
 * and links each one back to the HomeController it receives. The sale and ticket lists share one
 * confirmation dialog, and that confirmation shares the report dialog with home, so both purchase
 * flows pass through the same objects. Most pages are ResultDialogCover objects told apart by a
 * signature string, and each list takes its rows from an inactive template built here.
 * HomeScene.Build calls this last, after home's own fields are set.
 */
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

// The "Home" scene's gacha, shop, mail, ranking and report dialogs.
public static partial class HomeScene
{
	static void BuildCommerce(RectTransform canvas, HomeController home)
	{
		// The two buttons differ only by signature, "useCoin" and "useTicket", which is what their
		// LureGachaButtonUpdater components have to tell them apart.
		GachaDialogController gacha = Make.Add<GachaDialogController>(canvas, "Gacha");
		gacha.homeController = home;
		With<LureGachaButtonUpdater>(Make.Add<Button>(gacha.transform, "UseCoin")).signature = "useCoin";
		With<LureGachaButtonUpdater>(Make.Add<Button>(gacha.transform, "UseTicket")).signature = "useTicket";
		With<AvailableCoin>(Make.Add<Text>(gacha.transform, "Coin"));
		With<AvailableTicket>(Make.Add<Text>(gacha.transform, "Tickets"));
		home.gachaDialog = Make.Rect(gacha);

		// Built before the sale and ticket dialogs because both of them store a reference to it.
		ConfirmationDialogController confirmation = Make.Add<ConfirmationDialogController>(canvas, "Confirmation");
		confirmation.homeController = home;
		// Each purchase kind has its own cover, "energy" or "ticket", with a fixed question; the
		// item itself is shown in the shared "Item" text added below.
		Cover(confirmation.transform, "Energy", "energy", "スターを購入しますか？");
		Cover(confirmation.transform, "Ticket", "ticket", "ルアーガチャチケットを購入しますか？");
		With<ItemDescription>(Make.Add<Text>(confirmation.transform, "Item"));

		SaleDialogController sale = Make.Add<SaleDialogController>(canvas, "Sale List Dialog");
		sale.homeController = home;
		sale.confirmationDialog = confirmation;
		// Both shop lists are built the same way: an empty "Content" node to hold the rows, plus
		// an inactive "Item" template whose description Text carries ItemDescriptionOnList.
		sale.content = Part(sale.transform, "Content");
		sale.template = ItemTemplate<SaleItemController>(sale.transform, "Item Description");
		GachaTicketDialogController tickets = Make.Add<GachaTicketDialogController>(canvas, "Gacha Ticket Dialog");
		tickets.confirmationDialog = confirmation;
		tickets.content = Part(tickets.transform, "Content");
		tickets.template = ItemTemplate<GachaTicketItemController>(tickets.transform, "Ticket Description");

		MailDialogController mail = Make.Add<MailDialogController>(canvas, "Mail");
		mail.homeController = home;
		// Here the list holder is the content slider itself, while the shop dialogs use a plain
		// node as their content.
		mail.content = Make.Rect(Make.Add<MailBoxContentSlider>(mail.transform, "Content"));
		mail.template = Template(mail.transform, "Item");
		// The icon and body are added under the template, so each copy of a mail row carries its
		// own pair.
		With<MailItemController>(mail.template);
		With<MailIcon>(Make.Add<Image>(mail.template, "Icon"));
		With<MailDescription>(Make.Add<Text>(mail.template, "Body"));
		With<MailBoxReceiveButton>(Make.Add<Button>(mail.transform, "ReceiveAll"));
		// MailBoxText drives this label, which shows a fixed line for an empty mail box.
		With<MailBoxText>(Label(mail.transform, "NoMail", "受け取れるメールはありません"));
		// The dialog is hidden only once all of its children exist.
		Helper.HideContent(mail.gameObject);
		home.mailDialogController = mail;

		// The mail dialog and this confirmation point at each other: parentDialogController one
		// way, confirmationMessageBox the other.
		MailActionConfirmationDialog mailConfirmation = Make.Add<MailActionConfirmationDialog>(canvas, "MailConfirmation");
		mailConfirmation.parentDialogController = mail;
		mail.confirmationMessageBox = Make.Rect(mailConfirmation);
		// "One" groups the single-mail question with that mail's icon and content, while "All" is
		// a lone label for receiving every mail at once.
		Transform one = With<HandleOneMail>(Make.Add<CanvasGroup>(mailConfirmation.transform, "One")).transform;
		Label(one, "Text", "このメールを受け取りますか？");
		With<MailContentIcon>(Make.Add<Image>(one, "Icon"));
		With<MailContentDescription>(Make.Add<Text>(one, "Content"));
		With<HandleAllMail>(Label(mailConfirmation.transform, "All", "すべてのメールを受け取りますか？"));

		home.rankingPage = RankingPage(canvas);
		// A chained assignment: home and the confirmation dialog hold the same report dialog, so
		// purchase results and other reports land on the same pages.
		home.reportDialog = confirmation.reportDialog = ReportDialog(canvas);
	}

	/// <summary>
	/// Builds the ranking page as five covers, "progress", "finalResult", "annual", "totalRanking"
	/// and "history", each holding the texts and row templates its scripts fill.
	/// </summary>
	static RectTransform RankingPage(RectTransform canvas)
	{
		RankingPageController ranking = Make.Add<RankingPageController>(canvas, "RankingPage");

		Transform progress = Cover(ranking.transform, "Progress", "progress", null);
		With<ActiveTourTitle>(Make.Add<Text>(progress, "Title"));
		With<ActiveTourPeriod>(Make.Add<Text>(progress, "Period"));
		With<ActiveTourRegulation>(Make.Add<Text>(progress, "Regulation"));
		With<ActiveTourClosingDateTime>(Make.Add<Text>(progress, "Closing"));
		With<ActiveTourOrder>(Make.Add<Text>(progress, "Order"));
		// The two days differ only in their key (lower-cased to "day1" and "day2"), the section
		// title and the row tag.
		foreach (string day in new[] { "Day1", "Day2" }) {
			ActiveTourDailyRecords dayRecords = Make.Add<ActiveTourDailyRecords>(progress, day);
			dayRecords.day = day.ToLower();
			dayRecords.section = Make.Rect(Label(dayRecords.transform, "Section", day == "Day1" ? "１日目" : "２日目"));
			dayRecords.template = Row(dayRecords.transform, "ActiveTour Ranking " + day, "Text (L)", "Text (R)");
			// Each day's row template gets an extra empty "Big Bass" node after its two texts and
			// its splitter.
			Make.Node(dayRecords.template, "Big Bass");
		}
		Line<ActiveTourTotal>(progress, "Total", "合計:");

		Transform result = Cover(ranking.transform, "FinalResult", "finalResult", null);
		With<LastTourTitle>(Make.Add<Text>(result, "Title"));
		With<LastTourPeriod>(Make.Add<Text>(result, "Period"));
		LastTourDailyRecord daily = Make.Add<LastTourDailyRecord>(result, "Daily");
		daily.template = Row(daily.transform, "LastTour Ranking Record", "Text (L)", "Text (R)");
		Line<LastTourOrder>(result, "Order", "順位:");
		Line<LastTourPoint>(result, "Point", "ポイント:");
		Line<LastTourPrize>(result, "Prize", "賞金:");
		LastTourRankers rankers = Make.Add<LastTourRankers>(result, "Rankers");
		rankers.template = Row(rankers.transform, "LastTour Rankers", "Text (L)", "Text (Name)", "Text (R)");

		Transform annual = Cover(ranking.transform, "Annual", "annual", null);
		With<AnnualRecordsPeriod>(Make.Add<Text>(annual, "Period"));
		Make.Add<AnnualCurrentOrder>(annual, "Order");
		AnnualRecords records = Make.Add<AnnualRecords>(annual, "Records");
		records.template = Row(records.transform, "Annual Record", "Text (L)", "Text (Order)", "Text (R)");

		Transform total = Cover(ranking.transform, "TotalRanking", "totalRanking", null);
		Line<TotalRankingOwnOrder>(total, "Order", "あなたの順位:");
		TotalRankingOwnRecords own = Make.Add<TotalRankingOwnRecords>(total, "Own");
		own.template = Row(own.transform, "TotalRanking Own Record", "Text (L)", "Text (R)");
		TotalRankingRankersRecord best = Make.Add<TotalRankingRankersRecord>(total, "Rankers");
		best.template = Row(best.transform, "TotalRanking Rankers Record", "Text (L)", "Text (Name)", "Text (R)");

		Transform history = Cover(ranking.transform, "History", "history", null);
		// The player line passes a null label, so it has no "Label" child; a left-hand text is
		// added next to its "Text (R)" instead.
		Make.Add<Text>(Line<HistoryPagePlayerProfile>(history, "Player", null).transform, "Text (L)");
		Line<HistoryPageTotal>(history, "Total", "釣った数:");
		Line<HistoryPageBestScore>(history, "BestScore", "最高スコア:");
		Line<HistoryPageBestLength>(history, "BestLength", "最長:");
		Line<HistoryPageBestWeight>(history, "BestWeight", "最重量:");
		Line<HistoryPageNumOfRankerBass>(history, "RankerBass", "50cm以上:");
		Line<HistoryPageNumOfLures>(history, "Lures", "ルアー:");
		return Make.Rect(ranking);
	}

	static ReportDialogController ReportDialog(RectTransform canvas)
	{
		ReportDialogController report = Make.Add<ReportDialogController>(canvas, "Report");
		// "levelUp" maps to the page name "LevelUp" and the other signature, "gainExp", to
		// "GainExp"; both pages also get a skill level text.
		foreach (string signature in new[] { "levelUp", "gainExp" }) {
			Transform skill = LureReport<ReportLureSkillLevel>(report.transform, signature == "levelUp" ? "LevelUp" : "GainExp", signature);
			With<LureSkillLevel>(Make.Add<Text>(skill, "SkillLevel"));
		}
		LureReport<ReportNewLure>(report.transform, "NewLure", "newLure");
		// The purchase success and failure pages each give their component a "Title" image and add
		// a body text beside it.
		Transform purchased = Cover(report.transform, "Purchased", "supStar", null);
		With<ReportTransactionResult>(purchased).title = Make.Rect(Make.Add<Image>(purchased, "Title"));
		Make.Add<Text>(purchased, "Report Body Text");
		Transform failed = Cover(report.transform, "PurchaseFailed", "supFail", null);
		With<ReportTransactionFailed>(failed).title = Make.Rect(Make.Add<Image>(failed, "Title"));
		Make.Add<Text>(failed, "Report Body Text");
		Cover(report.transform, "MailReceived", "mailAct", "メールを受け取りました");
		Cover(report.transform, "NoInfo", "noInfo", "お知らせはありません");
		Cover(report.transform, "TourCondition", "tourCondition", "大会は2日間。1日に釣った重い順に3匹までの合計重量で順位を競います。");
		return report;
	}

	// A lure report page: its text, the lure's icon and name.
	static Transform LureReport<T>(Transform report, string name, string signature) where T : Component
	{
		// Since the page is a cover, T sits on the same object as ResultDialogCover and its
		// signature.
		Transform page = Cover(report, name, signature, null);
		With<T>(page);
		Make.Add<Text>(page, "Report Body Text");
		With<ReportDialogLureIcon>(Make.Add<Image>(page, "Icon"));
		With<LureName>(Make.Add<Image>(page, "Name"));
		return page;
	}

	// A page shown by CoverAction(signature), with its fixed text if any.
	static Transform Cover(Transform parent, string name, string signature, string text)
	{
		ResultDialogCover cover = Make.Add<ResultDialogCover>(parent, name);
		cover.signature = signature;
		// With a null text the cover gets no "Text" child at all.
		if (text != null) {
			Label(cover.transform, "Text", text);
		}
		return cover.transform;
	}

	static Text Label(Transform parent, string name, string text)
	{
		Text label = Make.Add<Text>(parent, name);
		label.text = text;
		return label;
	}

	// A shop item template with its description.
	static RectTransform ItemTemplate<T>(Transform dialog, string description) where T : Component
	{
		// Every shop template is named "Item"; only the name of the description text differs
		// between the sale and ticket lists.
		RectTransform item = Template(dialog, "Item");
		With<T>(item);
		With<ItemDescriptionOnList>(Make.Add<Text>(item, description));
		return item;
	}

	// A ranking row template, tagged so that the next refresh removes its copies.
	static RectTransform Row(Transform list, string tag, params string[] texts)
	{
		RectTransform row = Template(list, "Row");
		// Unity only accepts tags defined in the project's tag list, so every tag string passed to
		// Row must be one the project defines.
		row.tag = tag;
		foreach (string text in texts) {
			// Texts are added in the order given, and the "Splitter" node always comes after them.
			Make.Add<Text>(row, text);
		}
		Make.Node(row, "Splitter");
		return row;
	}

	// A labelled value: the script fills its "Text (R)".
	static T Line<T>(Transform parent, string name, string label) where T : Component
	{
		T line = Make.Add<T>(parent, name);
		// A null label leaves only the "Text (R)" child, which is what RankingPage's player line
		// expects.
		if (label != null) {
			Label(line.transform, "Label", label);
		}
		Make.Add<Text>(line.transform, "Text (R)");
		return line;
	}
}
