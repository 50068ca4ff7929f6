using UnityEngine;

// The scenes of the build, each made in code by its builder.
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Boot", BootScene.Build);
		Engine.RegisterScene("Title", TitleScene.Build);
		Engine.RegisterScene("Home", HomeScene.Build);
		Engine.RegisterScene("InGame", InGameScene.Build);
	}
}
