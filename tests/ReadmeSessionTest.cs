/*
 * Replays the README's indented command block against the engine, starting in the Intro scene
 * after one 1/30 s step, with console output captured. The captured text must then hold none of
 * the refusal phrases. The scene must show Mission01 loaded, a worker in the cloned office room
 * and the first objective finalised.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The README's first session, line by line through the player's commands, from the Intro into Mission01.
public class ReadmeSessionTest : TestEnv
{
	[Fact]
	public void FirstSession_EndsInMission01WithARoomAWorkerAndTheFirstObjectiveDone()
	{
		string[] readme = File.ReadAllLines(Path.Combine(Here(), "..", "README.md"));
		// Keeps the lines after the heading, past any blank ones, up to the first line not
		// indented by four spaces.
		string[] session = readme.SkipWhile(line => !line.StartsWith("A first session")).Skip(1)
			.SkipWhile(line => line.Trim().Length == 0).TakeWhile(line => line.StartsWith("    ")).ToArray();
		Assert.True(session.Length > 20);

		StringWriter printed = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(printed);
		try
		{
			Host.LoadScene("Intro");
			Host.Step(1f / 30f);
			foreach (string line in session)
				Commands.Run(line);
		}
		finally
		{
			Console.SetOut(console);
		}

		// every press, tap, type and enter found what it needed
		foreach (string refusal in new[] { "is not active or is off", "is off screen", "no button ", "nothing active named", "no active ", "no keyboard is open", "unknown command" })
			Assert.DoesNotContain(refusal, printed.ToString());
		Assert.Equal("Mission01", Application.loadedLevelName);
		Room office = Host.AllObjects.Select(go => go.GetComponent<Room>()).First(room => room != null && room.name == "MintOffice(Clone)");
		Assert.NotNull(office.workers[0]);
		Mission mission = Host.AllObjects.Select(go => go.GetComponent<Mission>()).First(m => m != null);
		Assert.Equal(ObjectiveState.Finalised, mission.objectives[0].state);
	}

	/// <summary>
	/// CallerFilePath supplies this source file's path, so README.md is found relative to the tests
	/// folder.
	/// </summary>
	static string Here([CallerFilePath] string path = "")
	{
		return Path.GetDirectoryName(path);
	}
}
