using UnityEngine;

// The "Title" scene.
public static partial class TitleScene
{
	public static void Build()
	{
	}
}
