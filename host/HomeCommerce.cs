using UnityEngine;
using UnityEngine.UI;
using B = Build;

// The "Home" scene's gacha, shop, mail, ranking and report dialogs.
public static partial class HomeScene
{
	static void BuildCommerce(RectTransform canvas, HomeController home)
	{
		GachaDialogController gacha = B.Add<GachaDialogController>(canvas, "Gacha");
		gacha.homeController = home;
		With<LureGachaButtonUpdater>(B.Add<Button>(gacha.transform, "UseCoin")).signature = "useCoin";
		With<LureGachaButtonUpdater>(B.Add<Button>(gacha.transform, "UseTicket")).signature = "useTicket";
		With<AvailableCoin>(B.Add<Text>(gacha.transform, "Coin"));
		With<AvailableTicket>(B.Add<Text>(gacha.transform, "Tickets"));
		home.gachaDialog = B.Rect(gacha);

		ConfirmationDialogController confirmation = B.Add<ConfirmationDialogController>(canvas, "Confirmation");
		confirmation.homeController = home;
		Cover(confirmation.transform, "Energy", "energy", "スターを購入しますか？");
		Cover(confirmation.transform, "Ticket", "ticket", "ルアーガチャチケットを購入しますか？");
		With<ItemDescription>(B.Add<Text>(confirmation.transform, "Item"));

		SaleDialogController sale = B.Add<SaleDialogController>(canvas, "Sale List Dialog");
		sale.homeController = home;
		sale.confirmationDialog = confirmation;
		sale.content = Part(sale.transform, "Content");
		sale.template = ItemTemplate<SaleItemController>(sale.transform, "Item Description");
		GachaTicketDialogController tickets = B.Add<GachaTicketDialogController>(canvas, "Gacha Ticket Dialog");
		tickets.confirmationDialog = confirmation;
		tickets.content = Part(tickets.transform, "Content");
		tickets.template = ItemTemplate<GachaTicketItemController>(tickets.transform, "Ticket Description");

		MailDialogController mail = B.Add<MailDialogController>(canvas, "Mail");
		mail.homeController = home;
		mail.content = B.Rect(B.Add<MailBoxContentSlider>(mail.transform, "Content"));
		mail.template = Template(mail.transform, "Item");
		With<MailItemController>(mail.template);
		With<MailIcon>(B.Add<Image>(mail.template, "Icon"));
		With<MailDescription>(B.Add<Text>(mail.template, "Body"));
		With<MailBoxReceiveButton>(B.Add<Button>(mail.transform, "ReceiveAll"));
		With<MailBoxText>(Label(mail.transform, "NoMail", "受け取れるメールはありません"));
		Helper.HideContent(mail.gameObject);
		home.mailDialogController = mail;

		MailActionConfirmationDialog mailConfirmation = B.Add<MailActionConfirmationDialog>(canvas, "MailConfirmation");
		mailConfirmation.parentDialogController = mail;
		mail.confirmationMessageBox = B.Rect(mailConfirmation);
		Transform one = With<HandleOneMail>(B.Add<CanvasGroup>(mailConfirmation.transform, "One")).transform;
		Label(one, "Text", "このメールを受け取りますか？");
		With<MailContentIcon>(B.Add<Image>(one, "Icon"));
		With<MailContentDescription>(B.Add<Text>(one, "Content"));
		With<HandleAllMail>(Label(mailConfirmation.transform, "All", "すべてのメールを受け取りますか？"));

		home.rankingPage = RankingPage(canvas);
		home.reportDialog = confirmation.reportDialog = ReportDialog(canvas);
	}

	static RectTransform RankingPage(RectTransform canvas)
	{
		RankingPageController ranking = B.Add<RankingPageController>(canvas, "RankingPage");

		Transform progress = Cover(ranking.transform, "Progress", "progress", null);
		With<ActiveTourTitle>(B.Add<Text>(progress, "Title"));
		With<ActiveTourPeriod>(B.Add<Text>(progress, "Period"));
		With<ActiveTourRegulation>(B.Add<Text>(progress, "Regulation"));
		With<ActiveTourClosingDateTime>(B.Add<Text>(progress, "Closing"));
		With<ActiveTourOrder>(B.Add<Text>(progress, "Order"));
		foreach (string day in new[] { "Day1", "Day2" }) {
			ActiveTourDailyRecords dayRecords = B.Add<ActiveTourDailyRecords>(progress, day);
			dayRecords.day = day.ToLower();
			dayRecords.section = B.Rect(Label(dayRecords.transform, "Section", day == "Day1" ? "１日目" : "２日目"));
			dayRecords.template = Row(dayRecords.transform, "ActiveTour Ranking " + day, "Text (L)", "Text (R)");
			B.Node(dayRecords.template, "Big Bass");
		}
		Line<ActiveTourTotal>(progress, "Total", "合計:");

		Transform result = Cover(ranking.transform, "FinalResult", "finalResult", null);
		With<LastTourTitle>(B.Add<Text>(result, "Title"));
		With<LastTourPeriod>(B.Add<Text>(result, "Period"));
		LastTourDailyRecord daily = B.Add<LastTourDailyRecord>(result, "Daily");
		daily.template = Row(daily.transform, "LastTour Ranking Record", "Text (L)", "Text (R)");
		Line<LastTourOrder>(result, "Order", "順位:");
		Line<LastTourPoint>(result, "Point", "ポイント:");
		Line<LastTourPrize>(result, "Prize", "賞金:");
		LastTourRankers rankers = B.Add<LastTourRankers>(result, "Rankers");
		rankers.template = Row(rankers.transform, "LastTour Rankers", "Text (L)", "Text (Name)", "Text (R)");

		Transform annual = Cover(ranking.transform, "Annual", "annual", null);
		With<AnnualRecordsPeriod>(B.Add<Text>(annual, "Period"));
		B.Add<AnnualCurrentOrder>(annual, "Order");
		AnnualRecords records = B.Add<AnnualRecords>(annual, "Records");
		records.template = Row(records.transform, "Annual Record", "Text (L)", "Text (Order)", "Text (R)");

		Transform total = Cover(ranking.transform, "TotalRanking", "totalRanking", null);
		Line<TotalRankingOwnOrder>(total, "Order", "あなたの順位:");
		TotalRankingOwnRecords own = B.Add<TotalRankingOwnRecords>(total, "Own");
		own.template = Row(own.transform, "TotalRanking Own Record", "Text (L)", "Text (R)");
		TotalRankingRankersRecord best = B.Add<TotalRankingRankersRecord>(total, "Rankers");
		best.template = Row(best.transform, "TotalRanking Rankers Record", "Text (L)", "Text (Name)", "Text (R)");

		Transform history = Cover(ranking.transform, "History", "history", null);
		B.Add<Text>(Line<HistoryPagePlayerProfile>(history, "Player", null).transform, "Text (L)");
		Line<HistoryPageTotal>(history, "Total", "釣った数:");
		Line<HistoryPageBestScore>(history, "BestScore", "最高スコア:");
		Line<HistoryPageBestLength>(history, "BestLength", "最長:");
		Line<HistoryPageBestWeight>(history, "BestWeight", "最重量:");
		Line<HistoryPageNumOfRankerBass>(history, "RankerBass", "50cm以上:");
		Line<HistoryPageNumOfLures>(history, "Lures", "ルアー:");
		return B.Rect(ranking);
	}

	static ReportDialogController ReportDialog(RectTransform canvas)
	{
		ReportDialogController report = B.Add<ReportDialogController>(canvas, "Report");
		foreach (string signature in new[] { "levelUp", "gainExp" }) {
			Transform skill = LureReport<ReportLureSkillLevel>(report.transform, signature == "levelUp" ? "LevelUp" : "GainExp", signature);
			With<LureSkillLevel>(B.Add<Text>(skill, "SkillLevel"));
		}
		LureReport<ReportNewLure>(report.transform, "NewLure", "newLure");
		Transform purchased = Cover(report.transform, "Purchased", "supStar", null);
		With<ReportTransactionResult>(purchased).title = B.Rect(B.Add<Image>(purchased, "Title"));
		B.Add<Text>(purchased, "Report Body Text");
		Transform failed = Cover(report.transform, "PurchaseFailed", "supFail", null);
		With<ReportTransactionFailed>(failed).title = B.Rect(B.Add<Image>(failed, "Title"));
		B.Add<Text>(failed, "Report Body Text");
		Cover(report.transform, "MailReceived", "mailAct", "メールを受け取りました");
		Cover(report.transform, "NoInfo", "noInfo", "お知らせはありません");
		Cover(report.transform, "TourCondition", "tourCondition", "大会は2日間。1日に釣った重い順に3匹までの合計重量で順位を競います。");
		return report;
	}

	// A lure report page: its text, the lure's icon and name.
	static Transform LureReport<T>(Transform report, string name, string signature) where T : Component
	{
		Transform page = Cover(report, name, signature, null);
		With<T>(page);
		B.Add<Text>(page, "Report Body Text");
		With<ReportDialogLureIcon>(B.Add<Image>(page, "Icon"));
		With<LureName>(B.Add<Image>(page, "Name"));
		return page;
	}

	// A page shown by CoverAction(signature), with its fixed text if any.
	static Transform Cover(Transform parent, string name, string signature, string text)
	{
		ResultDialogCover cover = B.Add<ResultDialogCover>(parent, name);
		cover.signature = signature;
		if (text != null) {
			Label(cover.transform, "Text", text);
		}
		return cover.transform;
	}

	static Text Label(Transform parent, string name, string text)
	{
		Text label = B.Add<Text>(parent, name);
		label.text = text;
		return label;
	}

	// A shop item template with its description.
	static RectTransform ItemTemplate<T>(Transform dialog, string description) where T : Component
	{
		RectTransform item = Template(dialog, "Item");
		With<T>(item);
		With<ItemDescriptionOnList>(B.Add<Text>(item, description));
		return item;
	}

	// A ranking row template, tagged so that the next refresh removes its copies.
	static RectTransform Row(Transform list, string tag, params string[] texts)
	{
		RectTransform row = Template(list, "Row");
		row.tag = tag;
		foreach (string text in texts) {
			B.Add<Text>(row, text);
		}
		B.Node(row, "Splitter");
		return row;
	}

	// A labelled value: the script fills its "Text (R)".
	static T Line<T>(Transform parent, string name, string label) where T : Component
	{
		T line = B.Add<T>(parent, name);
		if (label != null) {
			Label(line.transform, "Label", label);
		}
		B.Add<Text>(line.transform, "Text (R)");
		return line;
	}
}
