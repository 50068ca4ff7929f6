/*
 * Shows the tracked bundle version, prefixed with "ver.", once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionView : MonoBehaviour {
	void Start () {
		Text text = this.GetComponent<Text> ();
		text.text = "ver." + TrackedBundleVersion.Instance.current.version;
	}
}
