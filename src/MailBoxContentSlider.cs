/*
 * Scrolls the mail list back to its top by setting the local y position to zero while keeping x
 * and z.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailBoxContentSlider : MonoBehaviour {
	public void ResetContentSliderPosition() {
		// Content slider positions to top
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		Vector3 pos = rectTransform.transform.localPosition;
		rectTransform.transform.localPosition = new Vector3(pos.x, 0, pos.z);
	}
}
