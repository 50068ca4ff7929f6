/*
 * Modal dialog whose confirm button runs a one-shot callback or, with none set, returns to the
 * Title scene. SetMessage picks the button label and may set the callback, and Show and Hide
 * toggle the panel. ActivateExtraButton reveals a second button that Hide always turns off again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class AlertBox : MonoBehaviour
{
	public delegate void AlertBoxClosed();
	public AlertBoxClosed cb { get; set; }

	public Text dialogText;
	public Text btnLabelText;
	public Image btnLabelImage;
	public RectTransform extraButton;
	
	// Use this for initialization
	void Start()
	{
		// The image label starts transparent so only the text label shows until a store button is
		// requested.
		btnLabelImage.color = new Color(1f, 1f, 1f, 0f);
		Hide();
	}
	
	public void SetMessage(string dialogMessage, string buttonMessage, bool noFunction = false)
	{
		this.dialogText.text = dialogMessage;
		if (string.IsNullOrEmpty(buttonMessage)) {
			btnLabelText.text = "タイトルへ";
		} else if (buttonMessage.Equals("GooglePlay")) {
			btnLabelText.color = new Color(1f, 1f, 1f, 0f);
			btnLabelImage.color = new Color(1f, 1f, 1f, 1f);
			btnLabelImage.sprite = ConsoleUtil.Instance.GetSprite("dialog-button-store01");
			btnLabelImage.SetNativeSize();
			cb = OpenStore;
		} else if (buttonMessage.Equals("AppStore")) {
			btnLabelText.color = new Color(1f, 1f, 1f, 0f);
			btnLabelImage.color = new Color(1f, 1f, 1f, 1f);
			btnLabelImage.sprite = ConsoleUtil.Instance.GetSprite("dialog-button-store02");
			btnLabelImage.SetNativeSize();
			cb = OpenStore;
		} else {
			btnLabelText.text = buttonMessage;
		}
		// Overrides any store callback so confirm only closes the box, because a non-null cb also
		// keeps confirm from loading Title.
		if (noFunction) {
			cb = DoNothing;
		}
	}
	
	public void OnConfirmButtonPressed()
	{
		Hide();
		if (cb != null) {
			cb();
			cb = null;	//null代入して連続して反応しないようにする
		} else {
			SceneManager.LoadScene("Title");
		}
	}
	
	public void OnExtraButtonPressed()
	{
		SoundController.Instance.PlaySE(SE.BUTTON);
		Hide();
	}
	
	void DoNothing()
	{
	}
	
	public void Show()
	{
		Helper.ShowContent(gameObject);
	}
	
	public void Hide()
	{
		Helper.HideContent(gameObject);
		CanvasGroup cg = extraButton.GetComponent<CanvasGroup>();
		cg.alpha = 0f;
		cg.interactable = false;
		cg.blocksRaycasts = false;
	}
	
	public void ActivateExtraButton()
	{
		CanvasGroup cg = extraButton.GetComponent<CanvasGroup>();
		cg.alpha = 1f;
		cg.interactable = true;
		cg.blocksRaycasts = true;
	}

	public void OpenStore()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=net.dallelin.bassfishing");
	}
}
