/*
 * Shows this panel only while the requested mode equals signature, switching a CanvasGroup's
 * alpha, interactivity and raycast blocking together. Start adds the CanvasGroup and applies mode
 * "N/A", so Start must run before any other mode is set.
 */
using UnityEngine;

public class ResultDialogCover : MonoBehaviour {
	
	public string signature;

	private CanvasGroup canvasGroup;
	
	public ResultDialogCover() {}

	private void Start() {
		this.canvasGroup = this.gameObject.AddComponent<CanvasGroup>();
		this.SetResultDialogContent("N/A");
	}

	public void CoverAction(string mode) {
		this.SetResultDialogContent(mode);
	}

	public void SetResultDialogContent(string mode) {
		if (mode.Equals(this.signature)) {
			this.canvasGroup.alpha = 1.0f;
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		else {
			this.canvasGroup.alpha = 0.0f;
			this.canvasGroup.interactable = false;
			this.canvasGroup.blocksRaycasts = false;
		}
	}
}
