// The start: registers the scene builders, loads the first scene (the Intro, or the one named on the command
// line) and runs the commands read from standard input, one a line, until the input ends or "quit".
using System;
using UnityEngine;

public static class Program
{
	public static void RegisterScenes()
	{
		Host.RegisterScene("Intro", IntroScene.Build);
		Host.RegisterScene("LoadingScene", LoadingScene.Build);
		Host.RegisterScene("MainMenu", MainMenuScene.Build);
		Host.RegisterScene("Mission01", MissionScene.Build);
	}

	public static int Main(string[] args)
	{
		RegisterScenes();

		string start = args.Length > 0 ? args[0] : "Intro";
		if (!Host.HasScene(start))
		{
			Console.Error.WriteLine("no scene " + start + " (Intro, LoadingScene, MainMenu, Mission01)");
			return 1;
		}
		Host.LoadScene(start);
		Host.Step(1f / 30f);    // the first frame: scripts have started, as when the scene first shows

		bool echo = Console.IsInputRedirected;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0)
				Console.WriteLine("> " + line.Trim());
			if (!Commands.Run(line))
				break;
		}
		return 0;
	}
}
