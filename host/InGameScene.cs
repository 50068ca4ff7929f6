using UnityEngine;

// The "InGame" scene.
public static partial class InGameScene
{
	public static void Build()
	{
	}
}
