using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on a fresh device and a fresh server.
public static class Support
{
	public static void Fresh()
	{
		// Environment variables are process-wide, so tests run one at a time; the reset comes
		// after so the game reads the new folders.
		Environment.SetEnvironmentVariable("LUREGIRLS_DATA", NewFolder());
		Environment.SetEnvironmentVariable("LUREGIRLS_SERVER", NewFolder());
		UnityEngine.Engine.Reset();
	}

	public static string NewFolder()
	{
		// The folders are not removed.
		string path = Path.Combine(Path.GetTempPath(), "luregirls-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}
}
