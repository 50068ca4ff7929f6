using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

// A player's way into the game, and what the player sees, for the tests of every scene.
public static class Play
{
	// Boot -> Title -> tap to start -> nickname -> OK -> Home, on the device and server of the test.
	public static void NewPlayer(string nickname)
	{
		StartAtTitle();
		Do("tap Title LoadAccount");
		Do("wait 1");
		Do("type Title/Background/PlayerNameBox/Nickname " + nickname);
		Do("tap Title OnNicknameOkButtonPressed");
		UntilHome();
	}

	// Quits and starts the game again on the same device and server; a player with an account reaches Home.
	// whileAway runs while the game is closed (the clock is back at the process start).
	public static void Restart(Action whileAway = null)
	{
		// whileAway runs after the reset and before the boot, so its edits are what the next start
		// reads.
		Engine.Quit();
		Engine.Reset();
		if (whileAway != null) {
			whileAway();
		}
		StartAtTitle();
		Do("tap Title LoadAccount");
		UntilHome();
	}

	public static void StartAtTitle()
	{
		Scenes.Register();
		Engine.LoadScene("Boot");
		Do("wait 1");
	}

	public static void UntilHome()
	{
		// At most 30 waits of 0.5 s, about 15 s; it never fails, so callers assert the scene.
		for (int i = 0; i < 30 && Engine.sceneName != "Home"; i++) {
			Do("wait 0.5");
		}
	}

	public static void Do(string line)
	{
		Commands.Run(line, Console.Out);
	}

	public static GameObject At(string path) => Commands.Find(path);
	public static string Text(string path) => At(path).GetComponent<Text>().text;
	/// <summary>
	/// A panel counts as shown when its anchorMin.y is below 1; hidden panels sit at 1 or above.
	/// </summary>
	public static bool Shown(string path) => At(path).GetComponent<RectTransform>().anchorMin.y < 1f;

	// What the game prints while play runs.
	public static string Printed(Action play)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			play();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Read from the environment each time, so it follows a change of LUREGIRLS_SERVER.
	/// </summary>
	public static string ServerFile => Path.Combine(Environment.GetEnvironmentVariable("LUREGIRLS_SERVER"), "server.json");

	// The server's store, changed by edit when given, as an operator would between two steps.
	public static JObject Server(Action<JObject> edit = null)
	{
		JObject store = JObject.Parse(File.ReadAllText(ServerFile));
		if (edit != null) {
			edit(store);
			// Written back only when edited, so reading never rewrites the store.
			File.WriteAllText(ServerFile, store.ToString());
		}
		return store;
	}

	// The server's record of the only player, changed by edit when given.
	public static JObject ServerPlayer(Action<JObject> edit = null)
	{
		// The edit sees the player inside the store, and the whole store is written.
		return PlayerIn(Server(edit == null ? null : s => edit(PlayerIn(s))));
	}

	/// <summary>
	/// Takes the first user; "as" gives null while that user has no player object.
	/// </summary>
	static JObject PlayerIn(JObject store) => ((JProperty)store["users"].First).Value["player"] as JObject;
}
