/*
 * Plays the start-of-fishing cut. Two banners slide in one after the other, hold, and slide out in
 * opposite directions while the silhouette image fades in. StartDirection loads background 0 and
 * the silhouette, shows the content, plays the lure's ReadyGo voice and starts the upper banner.
 * Each tween or coroutine then starts the next step through NextBanner, OnMoveInCompleted and
 * DirectionLoop, up to OnDirectionFinished. When the lower banner has left, OnMoveOutCompleted
 * hides the content and passes control to the base actor.
 */
using System.Collections;
using net.dallelin.luregirlsconverter.model;
using UnityEngine;
using UnityEngine.UI;

public class StartFishing : DirectionActor {

	public RectTransform upperBanner;
	public RectTransform lowerBanner;

	private GameObject nextImage;
	
	public StartFishing() {}
	
	/// <summary>
	/// The content argument is not read here. The background code is fixed at 0, and the silhouette
	/// code comes from DirectionController.
	/// </summary>
	protected override void LoadResources(string content) {
		int backgroundCode = 0;
		BackgroundResourceLoader.Instance.LoadBackground(backgroundCode);

		string silhouetteCode = DirectionController.Instance.initialSilhouetteCode;
		this.nextImage = FishImageLoader.Instance.LoadImage(silhouetteCode, true);
	}
	
	public override void StartDirection(string content) {
		this.content_ = content;
		
		this.LoadResources(this.content_);
		
		Helper.ShowContent(base.gameObject);

		// Both banners are reset off-screen before the tween, the upper at the left and the lower
		// at the right. This way every run starts from the positions the tweens expect.
		this.upperBanner.localPosition = new Vector3(-640.0f, 160.0f, 0.0f);
		this.lowerBanner.localPosition = new Vector3(640.0f, 64.0f, 0.0f);

		PlayRecord record = PlayRecord.Instance;
		InGameCall call = SoundController.Instance.LookupInGameCallByLureId(record.playerProf.lureId);
		SoundController.Instance.PlayVoiceById(call.ReadyGo);

		UnityEngine.UI.TweenPos.Tween(this.upperBanner.gameObject, 0.24f, new Vector3(-640.0f, 160.0f, 0.0f), new Vector3(0.0f, 160.0f, 0.0f), UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.EaseOut, this.OnUpperBannerMoveInCompleted, UnityEngine.UI.CSpace.Anchored);
	}

	public void OnUpperBannerMoveInCompleted() {
		base.StartCoroutine("NextBanner");
	}
	
	protected IEnumerator NextBanner() {

		// The upper banner holds alone for 1.2 seconds, then the lower banner slides in from the
		// right over 0.24 seconds.
		yield return new WaitForSeconds(1.20f);
		
		UnityEngine.UI.TweenPos.Tween(this.lowerBanner.gameObject, 0.24f, new Vector3(640.0f, 64.0f, 0.0f), new Vector3(0.0f, 64.0f, 0.0f), UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.EaseOut, this.OnMoveInCompleted, UnityEngine.UI.CSpace.Anchored);
	}

	public override void OnMoveInCompleted() {
		base.StartCoroutine("DirectionLoop");
	}
	
	protected IEnumerator DirectionLoop() {

		// Both banners stay in place for 0.48 seconds before the exit starts.
		yield return new WaitForSeconds(0.48f);

		this.OnDirectionFinished();
	}
	
	public override void OnDirectionFinished() {
		// The banners cross on the way out, the upper going right and the lower going left. Both
		// take 0.24 seconds, and only the lower tween's callback leads on to OnMoveOutCompleted.
		UnityEngine.UI.TweenPos.Tween(this.upperBanner.gameObject, 0.24f, new Vector3(0.0f, 160.0f, 0.0f), new Vector3(640.0f, 160.0f, 0.0f), UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.EaseOut, null, UnityEngine.UI.CSpace.Anchored);
		UnityEngine.UI.TweenPos.Tween(this.lowerBanner.gameObject, 0.24f, new Vector3(0.0f, 64.0f, 0.0f), new Vector3(-640.0f, 64.0f, 0.0f), UnityEngine.UI.TweenMain.Style.Once, UnityEngine.UI.TweenMain.Method.EaseOut, this.OnMoveOutCompleted, UnityEngine.UI.CSpace.Anchored);
		if (this.nextImage != null) {
			UnityEngine.UI.TweenAlpha.Tween(this.nextImage, 0.24f, 0.0f, 1.0f, null);
		}

		// The loaders are cleaned up as soon as the exit tweens start, without waiting for them to
		// finish.
		BackgroundResourceLoader.Instance.Cleaup();
		FishImageLoader.Instance.Cleaup();
	}

	public override void OnMoveOutCompleted() {
		Helper.HideContent(base.gameObject);
		base.OnMoveOutCompleted();
	}
}
