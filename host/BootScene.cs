using UnityEngine;
using B = Build;

// The "Boot" scene.
public static class BootScene
{
	public static void Build()
	{
		// the Parse SDK's initializer keeps its object across scenes
		Object.DontDestroyOnLoad(B.Node(null, "ParseInitializer").AddComponent<ParseInitializer>().gameObject);
		GameObject boot = B.Node(null, "Boot");
		NowConnecting processing = B.Add<NowConnecting>(boot.transform, "NowConnecting");
		B.Add<BootSceneController>(boot.transform, "BootSceneController").processing = B.Rect(processing);
	}
}
