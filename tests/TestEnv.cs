using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, its own empty prefs file and no active profile.
public abstract class TestEnv : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

	protected TestEnv()
	{
		File.WriteAllText(prefsFile, "");     // empty, as mktemp makes it
		Environment.SetEnvironmentVariable("GAME_PREFS", prefsFile);
		PlayerPrefs.Reload();
		Host.Reset();
		Program.RegisterScenes();
		Host.Log = log.Add;
		ProfileManager.Instance.ActiveProfile = null;
		Mission.IsPaused = false;
	}

	// Runs player command lines; pressing a button that is not on, or tapping what is not shown, fails the test.
	protected static void Play(params string[] lines)
	{
		foreach (string line in lines)
		{
			if (line.StartsWith("press "))
				Assert.True(On(line.Substring(6)), "no button on: " + line.Substring(6));
			if (line.StartsWith("hold "))
				Assert.True(On(line.Substring(5, line.LastIndexOf(' ') - 5)), "no button on: " + line);
			if (line.StartsWith("tap "))
				Assert.True(Go(System.Text.RegularExpressions.Regex.Replace(line.Substring(4), @" #\d+$", "")).activeInHierarchy, "not shown: " + line.Substring(4));
			Commands.Run(line);
		}
	}

	// The object of that name, an active one first.
	protected static GameObject Go(string name)
	{
		GameObject found = Host.AllObjects.Where(go => go.name == name).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
		Assert.True(found != null, "no object " + name);
		return found;
	}

	protected static T Comp<T>(string name) where T : Component
	{
		return Go(name).GetComponent<T>();
	}

	protected static string Text(string name)
	{
		return Comp<tk2dTextMesh>(name).text;
	}

	// The button shows on the screen and can be pressed.
	protected static bool On(string name)
	{
		GameObject go = Go(name);
		tk2dButton button = go.GetComponent<tk2dButton>();
		return go.activeInHierarchy && button != null && button.enabled && Commands.OnScreen(go);
	}

	public void Dispose()
	{
		Host.Reset();
		if (File.Exists(prefsFile)) File.Delete(prefsFile);
	}
}
