using UnityEngine;
using UnityEngine.UI;
using B = Build;

// The "Title" scene.
public static class TitleScene
{
	public static void Build()
	{
		GameObject root = B.Node(null, "Title");
		TitleSceneController title = root.AddComponent<TitleSceneController>();
		title.signinInvoker = root.AddComponent<SigninInvoker>();
		root.AddComponent<Tutorial>();

		Transform background = B.Node(root.transform, "Background").transform;
		title.background = B.Rect(background);
		B.Add<Button>(background, "Start").onClick.AddPersistentListener(title.LoadAccount);
		B.Add<Button>(background, "Handover").onClick.AddPersistentListener(title.EnterHandoverCode);
		B.Add<Text>(background, "Version").gameObject.AddComponent<VersionView>();

		Transform nameBox = B.Add<PlayerNameBox>(background, "PlayerNameBox").transform;
		InputField nickname = title.inputNickname = Field(nameBox, "Nickname");
		nickname.onEndEdit.AddPersistentListener(s => title.OnNicknameEntered(nickname));
		B.Add<Button>(nameBox, "OK").onClick.AddPersistentListener(title.OnNicknameOkButtonPressed);

		Transform codeBox = B.Add<HandoverCodeBox>(background, "HandoverCodeBox").transform;
		InputField code = title.inputHandover = Field(codeBox, "HandoverCode");
		code.onEndEdit.AddPersistentListener(s => title.OnHandoverCodeEntered(code));
		B.Add<Button>(codeBox, "OK").onClick.AddPersistentListener(title.OnHandoverOkButtonPressed);

		title.mask = B.Rect(B.Node(root.transform, "Mask").transform);
		title.nowConnecting = B.Add<NowConnecting>(root.transform, "NowConnecting");

		title.connectionErrorDialog = B.Add<ConnectionErrorDialog>(root.transform, "ConnectionErrorDialog");
		AlertBox alert = title.connectionErrorDialog.dialog = B.Add<AlertBox>(title.connectionErrorDialog.transform, "AlertBox");
		alert.dialogText = B.Add<Text>(alert.transform, "Message");
		Button ok = B.Add<Button>(alert.transform, "OK");
		ok.onClick.AddPersistentListener(alert.OnConfirmButtonPressed);
		alert.btnLabelText = B.Add<Text>(ok.transform, "Label");
		alert.btnLabelImage = B.Add<Image>(ok.transform, "LabelImage");
		Button extra = B.Add<Button>(alert.transform, "ExtraButton");
		extra.onClick.AddPersistentListener(alert.OnExtraButtonPressed);
		extra.gameObject.AddComponent<CanvasGroup>();
		alert.extraButton = B.Rect(extra);

		// the push plug-in sends DeviceToken and ReceiveCustomField to this name
		B.Add<LogPush>(null, "LogPush");
	}

	static InputField Field(Transform parent, string name)
	{
		InputField field = B.Add<InputField>(parent, name);
		field.textComponent = B.Add<Text>(field.transform, "Text");
		return field;
	}
}
