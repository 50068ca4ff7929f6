using UnityEngine;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

/**
 * This script sets lure image from lure id.
 */
public class LureImage : MonoBehaviour {
	private Image image;

	/**
     * Sets lure image from lure id.
     */
	public void UpdateProfile(int lureId) {
		// The Image is looked up once and reused on later calls.
		image = image ?? this.GetComponent<Image>();
		image.sprite = ConsoleUtil.Instance.GetLureIcon(lureId);
	}
}
