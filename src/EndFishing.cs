/*
 * Shows the end-of-fishing banner. It tweens its anchors in, then plays a jingle and a voice line
 * picked by catch length. After a 0.96-second wait, and once the fishing result has been saved, it
 * tweens back out and finishes. Update polls both conditions, so the exit waits for whichever
 * comes last.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndFishing : DirectionActor {
	bool directionFinished = false;
	
	void Update () {
		if (directionFinished && DirectionController.Instance.fishingResultSaved) {
			// The flag is cleared first so the exit tween starts only once.
			directionFinished = false;
			OnDirectionFinished();
		}
	}
	
	protected override void LoadResources(string content) {
		SoundController.Instance.PlayBGMById("bgm03");
	}
	
	public override void StartDirection(string content) {
		content_ = content;
		
		LoadResources(content_);
		TweenAnchor.Tween(gameObject, 0.36f, new Vector4(0.0f, 1.0f, 1.0f, 2.0f), new Vector4(0.0f, 0.0f, 1.0f, 1.0f), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnMoveInCompleted);
	}
	
	public override void OnMoveInCompleted() {
		PlayRecord pr = PlayRecord.Instance;
		net.dallelin.luregirlsconverter.model.InGameCall igc = SoundController.Instance.LookupInGameCallByLureId(pr.playerProf.lureId);
		int bodyLength = DirectionController.Instance.succeeded ? pr.fishingCondition.bodyLength : pr.fishingCondition.bodyLengthOnFailed;
		// Integer division by ten; for example, 473 becomes 47, which lands in the 45 to 49 band
		// below.
		bodyLength /= 10;
		
		// GoodJob must hold at least five ':'-separated fields, since entries 1 to 4 are read by
		// length band.
		string[] responses = igc.GoodJob.Split(':');
		if (50 <= bodyLength) {
			SoundController.Instance.PlayVoiceById(responses[1]);
		}
		else if (45 <= bodyLength) {
			SoundController.Instance.PlayVoiceById(responses[2]);
		}
		else if (40 <= bodyLength) {
			SoundController.Instance.PlayVoiceById(responses[3]);
		}
		else {
			SoundController.Instance.PlayVoiceById(responses[4]);
		}
		SoundController.Instance.PlaySEById("jng02");
		StartCoroutine("Wait");
	}

	public override void OnDirectionFinished() {
		TweenAnchor.Tween(gameObject, 0.24f, new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(0.0f, 1.0f, 1.0f, 2.0f), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnMoveOutCompleted);
	}
	
	protected IEnumerator Wait() {
		yield return new WaitForSeconds(0.96f);
		directionFinished = true;
	}
	
	public override void OnMoveOutCompleted () {
		base.OnMoveOutCompleted();
	}
}
