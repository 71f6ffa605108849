using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;

// the engine stand-in and the game keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the player does: the example's scene, typed commands.</summary>
static class Game
{
	/// <summary>
	/// One folder under the temp path, shared by every test and every start, so files written by
	/// one test stay there for the next.
	/// </summary>
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "program-tests", "persistent");

	// from the avatar screen to phase 1's gameplay: the default role (the scrub nurse), the right gear and placements
	public const string ToGameplay = @"
click Gender Next Button
click Staff Next Button
toggle Thyroid Shield Toggle
toggle Protective Vest Toggle
toggle Skirt Toggle
toggle Protective Glasses Toggle
toggle Personnal Geiger Counter Toggle
click Gear Done Button
drag Avatar AvatarLocation1
click Avatar Next Button
drag TableShield TableShieldLocation2
drag CeilingShield CeilingShieldLocation2
click Shield Next Button
click Start Phase Button";

	// phases 1 to 3 ended as they are, then phase 4: the results
	public const string ToResults = NextPhase + NextPhase + NextPhase + @"
click End Phase Button";

	// a phase ended: the procedure video plays, then the next phase starts
	public const string NextPhase = @"
click End Phase Button
wait 3.2
click Start Phase Button";

	public static void Start(params string[] args)
	{
		// no data server unless a test starts one
		InitializeGameData.pathToServer = "http://127.0.0.1:1/data.json";
		// The test's own arguments come first and the data folder is always appended, so no test
		// can start without it.
		Player.Start(args.Concat(new[] { "--data", Data }).ToArray());
	}

	public static void Play(string commands)
	{
		// The command constants begin with a newline so they can be appended to another string.
		// Their first piece is therefore empty, and it goes to Player.Execute like any other line.
		foreach (string line in commands.Split('\n'))
		{
			Player.Execute(line);
		}
	}

	// what the game prints to the console while it does something
	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Restored in finally so an assert that fails inside the action doesn't leave the console
		// captured for later tests.
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static string Show(string name)
	{
		return Player.Describe(name);
	}

	public static GameObject Find(string name)
	{
		return Player.FindAny(name);
	}

	public static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	public static UserInfo User => UserInfo.getInstance();

	public static Dictionary<Score.ElementNames, float> Tab(int tab)
	{
		// Tab 0 is the gear and tab 1 the placement. Phase n is in tab n + 1, so Tab(2) holds
		// phase 1.
		return User.GetScore().phaseScores[tab];
	}

	public static string Repository
	{
		get
		{
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			// Walks up from the test binaries to the folder holding the example session. If there
			// is none, Parent becomes null at the root and the next check throws.
			while (!File.Exists(Path.Combine(dir.FullName, "example", "session.txt")))
			{
				dir = dir.Parent;
			}
			return dir.FullName;
		}
	}
}
