using UnityEngine;

// A player's way into the game, for the tests of every scene.
public static class Play
{
	// Boot -> Title -> tap to start -> nickname -> OK -> Home, on the device and server of the test.
	public static void NewPlayer(string nickname)
	{
		Scenes.Register();
		Engine.LoadScene("Boot");
		Do("wait 1");
		Do("tap Title LoadAccount");
		Do("wait 1");
		Do("type Title/Background/PlayerNameBox/Nickname " + nickname);
		Do("tap Title OnNicknameOkButtonPressed");
		UntilHome();
	}

	// Quits and starts the game again on the same device and server; a player with an account reaches Home.
	// whileAway runs while the game is closed (the clock is back at the process start).
	public static void Restart(System.Action whileAway = null)
	{
		Engine.Quit();
		Engine.Reset();
		if (whileAway != null) {
			whileAway();
		}
		Scenes.Register();
		Engine.LoadScene("Boot");
		Do("wait 1");
		Do("tap Title LoadAccount");
		UntilHome();
	}

	public static void UntilHome()
	{
		for (int i = 0; i < 30 && Engine.sceneName != "Home"; i++) {
			Do("wait 0.5");
		}
	}

	public static void Do(string line)
	{
		Commands.Run(line, System.Console.Out);
	}
}
