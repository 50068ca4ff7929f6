/*
 * Moves one sprite from right to left across the screen in two tweened legs and then destroys it.
 * StartSwiming fills three parallel queues with one duration, start point and end point per leg.
 * DoSwiming takes one entry from each queue and chains itself as the tween callback until the last
 * leg, which eases in and calls EndSwiming.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Swim : MonoBehaviour {

	private Queue<float> timeLimit;
	private Queue<Vector3> stPosition;
	private Queue<Vector3> edPosition;

	public Swim () {}

	public void StartSwiming(int area) {
		this.timeLimit = new Queue<float>();
		this.stPosition = new Queue<Vector3>();
		this.edPosition = new Queue<Vector3>();

		float r1 = Random.Range(0.25f, 0.75f);
		// The total time is 1.2 to 1.8 seconds, split by r1. For example, 1.5 seconds with r1 of
		// 0.4 gives legs of 0.6 and 0.9 seconds.
		float r2 = (Random.Range(-0.24f, 0.36f) + 1.44f);
		this.timeLimit.Enqueue(r2 * r1);
		this.timeLimit.Enqueue(r2 * (1.0f - r1));
		
		r1 = Random.Range(0.45f, 0.65f);
		// startX is 640 to 960, endX is 1280 to the left of it, and the turn is 45 to 65 percent
		// of the way along. Then y centres on 180 for area 0, 0 for area 1 and -180 for area 2,
		// offset by -80 to 100.
		float startX = Random.Range(0.0f, 320.0f) + (1280.0f / 2.0f);
		float endX = startX - 1280.0f;
		float turnX = ((endX - startX) * r1) + startX;
		float y = Random.Range(-80.0f, 100.0f) - (180.0f * (area - 1));
		this.stPosition.Enqueue(new Vector3(startX, y, 0.0f));
		this.edPosition.Enqueue(new Vector3(turnX, y, 0.0f));
		this.stPosition.Enqueue(new Vector3(turnX, y, 0.0f));
		this.edPosition.Enqueue(new Vector3(endX, y, 0.0f));

		this.DoSwiming();
	}
	
	public void DoSwiming() {
		// At least one entry must remain queued. While more than one remains, the leg eases out
		// and calls back here for the next one.
		if (this.timeLimit.Count > 1) {
			UnityEngine.UI.TweenPos.Tween(this.gameObject, this.timeLimit.Dequeue(), this.stPosition.Dequeue(), this.edPosition.Dequeue(), TweenMain.Style.Once, TweenMain.Method.EaseOut, this.DoSwiming, CSpace.Anchored);
		}
		else {
			UnityEngine.UI.TweenPos.Tween(this.gameObject, this.timeLimit.Dequeue(), this.stPosition.Dequeue(), this.edPosition.Dequeue(), TweenMain.Style.Once, TweenMain.Method.EaseIn, this.EndSwiming, CSpace.Anchored);
		}
	}

	public void EndSwiming() {
		Destroy(this.gameObject);
	}
}
