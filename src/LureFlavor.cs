using UnityEngine;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;
/**
 * This script sets lurefile flavor text from lure id.
 */
public class LureFlavor : MonoBehaviour {
	private Text text;

	/**
     * Sets text of flavor text from lure id.
     */
	public void UpdateProfile(int lureId) {
		// The Text component is cached on the first call.
		text = text ?? this.GetComponent<Text>();

		LureProfile lureProfile = LureUtil.Instance.LookupLureProfileByLureId(lureId);
		// An unknown lure id keeps the previous flavor text.
		if (lureProfile != null) {
			text.text = lureProfile.Flavor;
		}
	}
}
