/*
 * Animates a portrait clone: BeginFadeIn fires the Animator's Show trigger, and BeginFadeOut
 * attaches a _2dxFX_Ghost effect that Update wipes from the left over 0.36 s, fading alpha in the
 * second half before destroying the object.
 */
using UnityEngine;

public class StoryModePortraitChanger : MonoBehaviour {
	private const float EXIT_TIME = 0.36f;
	_2dxFX_Ghost fx;
	float elapsed;
	bool running = false;

	void Update () {
		if (running) {
			elapsed += Time.deltaTime;
			fx._ClipLeft = Mathf.Clamp01(elapsed / EXIT_TIME);
			if (elapsed >= EXIT_TIME / 2) {
				fx._Alpha = Mathf.Clamp01(1f - (elapsed - (EXIT_TIME / 2)) / (EXIT_TIME / 2));
			}
			
			if (elapsed >= EXIT_TIME) {
				GameObject.Destroy(gameObject);
				running = false;
			}
		}
	}
	
	#region ActionFromController

	public void BeginFadeIn() {
		var animator = GetComponent<Animator>();
		animator.SetTrigger("Show");
	}
	
	public void BeginFadeOut() {
		fx = GetComponent<_2dxFX_Ghost>();
		// Later fade-out calls are ignored once the effect is attached.
		if (fx == null) {
			fx = gameObject.AddComponent<_2dxFX_Ghost>();
			fx._ClipLeft = 0f;
			fx._ClipRight = 0f;
			fx._ClipUp = 0f;
			fx._ClipDown = 0f;
			fx._Alpha = 1f;
			elapsed = 0f;
			running = true;
		}
	}

	#endregion
}
