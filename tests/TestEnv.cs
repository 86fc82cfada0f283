using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, its own prefs file and no active profile.
public abstract class TestEnv : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

	protected TestEnv()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", prefsFile);
		PlayerPrefs.Reload();
		Host.Reset();
		Program.RegisterScenes();
		Host.Log = log.Add;
		ProfileManager.Instance.ActiveProfile = null;
		Mission.IsPaused = false;
	}

	public void Dispose()
	{
		Host.Reset();
		if (File.Exists(prefsFile)) File.Delete(prefsFile);
	}
}
