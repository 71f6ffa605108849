/*
 * Plays the example scene end to end through the Game helper: each test calls Game.Start for a
 * fresh game, feeds typed commands through Game.Play, and checks the text Game.Show gives for a
 * named object, which starts with its name and on or off and carries fields such as text=, isOn=
 * or alpha=. Other state is read through Game.User, Game.Tab and static getters of the game's
 * classes. Waits in the command lists let timed effects run out before the checks that follow
 * them.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Newtonsoft.Json;
using UglyToad.PdfPig;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, each played through the example's scene.</summary>
public class JobTests
{
	[Fact]
	public void Start_WithoutImport_StartsTheDefaultScenario()
	{
		Game.Start();
		Assert.StartsWith("Welcome Screen: on", Game.Show("Welcome Screen"));
		Assert.StartsWith("UIManager: off", Game.Show("UIManager"));

		Game.Play("click Start Button");

		Assert.StartsWith("Black Background: off", Game.Show("Black Background"));
		Assert.StartsWith("Avatar Selection Screen: on", Game.Show("Avatar Selection Screen"));
		Assert.Equal(new Vector3(20f, 1.5f, -4f), Camera.main.transform.position);
		Assert.Contains("Access and navigation [Phase 1]", Game.Show("Phase Title"));

		// a typed command with a missing or bad number is reported and the game goes on
		Console.SetIn(new StringReader("wait x\ndrag\nclick Start Button"));
		// Player.Main runs the three lines from the replaced Console.In with the same --data
		// folder and must return 0; Game.Output captures what it prints so the reports can be
		// counted.
		string output = Game.Output(() => Assert.Equal(0, Player.Main(new[] { "--data", Game.Data })));
		// A split gives one piece more than the phrase occurs: "wait x" and a bare "drag" make two
		// reports, three pieces, and 3 - 1 = 2.
		Assert.Equal(2, output.Split("bad command").Length - 1);
		Assert.StartsWith("Avatar Selection Screen: on", Game.Show("Avatar Selection Screen"));
	}

	[Fact]
	public void GameData_SavedToFile_ReadsBackTheSame()
	{
		Game.Start();
		string path = Path.Combine(Game.Data, "saved.json");
		GameData.GetInstance().titleOfPhases[0] = "Saved";
		GameData.setPathToFile(path);
		GameData.saveToFile();

		// Dropping the instance makes GetInstance rebuild the built-in scenario, whose first title
		// is checked to show the edit is gone before the file is read.
		GameData.SetInstance(null);
		Assert.Equal("Access and navigation", GameData.GetInstance().titleOfPhases[0]);
		GameData.tryToReadFromFile();

		Assert.Equal("Saved", GameData.GetInstance().titleOfPhases[0]);
		// The file's text must equal the indented JSON of what was read back, so the round trip
		// loses nothing.
		Assert.Equal(File.ReadAllText(path), JsonConvert.SerializeObject(GameData.GetInstance(), Formatting.Indented));

		// a file that can't be read is told of, and the game data stays
		GameData.setPathToFile(Path.Combine(Game.Data, "missing.json"));
		Assert.Contains("missing.json failed", Game.Output(GameData.tryToReadFromFile));
		Assert.Equal("Saved", GameData.GetInstance().titleOfPhases[0]);
	}

	[Fact]
	public void Gender_MakesTheCharacterAndTheStaffAgain()
	{
		Game.Start();
		Game.Play("click Start Button");
		// References kept from before the gender click; afterwards both compare equal to null
		// while objects of the same names are found again, so the character and the staff are
		// rebuilt rather than changed.
		GameObject character = Game.Find("Charactar");
		GameObject nurse = Game.Find("Scrub Nurse_0");

		Game.Play("click Female Button\nwait 0.5");

		Assert.False(Game.User.getGender());
		Assert.True(character == null);
		Assert.True(nurse == null);
		Assert.NotNull(Game.Find("Charactar"));
		Assert.NotNull(Game.Find("Scrub Nurse_0"));
		Assert.True(Game.Find("Female Avatar").transform.localPosition.z < Game.Find("Male Avatar").transform.localPosition.z);
	}

	[Fact]
	public void StaffRole_TheOneInFrontAfterASwipe()
	{
		Game.Start();
		Game.Play("click Start Button\nclick Gender Next Button");
		Assert.Contains("text=\"Scrub Nurse\"", Game.Show("Scrub Nurse_0"));
		GameObject character = Game.Find("Charactar");

		Game.Play("swipe left");
		Vector3 spawn = Game.Find("Staff Selection Room").transform.Find("Spawn").position;
		// One swipe left brings the surgeon within 0.01 of the room's Spawn point, and that front
		// role becomes the user's avatar on Next.
		Assert.True(Vector3.Distance(spawn, Game.Find("Surgeon_2").transform.position) < 0.01f);
		Assert.Contains("text=\"Surgeon\"", Game.Show("Surgeon_2"));
		Game.Play("click Staff Next Button");

		Assert.Equal(UserInfo.UserAvatar.Surgeon, Game.User.getAvatar());
		Assert.True(character == null);
		Assert.StartsWith("Gear Selection Screen: on", Game.Show("Gear Selection Screen"));
	}

	[Fact]
	public void Gear_TogglesPutItOnAndExcludeOthers()
	{
		Game.Start();
		Game.Play("click Start Button\nclick Gender Next Button\nclick Staff Next Button");

		Game.Play("toggle Cooking Apron Toggle\ntoggle Skirt Toggle");
		// Toggling the skirt switched the apron toggle back off, so only the skirt stays in the
		// gear list and on the model.
		Assert.Contains("isOn=False", Game.Show("Cooking Apron Toggle"));
		Assert.Equal(new[] { UserInfo.UserGear.Skirt }, Game.User.getGear());
		Transform character = Game.Find("Charactar").transform;
		Assert.True(character.Find("Skirt").gameObject.activeSelf);
		Assert.False(character.Find("CookingApron").gameObject.activeSelf);

		// the hands show only without gloves; the glasses come back when the gas mask comes off
		Game.Play("toggle Protective Gloves Toggle\ntoggle Rubber Gloves Toggle");
		Assert.False(character.Find("Hands").gameObject.activeSelf);
		Game.Play("toggle Protective Gloves Toggle\ntoggle Rubber Gloves Toggle\ntoggle Gas Mask Toggle\ntoggle Gas Mask Toggle");
		Assert.True(character.Find("Hands").gameObject.activeSelf);
		Assert.True(character.Find("NormalGlasses").gameObject.activeSelf);

		// all the yellow gear: the achievement rolls in
		Game.Play("toggle Skirt Toggle\ntoggle Hazmat Suit Toggle\ntoggle Big Geiger Counter Toggle\ntoggle Helmet Toggle\nwait 1");
		// Boots were never toggled yet end on; the four items are the suit, the big counter, the
		// helmet and the boots, since the skirt was toggled off.
		Assert.Contains("isOn=True", Game.Show("Boots Toggle"));
		Assert.Equal(4, Game.User.getGear().Count);
		Assert.Contains("alpha=1", Game.Show("Achievement"));

		// the suit off: the glasses come back with the body and the cap
		Game.Play("toggle Hazmat Suit Toggle");
		Assert.True(character.Find("NormalGlasses").gameObject.activeSelf);
	}

	[Fact]
	public void Placement_NextIsRefusedUntilEachIsPlaced()
	{
		Game.Start();
		// Joint2 is tilted before the game starts; its 10 degrees are checked again after the
		// placement screens.
		Game.Find("Joint2").transform.localRotation = Quaternion.Euler(10f, 0f, 0f);
		Game.Play("click Start Button\nclick Gender Next Button\nclick Staff Next Button\ntoggle Rubber Gloves Toggle\nclick Gear Done Button");
		Assert.True(Game.Find("RoomSurgeon").transform.Find("RubberGloves").gameObject.activeSelf);

		Game.Play("click Avatar Next Button");
		Assert.Contains("text=\"Please place your avatar\"", Game.Show("Avatar Warning"));
		Assert.StartsWith("Avatar Placement Screen: on", Game.Show("Avatar Placement Screen"));
		// dragged over neither a location nor the floor, the avatar stays where it was; dropped, it glows again
		EntityDragHandler drag = Game.Get<EntityDragHandler>("Avatar");
		Vector3 start = drag.transform.position;
		// A drag is begun and the mouse is put at the top centre of the screen, where neither a
		// location nor the floor is expected; the 0.1 second wait lets the handler see that
		// position.
		drag.OnDrag(new PointerEventData(null));
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height, 0f);
		Game.Play("wait 0.1");
		Assert.Equal(start, drag.transform.position);
		Game.Play("drag Avatar AvatarLocation1");
		Assert.True(Game.Get<GlowEffect>("Avatar").enabled);
		Game.Play("click Avatar Next Button\nclick Shield Next Button");
		// Each missing placement is refused with its own warning, the table shield first, then the
		// ceiling shield.
		Assert.Contains("text=\"Please place the table shield\"", Game.Show("Shield Warning"));
		Game.Play("drag TableShield TableShieldLocation3\nclick Shield Next Button");
		Assert.Contains("text=\"Please place the ceiling shield\"", Game.Show("Shield Warning"));
		Game.Play("drag CeilingShield CeilingShieldLocation2\nslide Ceiling Shield Height Slider 1\nclick Shield Next Button");

		Assert.StartsWith("Phase Instruction Screen: on", Game.Show("Phase Instruction Screen"));
		Assert.Equal(1, Game.User.getAvatarLocation());
		Assert.Equal(2, Game.User.getTableShieldLocation());
		Assert.Equal(1, Game.User.getCeilingShieldLocation());
		Assert.Equal(320f, Game.Find("Joint1").transform.localEulerAngles.z, 2);
		Assert.Equal(10f, Game.Find("Joint2").transform.localEulerAngles.x, 2);

		// stepping back moves the staff away from the bed, any control steps forward again
		Game.Play("click Start Phase Button");
		Transform bed = Game.Find("Bed").transform;
		Transform technician = Game.Find("RoomTechnician").transform;
		float before = Vector3.Distance(technician.position, bed.position);
		Game.Play("click Step Back Button");
		// Step Back must add more than 0.5 to the technician's distance from the bed, and the SID
		// toggle must restore the first distance to three decimals.
		Assert.True(Vector3.Distance(technician.position, bed.position) > before + 0.5f);
		Game.Play("toggle SID Low Toggle");
		Assert.Equal(before, Vector3.Distance(technician.position, bed.position), 3);
	}

	[Fact]
	public void CArm_ControlsTurnTheMachineAndChangeTheView()
	{
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay);

		Game.Play("toggle LAO Toggle\ntoggle CAUD Toggle\nwait 1");
		// LAO and CAUD turn the arm base to 30 degrees and the arm to 15; the fluoro image name
		// carries both angles.
		Assert.Equal(30f, Game.Find("ArmBase").transform.localEulerAngles.y, 2);
		Assert.Equal(15f, Game.Find("CArm").transform.localEulerAngles.x, 2);
		Assert.Contains("image=30-0-0-15", Game.Show("Fluoro Image"));

		Game.Play("toggle SID Low Toggle\npress Bed Up Button\nwait 0.5\nrelease Bed Up Button\npress Reset Arm Button");
		// SID Low puts the plate at z 0.75, and half a second of holding Bed Up brings the bed to
		// position 100.
		Assert.Equal(0.75f, Game.Find("Plate").transform.localPosition.z, 3);
		Assert.Equal(100, Game.Get<BedControl>("Bed").GetBedPosition());
		// ResetArm reads true while the Reset Arm Button is held, as it was pressed but not yet
		// released.
		Assert.True(MenuInput.ResetArm());

		Game.Play("release Reset Arm Button\nclick Collimation Plus Button\nselect Zoom Dropdown 2\ntoggle Quality Low Toggle");
		// One Collimation Plus click gives 20, the third zoom entry gives 40 and Low quality gives
		// 0.
		Assert.Equal(20f, Fluoroscopy.GetXCollimation());
		Assert.Contains("value=0.1", Game.Show("Upper Panel"));
		Assert.Equal(40f, Fluoroscopy.GetZoom(), 3);
		Assert.Equal(0f, Pixelator.GetQuality());

		Game.Play("click C-arm Off Button");
		Assert.StartsWith("Black Screen: on", Game.Show("Black Screen"));
		Assert.StartsWith("Monitor Canvas: off", Game.Show("Monitor Canvas"));
		// After C-arm Off, Reset and a second's wait bring the monitor back with the angles and
		// collimation at neutral and 0.
		Game.Play("click Reset Button\nwait 1");
		Assert.StartsWith("Monitor Canvas: on", Game.Show("Monitor Canvas"));
		Assert.Contains("isOn=True", Game.Show("LAO Neutral Toggle"));
		Assert.Equal(0f, Game.Find("ArmBase").transform.localEulerAngles.y, 2);
		Assert.Equal(0f, Fluoroscopy.GetXCollimation());

		Game.Play("click Patient File Button");
		Assert.Contains(GameData.GetInstance().preproceduralPlanning, Game.Show("Patient File"));
	}

	[Fact]
	public void TeamCommunication_PromptIsRecordedAndShownForTwoSeconds()
	{
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay);

		Game.Play("click Comm Prompts Button\nselect Prompts Dropdown 1");
		Assert.Contains("text=\"Is everyone protected?\"", Game.Show("Prompt Text"));
		Assert.Contains("not interactable", Game.Show("Prompts Dropdown"));
		Game.Play("wait 2");
		Assert.Contains("text=\"\"", Game.Show("Prompt Text"));

		Game.Play("click Answer Button");
		Assert.Contains("text=\"Everyone is protected.\"", Game.Show("Answer Panel"));
		Game.Play("wait 3");
		Assert.StartsWith("Answer Panel: off", Game.Show("Answer Panel"));

		Game.Play(Game.NextPhase);
		// Tab 2 holds phase 1's score, after the gear and placement tabs, so the prompt chosen in
		// phase 1 counts 1 there once the phase ends.
		Assert.Equal(1f, Game.Tab(2)[Score.ElementNames.CommPrompts]);
	}

	[Fact]
	public void Roadmap_PlaysWithTheControlsLockedAndTheLightsDimmed()
	{
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay);

		Game.Play("click Roadmap Button\nwait 1");
		Assert.StartsWith("Video Plane: on", Game.Show("Video Plane"));
		// One second into the roadmap the video plane is on, the ceiling light at 0.2 and End
		// Phase locked; by 3.5 seconds light and button are back.
		Assert.Contains("intensity=0.2", Game.Show("Ceiling Light"));
		Assert.Contains("not interactable", Game.Show("End Phase Button"));
		Game.Play("wait 2.5");
		Assert.Contains("intensity=1", Game.Show("Ceiling Light"));
		Assert.DoesNotContain("not interactable", Game.Show("End Phase Button"));

		// counted: phase 1 asks for none
		Game.Play("click End Phase Button");
		Assert.Equal(0f, Game.Tab(2)[Score.ElementNames.Roadmap]);
	}

	[Fact]
	public void Phases_VideoThenTheNextPhaseAndAfterTheLastTheResults()
	{
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay);

		Game.Play("click End Phase Button");
		// Ending a phase opens the procedure video; after 3.2 seconds it closes, phase 2's title
		// shows and a button leads back to the video.
		Assert.StartsWith("Procedure Screen: on", Game.Show("Procedure Screen"));
		Assert.StartsWith("Procedure Video Screen: on", Game.Show("Procedure Video Screen"));
		Game.Play("wait 3.2");
		Assert.StartsWith("Procedure Screen: off", Game.Show("Procedure Screen"));
		Assert.Contains("text=\"Initial angiography [Phase 2]\"", Game.Show("Phase Title"));
		Assert.StartsWith("Back To Video Button: on", Game.Show("Back To Video Button"));
		Assert.Equal(2, Game.User.getPhase());

		Game.Play("click Start Phase Button" + Game.NextPhase + Game.NextPhase + "\nclick End Phase Button");
		// Three more phase ends take the counter to 5, past the four phases, which opens the
		// results and removes the first video player.
		Assert.Equal(5, Game.User.getPhase());
		Assert.True(Game.Find("ProcedureVideoPlayer1") == null);
		Assert.StartsWith("Results Screen: on", Game.Show("Results Screen"));

		// a phase without its procedure video goes on to the next phase's instruction
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay);
		// The second Game.Start began a new game; pointing dataPath at a folder without the video
		// makes End Phase skip the procedure screen.
		Application.dataPath = Path.Combine(Game.Data, "no assets");
		Game.Play("click End Phase Button");
		Assert.StartsWith("Procedure Screen: off", Game.Show("Procedure Screen"));
		Assert.StartsWith("Phase Instruction Screen: on", Game.Show("Phase Instruction Screen"));
	}

	[Fact]
	public void Results_OfTheSampleSession()
	{
		Game.Start();
		// Game.Repository climbs from the test binaries to the folder with example/session.txt;
		// each of its lines runs as one command.
		foreach (string line in File.ReadAllLines(Path.Combine(Game.Repository, "example", "session.txt")))
		{
			Player.Execute(line);
		}

		Assert.Contains("text=\"100%\"", Game.Show("Total Score"));
		Assert.Contains("| 100% |", Game.Show("Placement Tab"));
		Assert.Contains("text=\"Phase 4 | 100%\"", Game.Show("Phase 4"));
		Game.Play("toggle Gear Tab");
		Assert.Contains("text=\"Thyroid Shield | Skirt | Personal Dosimeter | Lead Apron | Protect Eyewear\"", Game.Show("Gear Table"));
		Assert.DoesNotContain(" X", Game.Show("Gear Table"));
		Assert.Contains("Communication Prompts V, LAO-RAO V, CRAN-CAUD V, Zoom V, Collimation V, Image Quality V, SID V, Bed Height V", Game.Show("Phase Table"));
	}

	[Fact]
	public void Report_WritesScorePdfAndOpensIt()
	{
		string path = Path.Combine(Game.Data, PDFcreator.pdfName);
		// Deleting the old report first makes opening it prove that this run wrote the file.
		File.Delete(path);
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay + Game.ToResults + "\nclick PDF Button");

		Assert.Equal(path, Application.lastOpenedUrl);
		using (PdfDocument pdf = PdfDocument.Open(path))
		{
			string text = string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
			Assert.Contains("Performance report", text);
			Assert.Contains("1. Protective Wear", text);
			Assert.Contains("Lead Apron V", text);
			Assert.Contains("3. Access and navigation [Phase 1]", text);
			Assert.Contains("Collimation X", text);
			Assert.Contains("6. Control angiography [Phase 4] element score Roadmap X", text);
			Assert.Contains("Total 34%", text);
		}
	}

	[Fact]
	public void RestartAndQuit()
	{
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay + Game.ToResults);
		GameObject game = Game.Find("UIManager");

		Game.Play("click Quit Button");
		// Quit only raises the flag; it is set back so later tests, sharing this static state,
		// start clear.
		Assert.True(Application.quitRequested);
		Application.quitRequested = false;

		Game.Play("click Restart Button");
		// Restart destroys the old UIManager and returns to the start screen with phase 1, no gear
		// and the scrub nurse first.
		Assert.True(game == null);
		Assert.StartsWith("Start Button: on", Game.Show("Start Button"));
		Assert.Equal(1, Game.User.getPhase());
		Assert.Empty(Game.User.getGear());
		Game.Play("click Start Button\nclick Gender Next Button");
		Assert.Contains("text=\"Scrub Nurse\"", Game.Show("Scrub Nurse_0"));
	}

	[Fact]
	public void SmallScreens_OnMobileOrInTheEditorUnderSevenAndAHalfInches()
	{
		Game.Start("--platform", "Android", "--screen", "1280", "800", "320", "--server", "http://127.0.0.1:1/");
		// 1280 by 800 pixels at 320 dpi is about 1509 / 320 = 4.7 inches across, under 7.5, so on
		// Android the layout drops to one scenario column, scales buttons by 3 and disables the
		// patient file scrollbar with its handle hidden.
		Assert.True(ScreenAdjuster.ShouldAdjust());
		Assert.Equal(1, Game.Get<GridLayoutGroup>("Scenarios Grid").constraintCount);
		Game.Play("click Start Button\nclick Continue Button" + Game.ToGameplay + "\nclick Patient File Button");
		Assert.Equal(3f, Game.Find("Roadmap Button").transform.localScale.x);
		Assert.False(Game.Get<Scrollbar>("Patient File Scrollbar").interactable);
		Assert.Equal(0f, Game.Find("Patient File Scrollbar").transform.Find("Handle").GetComponent<Image>().color.a);

		Game.Start("--platform", "WindowsEditor", "--screen", "1920", "1080", "96");
		// 1920 by 1080 at 96 dpi is about 22.9 inches, too large even in the editor.
		Assert.False(ScreenAdjuster.ShouldAdjust());
		Game.Start("--platform", "LinuxPlayer", "--screen", "1280", "800", "320");
		// The same 4.7-inch screen on a Linux player is neither mobile nor editor, so nothing is
		// adjusted.
		Assert.False(ScreenAdjuster.ShouldAdjust());
	}
}
