/*
 * Makes the arrow bob up and down by starting a ping-pong TweenPos on itself in Start, placed
 * yOffs above its starting local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressArrow : MonoBehaviour {

	public float yOffs;

	void Start () {
		Animate();
	}

	public void Animate() {
		TweenPos tween = GetComponent<TweenPos>();
		// A tween is only built when no TweenPos is already on the object.
		if (tween == null) {
			RectTransform trans= GetComponent<RectTransform>();
			Vector3 srcPos = trans.localPosition;
			
			const float DURATION = 480f / 1000f;
			// Moves between y+yOffs and y+yOffs+6 over 0.48 s; with yOffs 480 and a start y of 0
			// that is 480 to 486.
			tween = TweenPos.Tween(
				gameObject, 
				DURATION, // duration 
				new Vector3 (srcPos.x, srcPos.y + yOffs, 0), // from
				new Vector3 (srcPos.x, srcPos.y + 6 + yOffs, 0), // to
				TweenMain.Style.PingPong, 
				TweenMain.Method.EaseOut, 
				null, 
				CSpace.Anchored);
		}
	}
}
