/*
 * Exercises the game's server traffic against the shared fixture server or against an unreachable
 * address. Each test starts the game with its own arguments, plays click sequences, and asserts on
 * displayed element states and on the loaded game data. Every test in the class shares one server
 * process and one scenario folder, so a test that edits a file must restore it.
 */
using System.IO;
using Assets.Scripts;
using Xunit;

/// <summary>The jobs that reach the servers, against the server stand-in.</summary>
public class ServerTests : IClassFixture<ServerFixture>
{
	readonly ServerFixture server;

	public ServerTests(ServerFixture server)
	{
		this.server = server;
	}

	[Fact]
	public void ScenarioList_AndThePickedScenarioIsPlayed()
	{
		Game.Start("--server", server.Url);
		Game.Play("click Start Button");
		// The grid lists every served scenario, joined by " | ", including "broken" from the
		// fixture's truncated file.
		Assert.Contains("text=\"Endovascular Aneurysm Repair | EVAR | TEVAR | broken | data\"", Game.Show("Scenarios Grid"));

		Game.Play("click TEVAR\nclick Gender Next Button");

		Assert.StartsWith("Avatar Selection Screen: off", Game.Show("Avatar Selection Screen"));
		Assert.Contains("text=\"Circulating Nurse\"", Game.Show("Circulating Nurse_0"));
		Assert.Contains("text=\"Arch access [Phase 1]\"", Game.Show("Phase Title"));
		Assert.Equal("Lead aprons on, please", GameData.GetInstance().getAllPrompts()[0]);
	}

	[Fact]
	public void FailedFetch_ShowsTheErrorAndContinuePlaysTheDefault()
	{
		// The test expects nothing to answer on loopback port 1, so the scenario fetch fails and
		// the error popup appears.
		Game.Start("--server", "http://127.0.0.1:1/");
		Assert.StartsWith("Welcome Screen: on", Game.Show("Welcome Screen"));
		Game.Play("click Start Button");
		Assert.Contains("text=\"Retrival of scenarios failed.", Game.Show("Error PopUp"));

		Game.Play("click Continue Button");

		Assert.StartsWith("Error PopUp: off", Game.Show("Error PopUp"));
		Assert.StartsWith("Avatar Selection Screen: on", Game.Show("Avatar Selection Screen"));
		Assert.Contains("Access and navigation [Phase 1]", Game.Show("Phase Title"));
	}

	[Fact]
	public void UnreadableScenario_ShowsTheProcessingError()
	{
		Game.Start("--server", server.Url);
		Game.Play("click Start Button\nclick broken");
		Assert.Contains("text=\"Processing the scenario failed.", Game.Show("Error PopUp"));

		Game.Play("click Continue Button");

		Assert.StartsWith("Avatar Selection Screen: on", Game.Show("Avatar Selection Screen"));
		Assert.Contains("Access and navigation [Phase 1]", Game.Show("Phase Title"));
	}

	[Fact]
	public void DataJson_IsLoadedWhenTheGameStarts()
	{
		// no data server: the built-in scenario stays
		InitializeGameData.finished = false;
		Game.Start();
		Assert.True(InitializeGameData.finished);
		Assert.Equal("Access and navigation", GameData.GetInstance().titleOfPhases[0]);

		// Overwriting data.json with the TEVAR scenario makes a server-backed start load the "Arch
		// access" phases instead of the built-in ones.
		File.WriteAllText(Path.Combine(server.Folder, "data.json"), File.ReadAllText(Path.Combine(server.Folder, "TEVAR.json")));
		try
		{
			Game.Start("--server", server.Url);

			Assert.True(InitializeGameData.finished);
			Assert.Equal("Arch access", GameData.GetInstance().titleOfPhases[0]);
		}
		finally
		{
			// The finally block rewrites data.json even when an assert fails, because the folder
			// is shared by the other tests in this class.
			File.Copy(Path.Combine(server.Folder, "EVAR.json"), Path.Combine(server.Folder, "data.json"), true);
		}
	}

	[Fact]
	public void ScoreUpload_TheServerKeepsTheTotalShown()
	{
		Game.Start("--server", server.Url);
		Game.Play("click Start Button\nclick Endovascular Aneurysm Repair" + Game.ToGameplay + Game.ToResults);

		Assert.Contains("text=\"58%\"", Game.Show("Total Score"));
		// The score is read back from the server, so this checks that the uploaded value matches
		// the 58% shown on screen.
		Assert.Equal("score=58", server.Get("score"));
	}
}
