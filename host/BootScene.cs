using UnityEngine;

// The "Boot" scene.
public static partial class BootScene
{
	public static void Build()
	{
	}
}
