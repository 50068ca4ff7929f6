using UnityEngine;

// The "Home" scene.
public static partial class HomeScene
{
	public static void Build()
	{
	}
}
