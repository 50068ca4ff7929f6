using UnityEngine;
using UnityEngine.SceneManagement;

// The InGame "Game Controller": plays the fishing script one step per actor's move-out, then goes back Home.
public class GameController : MonoBehaviour
{
	public FlickTargetMaker flickTargetMaker;

	static readonly string[] fishing = {
		"Cut:Start Fishing", "Change Background:b01_1", "Change Silhouette:B-01",
		"x:F_3R", "Cut:01", "x:F_4R", "Cut:02", "Change Background:b02_2", "x:[Sp]", "Cut:03",
		"Change Silhouette:B-02", "x:F_5R", "Cut:04", "x:F_4R", "Cut:05", "x:F_6R", "Cut:06",
		"Cut:End Fishing", "Cut:Show Result"
	};

	// The first fishing: each flick is explained first, and the gauge does not run.
	static readonly string[] tutorial = {
		"Cut:Start Fishing", "Change Background:b01_1", "Change Silhouette:B-01",
		"Tut:01", "x:F_1R", "Tut:02", "x:F_3R", "Tut:03", "x:[Sp]",
		"Cut:End Fishing", "Cut:Show Result"
	};

	string[] script;
	bool firstFishing;
	int step = -1;

	void Start()
	{
		firstFishing = Tutorial.Instance.PreFirstStory();
		script = firstFishing ? tutorial : fishing;
		DirectionController.Instance.initialSilhouetteCode = PlayRecord.Instance.fishingCondition.fishType + "-01";
		SoundController.Instance.PlayBGMById("bgm05");
	}

	// The first step waits one frame, until every actor has started.
	void Update()
	{
		if (step < 0) {
			Next();
		}
	}

	public void OnDirectionMoveOutCompleted(GameObject actor)
	{
		Next();
	}

	void Next()
	{
		step++;
		if (firstFishing && step > 0 && script[step - 1] == "Cut:End Fishing") {
			// "Cut:End Fishing" moves out once the result is sent: the tutorial is done, as Title counts it.
			Helper.StoredTurorialState = new TurorialState() { progress = "EndFirstFishing" };
		}
		if (step == script.Length) {
			SceneManager.LoadScene("Home");
		} else if (script[step].StartsWith("x:")) {
			flickTargetMaker.StartDirection(script[step]);
		} else {
			DirectionController.Instance.StartDirection(script[step]);
		}
	}
}
