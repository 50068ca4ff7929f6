using UnityEngine;
using Make = Build;

// The "Boot" scene.
public static class BootScene
{
	public static void Build()
	{
		// the Parse SDK's initializer keeps its object across scenes
		Object.DontDestroyOnLoad(Make.Node(null, "ParseInitializer").AddComponent<ParseInitializer>().gameObject);
		GameObject boot = Make.Node(null, "Boot");
		NowConnecting processing = Make.Add<NowConnecting>(boot.transform, "NowConnecting");
		// The controller gets the NowConnecting node built just above as a RectTransform; both
		// live under the one Boot root.
		Make.Add<BootSceneController>(boot.transform, "BootSceneController").processing = Make.Rect(processing);
	}
}
