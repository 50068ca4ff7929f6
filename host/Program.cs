using System;
using UnityEngine;

// The start: plays the Unity player's part. Loads "Boot", then reads commands from standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene("Boot");
		string line;
		while ((line = Console.ReadLine()) != null) {
			Commands.Run(line, Console.Out);
		}
		Engine.Quit();
	}
}
