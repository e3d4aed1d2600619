using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one player with one scene at a time, as Unity is: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestRun
{
	/// <summary>The player's stored data (PlayerPrefs, downloads) for the whole run: a fresh temporary folder, so
	/// nothing is read from or left in the home folder.</summary>
	[ModuleInitializer]
	internal static void UseAFreshDataFolder()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "unityplayer-tests-" + Guid.NewGuid().ToString("N")));
	}
}
