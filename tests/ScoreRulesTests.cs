/*
 * Checks how the score is built: most tests drive UserInfo directly on a fresh game from NewGame
 * and read GetScore().phaseScores, where tab 0 is the gear, tab 1 the placement and tabs 2 to 5
 * phases 1 to 4. A tab's TotalTabScore is its share of right elements as a percentage rounded up,
 * and TotalGameScore their mean over the six tabs. The last test plays two phases in the scene
 * instead.
 */
using Assets.Scripts;
using UnityEngine;
using Xunit;
using Element = Assets.Scripts.Score.ElementNames;
using Wear = Assets.Scripts.UserInfo.UserGear;

/// <summary>The rules that the score rests on.</summary>
public class ScoreRulesTests
{
	// a new game on the built-in scenario, with a machine and a bed to record
	static UserInfo NewGame()
	{
		Host.Reset();
		GameData.SetInstance(null);
		UserInfo user = UserInfo.getInstance();
		user.reset();
		GameObject room = new GameObject("Room");
		user.setMachine(room.AddComponent<MachineControl>());
		user.setBed(room.AddComponent<BedControl>());
		return user;
	}

	[Fact]
	public void Gear_RightWhereWornAndRequired_LeftOutWhereNeither()
	{
		UserInfo user = NewGame();
		user.UpdateGear(Wear.ThyroidShield, true);
		user.UpdateGear(Wear.SunGlasses, true);
		user.UpdateGear(Wear.Helmet, true);
		user.UpdateGear(Wear.Helmet, false);
		user.DoneGear();
		user.UpdateGear(Wear.LeadApron, true);

		var gear = user.GetScore().phaseScores[0];

		Assert.Equal(1f, gear[Element.ThyroidShield]);
		Assert.Equal(0f, gear[Element.SunGlasses]);
		Assert.Equal(0f, gear[Element.LeadApron]);
		// The thyroid shield worn and required scores 1, sunglasses worn but not required 0, the
		// lead apron put on only after DoneGear 0, and the helmet, put on then off and not
		// required, -1, which the total leaves out; 1 of 6 is 16.7, rounded up to 17.
		Assert.Equal(-1f, gear[Element.Helmet]);
		// 1 of the 6 counted: the 5 required and the sunglasses
		Assert.Equal(17f, gear[Element.TotalTabScore]);
	}

	[Fact]
	public void Placement_RightOnTheScenariosLocation_NoneWhereNearNone()
	{
		UserInfo user = NewGame();
		user.setAvatar(UserInfo.UserAvatar.Nurse);
		user.updateAvatarLocation(new Vector3(-0.9f, 0f, 0.6f));
		user.updateTableShieldLoc(new Vector3(-0.8f, 0f, 0.97f));
		user.updateCeilingShieldLoc(new Vector3(3f, 0f, 3f));

		// The avatar is taken as location 1, which is right; the table shield as location 0, which
		// this scenario does not ask for; and the ceiling shield, near none, as -1, so 1 of 3 is
		// 33.3, rounded up to 34.
		Assert.Equal(1, user.getAvatarLocation());
		Assert.Equal(0, user.getTableShieldLocation());
		Assert.Equal(-1, user.getCeilingShieldLocation());
		var placement = user.GetScore().phaseScores[1];
		Assert.Equal(1f, placement[Element.AvatarPlacement]);
		Assert.Equal(0f, placement[Element.TableShieldPlacement]);
		Assert.Equal(0f, placement[Element.CielingShieldPlacement]);
		Assert.Equal(34f, placement[Element.TotalTabScore]);

		// the ceiling shield's right location differs from the centre only in height
		user.updateCeilingShieldLoc(new Vector3(-0.366f, 2.1f, 0.0163f));
		Assert.Equal(2, user.getCeilingShieldLocation());
	}

	[Fact]
	public void Prompts_CountOnlyAllInTheirOrder_NoneWhereTheScenarioAsksNone()
	{
		string[] prompts = GameData.GetInstance().getAllPrompts();
		UserInfo user = NewGame();
		// Each endPhase closes the current phase, so these prompts fall into phases 1 to 4, tabs 2
		// to 5: one prompt in phase 1 counts 1, an empty phase 2 and prompts[2] alone in phase 3
		// count 0, and prompts[2] then prompts[1] in phase 4 count 0.
		user.updatePrompts(prompts[0]);
		user.endPhase();
		user.endPhase();
		user.updatePrompts(prompts[2]);
		user.endPhase();
		user.updatePrompts(prompts[2]);
		user.updatePrompts(prompts[1]);
		user.endPhase();
		Score score = user.GetScore();
		Assert.Equal(1f, score.phaseScores[2][Element.CommPrompts]);
		Assert.Equal(0f, score.phaseScores[3][Element.CommPrompts]);
		Assert.Equal(0f, score.phaseScores[4][Element.CommPrompts]);
		Assert.Equal(0f, score.phaseScores[5][Element.CommPrompts]);

		user = NewGame();
		// Here phase 2 with prompts[1] twice counts 0, phase 3 with none counts 1, and phase 4
		// with prompts[1] then prompts[2] counts 1.
		user.endPhase();
		user.updatePrompts(prompts[1]);
		user.updatePrompts(prompts[1]);
		user.endPhase();
		user.endPhase();
		user.updatePrompts(prompts[1]);
		user.updatePrompts(prompts[2]);
		user.endPhase();
		score = user.GetScore();
		Assert.Equal(0f, score.phaseScores[3][Element.CommPrompts]);
		Assert.Equal(1f, score.phaseScores[4][Element.CommPrompts]);
		Assert.Equal(1f, score.phaseScores[5][Element.CommPrompts]);
	}

	[Fact]
	public void Totals_EachTabsShareOfRight_TheGameTheMeanOfTheTabs()
	{
		UserInfo user = NewGame();
		foreach (UserInfo.UserGear item in GameData.GetInstance().correctGear)
		{
			user.UpdateGear(item, true);
		}
		user.DoneGear();
		user.setAvatar(UserInfo.UserAvatar.Nurse);
		user.updateAvatarLocation(new Vector3(-0.988f, 0f, 0.635f));

		Score score = user.GetScore();

		Assert.Equal(100f, score.phaseScores[0][Element.TotalTabScore]);
		Assert.Equal(34f, score.phaseScores[1][Element.TotalTabScore]);
		// phases not played yet score nothing
		Assert.Equal(0f, score.phaseScores[2][Element.TotalTabScore]);
		Assert.Equal(6, score.GetNumOfPhases());
		// Tab totals 100, 34 and four zeros make 134 / 6 = 22.3, rounded up to 23.
		Assert.Equal(23f, score.TotalGameScore);
	}

	[Fact]
	public void PhaseSettings_RightAndWrongAgainstTheScenario()
	{
		Game.Start();
		Game.Play("click Start Button" + Game.ToGameplay);
		// phase 1 all wrong: a roadmap not asked for, no prompt, RAO 30, CAUD 15, zoom 40 %, collimation 80 %, high quality and SID, the bed down
		Game.Play("click Roadmap Button\nwait 3.2\ntoggle RAO Toggle\ntoggle CAUD Toggle\nselect Zoom Dropdown 2");
		Game.Play("click Collimation Plus Button\nclick Collimation Plus Button\nclick Collimation Plus Button" + Game.NextPhase);
		// phase 2 all right: a roadmap at LAO 30, its prompt, zoom 0, collimation 20 %, low quality and SID, the bed up
		Game.Play("click Comm Prompts Button\nselect Prompts Dropdown 2\ntoggle LAO Toggle\ntoggle CAUD Neutral Toggle\nselect Zoom Dropdown 0");
		Game.Play("click Collimation Minus Button\nclick Collimation Minus Button\ntoggle Quality Low Toggle\ntoggle SID Low Toggle");
		Game.Play("press Bed Up Button\nwait 0.5\nrelease Bed Up Button\nclick Roadmap Button\nwait 3.2\nclick End Phase Button");

		// Phase 1's settings land in tab 2 and phase 2's in tab 3, so each of the nine elements
		// must score 0 in the first and 1 in the second.
		Score score = Game.User.GetScore();
		foreach (Element element in new[] { Element.Roadmap, Element.CommPrompts, Element.RAO, Element.Caud, Element.Zoom, Element.Collimation, Element.Quality, Element.SID, Element.BedHeight })
		{
			Assert.Equal(0f, score.phaseScores[2][element]);
			Assert.Equal(1f, score.phaseScores[3][element]);
		}
	}
}
