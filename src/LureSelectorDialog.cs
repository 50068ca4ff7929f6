using UnityEngine;
using UnityEngine.UI;

/**
 * LureSelectorDialog script controls the Dialog of Lure Selector.
 * Relative scripts : LureSelectorContentSlider, LureSelectorContent.
 */
public class LureSelectorDialog : MonoBehaviour {

	/// <summary>
	/// Assigned in Start. ShowDialog or InactivateDialog called before Start would hit null.
	/// </summary>
	private CanvasGroup canvasGroup;
	
	// Executed on Start
	void Start () {
		// Set canvasGroup script.
		canvasGroup = GetComponent<CanvasGroup>();
		// Executed to make Lure list visibility false on start.
		HideDialog ();
	}
	
	public void ShowDialog() {
		// Make the LurePanel visibility true.
		Helper.ShowContent (gameObject);
	    
	    // Visibility and interactability are set separately; InactivateDialog blocks input without
	    // hiding.
	    canvasGroup.interactable = true;
	}
	
	public void InactivateDialog() {
	    canvasGroup.interactable = false;
	}
	
	// This method is executed when hide button on LurePanel is pressed.
	public void HideDialog () {
		// Make the LurePanel visibility false.
		Helper.HideContent (gameObject);
	    InactivateDialog();
	}
	
	// This method is executed when LurePanel is updated
	public void UpdateLurePanel () {
		// Refreshes the skill gauge first, then rebuilds the lure pages.
		BroadcastMessage("InvokeRefreshLureSkillLevelGauge", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("RefreshLureSelectorContent", SendMessageOptions.DontRequireReceiver);
	}
}
