/*
 * Builds the Title scene's object tree in code through the Make helpers, which create a named
 * child under a parent and hand back the object or the component put on it. A root object carries
 * the title controller, the sign-in invoker and the tutorial. Under the root sit a background with
 * the start, handover and version widgets, a nickname box and a handover-code box, then a mask, a
 * connecting indicator and an error dialog. Each created widget is stored in a field of the
 * controller or the dialog, and its events are bound to their methods with AddPersistentListener.
 * A separate root object receives the push messages.
 */
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

// The "Title" scene.
public static class TitleScene
{
	public static void Build()
	{
		GameObject root = Make.Node(null, "Title");
		// The controller is kept in a local so the later lines can fill its fields. Its sign-in
		// invoker is a second component on the same root object.
		TitleSceneController title = root.AddComponent<TitleSceneController>();
		title.signinInvoker = root.AddComponent<SigninInvoker>();
		root.AddComponent<Tutorial>();

		Transform background = Make.Node(root.transform, "Background").transform;
		title.background = Make.Rect(background);
		Make.Add<Button>(background, "Start").onClick.AddPersistentListener(title.LoadAccount);
		Make.Add<Button>(background, "Handover").onClick.AddPersistentListener(title.EnterHandoverCode);
		Make.Add<Text>(background, "Version").gameObject.AddComponent<VersionView>();

		Transform nameBox = Make.Add<PlayerNameBox>(background, "PlayerNameBox").transform;
		InputField nickname = title.inputNickname = Field(nameBox, "Nickname");
		// The lambda ignores the string that onEndEdit passes and hands over the captured
		// InputField, so the controller reads the text from the field itself. The handover-code
		// field below is wired the same way.
		nickname.onEndEdit.AddPersistentListener(s => title.OnNicknameEntered(nickname));
		Make.Add<Button>(nameBox, "OK").onClick.AddPersistentListener(title.OnNicknameOkButtonPressed);

		Transform codeBox = Make.Add<HandoverCodeBox>(background, "HandoverCodeBox").transform;
		InputField code = title.inputHandover = Field(codeBox, "HandoverCode");
		code.onEndEdit.AddPersistentListener(s => title.OnHandoverCodeEntered(code));
		Make.Add<Button>(codeBox, "OK").onClick.AddPersistentListener(title.OnHandoverOkButtonPressed);

		title.mask = Make.Rect(Make.Node(root.transform, "Mask").transform);
		title.nowConnecting = Make.Add<NowConnecting>(root.transform, "NowConnecting");

		title.connectionErrorDialog = Make.Add<ConnectionErrorDialog>(root.transform, "ConnectionErrorDialog");
		// The AlertBox is nested under the ConnectionErrorDialog and stored as its dialog. The
		// message text, the OK button's label text and image, and the extra button are all created
		// under it and stored on the AlertBox.
		AlertBox alert = title.connectionErrorDialog.dialog = Make.Add<AlertBox>(title.connectionErrorDialog.transform, "AlertBox");
		alert.dialogText = Make.Add<Text>(alert.transform, "Message");
		Button ok = Make.Add<Button>(alert.transform, "OK");
		ok.onClick.AddPersistentListener(alert.OnConfirmButtonPressed);
		alert.btnLabelText = Make.Add<Text>(ok.transform, "Label");
		alert.btnLabelImage = Make.Add<Image>(ok.transform, "LabelImage");
		Button extra = Make.Add<Button>(alert.transform, "ExtraButton");
		extra.onClick.AddPersistentListener(alert.OnExtraButtonPressed);
		extra.gameObject.AddComponent<CanvasGroup>();
		alert.extraButton = Make.Rect(extra);

		// the push plug-in sends DeviceToken and ReceiveCustomField to this name
		Make.Add<LogPush>(null, "LogPush");
	}

	/// <summary>
	/// Creates an InputField together with a child Text named "Text" and sets that Text as its
	/// textComponent, the Text through which a Unity InputField shows what is typed.
	/// </summary>
	static InputField Field(Transform parent, string name)
	{
		InputField field = Make.Add<InputField>(parent, name);
		field.textComponent = Make.Add<Text>(field.transform, "Text");
		return field;
	}
}
