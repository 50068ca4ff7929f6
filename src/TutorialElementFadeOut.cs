/*
 * Fades its object's alpha from 1 to 0 over 0.12 s on Start, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialElementFadeOut : MonoBehaviour {
	void Start () {
		TweenAlpha.Tween(gameObject, 0.12f, 1f, 0f, OnFadeFinished);
	}

	public void OnFadeFinished() {
		GameObject.Destroy(gameObject);
	}
}
