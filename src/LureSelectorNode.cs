using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

/**
 * Lure List Node script deals with:
 * (1) Lure focusing - Sends this node to the LureSelectorController
 * (2) Lure's visual data switching (focused / in use marks on child images)
 */
public class LureSelectorNode : MonoBehaviour {

	public GameObject controller;
	
	/// <summary>
	/// Positive when owned and negated when locked; assigned by
	/// LureSelectorContentSlider.LoadContents.
	/// </summary>
	public int lureId {
		get; set;
	}
	
	/**
	 * Execute when a LureSelectorNode focused. 
	 * Sends this node to LureSelectorController.
	 */
	public void OnFocused() {
		if (controller != null)
		{
			controller.SendMessage("OnLureFocused", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void UpdateFocusedLure(int id) {
		// A child named "Focused" must exist. Clear color hides the mark without deactivating it.
		Image targetImage = transform.Find("Focused").GetComponent<Image>();
		if (lureId == id) {
			targetImage.color = Color.white;
		} else {
			targetImage.color = Color.clear;
		}
	}

	public void UpdateSelectedLure(int id) {
		// A child named "Using" must exist. Only the node whose id matches shows the mark.
		Image targetImage = transform.Find("Using").GetComponent<Image>();
		if (lureId == id) {
			targetImage.color = Color.white;
		} else {
			targetImage.color = Color.clear;
		}
	}
}
