/*
 * Lure draw dialog that starts hidden. Whenever it is shown or updated, it broadcasts refresh
 * messages down its hierarchy so button states and expense labels match the current record. The
 * draw buttons pass "coin" or "ticket" to HomeController and do nothing when none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaDialogController : MonoBehaviour {
	public HomeController homeController;

	void Start() {
		LoadContents();
		this.Hide();
	}

	public void LoadContents() {
		// Messages reach components on this object and its children; objects without a receiver
		// are ignored.
		BroadcastMessage ("RefreshLureGachaButton", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage ("RefreshGachaAvailableExpense", SendMessageOptions.DontRequireReceiver);
	}

	public void ShowWithSound () {
		SoundController.Instance.PlaySE (SE.BUTTON);
		Show ();
	}
	/// <summary>
	/// Contents are reloaded before showing, so the values match the record at the moment the
	/// dialog opens.
	/// </summary>
	public void Show() {
		this.LoadContents();
		Helper.ShowContent(this.gameObject);
	}

	public void Hide() {
		Helper.HideContent(this.gameObject);
	}
	public void OnCloseButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
		this.Hide();
	}
	public void UseCoin() {
		if (null != this.homeController) {
			SoundController.Instance.PlaySE (SE.BUTTON);
			this.homeController.InvokeDrawLureLotsByCoin ("coin");
		}
	}

	public void UseTicket() {
		if (null != this.homeController) {
			SoundController.Instance.PlaySE (SE.BUTTON);
			this.homeController.InvokeDrawLureLotsByTicket ("ticket");
		}
	}

	public void UpdateGachaPanel() {
		BroadcastMessage ("RefreshLureGachaButton", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage ("RefreshGachaAvailableExpense", SendMessageOptions.DontRequireReceiver);
	}
}
