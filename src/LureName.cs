using UnityEngine;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

/**
 * This script sets lure name from lure id.
 */
public class LureName : MonoBehaviour {

	/// <summary>
	/// Broadcast entry point; it forwards to RefreshLureName.
	/// </summary>
	public void UpdateProfile(int lureId) {
		RefreshLureName(lureId);
	}
	
	public void RefreshLureName(int lureId) {
		Image targetImage = GetComponent<Image>();
		targetImage.sprite = ConsoleUtil.Instance.GetNamePlate(lureId);
		// Resizes the image to the new sprite's own size.
		targetImage.SetNativeSize();
	}
}
