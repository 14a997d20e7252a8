/*
 * Plays the level from the menu: the kart choice at load, the tap that starts the countdown, the
 * HUD texts, pause and restart, and the report menus after crashes, game over and checkpoints. It
 * also covers sector loops, the back key and the R key. Most tests begin with Drive, which leaves
 * MainController.state at 2 once the countdown ends. Report buttons are pressed with Player.Tap on
 * an object seen through a named camera, and HUD values are read back through Hud. At 30 frames a
 * second, each second is 30 steps. Static fields on MainController, PlayerProperties and CarMoveS
 * carry the run across scene loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level: the start, the countdown, the HUD and the report menus.</summary>
public class LevelTests : SceneTest
{
	[Fact]
	public void TheChosenKartStaysTheOthersGoAndTheStartMenuShows()
	{
		// Locked karts have no play button (see MenuTests), so karts 1 and 2 are unlocked before
		// PlayKart(2) browses to kart 2.
		Unlock(1, 2);
		ToSelection();
		PlayKart(2);
		Frames(1);
		// Only the chosen kart's object remains in the loaded level.
		Assert.NotNull(GameObject.Find("KartParentSmall2"));
		Assert.Null(GameObject.Find("KartParentSmall0"));
		Assert.Null(GameObject.Find("KartParentSmall6"));
		// State 0 is the start menu, drawn through GUI before any tap. The on-screen controls
		// appear only once play begins.
		Assert.Equal(0, MainController.state);
		Assert.Contains("texture menu_back", GUI.Drawn[0].ToString());
		Assert.Null(GameObject.Find("controls"));
		// The chosen kart's CarMoveS is expected to have a turnangle of 0.9.
		Assert.Equal(0.9f, Kart.GetComponent<CarMoveS>().turnangle);
		Assert.Equal("r_restart_gameover", MainController.r_restart_gameover.name);
	}

	[Fact]
	public void ATapCountsDownThreeTwoOneGoThenPlayStarts()
	{
		ToSelection();
		PlayKart(0);
		// Traced from the tap: "3" at frame 1, "2" at frame 31, and "GO!" at frame 91 with the
		// kart still kinematic. Play (state 2) begins by frame 113, with the camera follow
		// attached and the kart's physics live.
		Player.Tap(400, 240);
		Frames(1);
		Assert.Equal("3", Hud("text_321"));
		Frames(30);
		Assert.Equal("2", Hud("text_321"));
		Frames(60);
		Assert.Equal("GO!", Hud("text_321"));
		Assert.True(Kart.rigidbody.isKinematic);
		Frames(22);
		Assert.Equal(2, MainController.state);
		Assert.Equal("", Hud("text_321"));
		Assert.NotNull(Camera.main.GetComponent<SmoothFollow2cs>());
		Assert.NotNull(GameObject.Find("controls"));
		Assert.False(Kart.rigidbody.isKinematic);
	}

	[Fact]
	public void TheHudCountsDistanceCheeseAndRoutes()
	{
		Drive();
		// Thirty frames at speed 30 show 9m on the distance HUD.
		Player.Speed(30);
		Frames(30);
		Assert.Equal("9m", Hud("distance_hud"));
		// One cheese, then spirax_1 reached from special0, give "1/0" for cheese required and
		// "1/2" for routes.
		Player.Touch("chheese1");
		Player.Speed(0);
		Player.Place("special0");
		Frames(1);
		Player.Touch("spirax_1");
		Frames(1);
		Assert.Equal("1/0", Hud("cheeserequired_hud"));
		Assert.Equal("1/2", Hud("routes_hud"));
	}

	[Fact]
	public void PauseButtonAndAlertPauseResumeAndGoHome()
	{
		// Each TapGui acts at once, with no frame stepped. The first tap freezes the kart as
		// kinematic behind pause_alert. The second tap resumes play and keeps the speed of 30.
		Drive();
		Player.Speed(30);
		Frames(1);
		Player.TapGui("pause");
		Assert.NotNull(GameObject.Find("pause_alert"));
		Assert.True(Kart.rigidbody.isKinematic);
		Player.TapGui("pause");
		Assert.Null(GameObject.Find("pause_alert"));
		Near(30f, Kart.rigidbody.velocity.magnitude);

		// The alert's ok button resumes play the same way and clears pausecheck_bool.
		Player.TapGui("pause");
		Player.Tap("ok_pause_alert", "HudCam");
		Assert.False(CarMoveS.pausecheck_bool);
		Assert.Null(GameObject.Find("pause_alert"));
		Near(30f, Kart.rigidbody.velocity.magnitude);

		// The alert's home button loads the menu level.
		Player.TapGui("pause");
		Player.Tap("home_pause_alert", "HudCam");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void RestartButtonAndAStuckKartRespawnAtTheStart()
	{
		Drive();
		Player.Speed(30);
		Frames(20);
		// Restart passes through state 10 for one frame. Play then resumes at spstart1 with zero
		// velocity, compared as strings.
		Player.TapGui("restart");
		Assert.Equal(10, MainController.state);
		Frames(1);
		Assert.Equal(2, MainController.state);
		KartAt("spstart1");
		Assert.Equal(Vector3.zero.ToString(), Kart.rigidbody.velocity.ToString());

		// A kart left at x = -50 is still in play after 120 frames. By frame 250 it is back at
		// spstart1, which is the stuck-kart respawn.
		Player.Place(new Vector3(-50, 0, 0));
		Frames(120);
		Assert.Equal(2, MainController.state);
		Frames(130);
		KartAt("spstart1");
	}

	[Fact]
	public void CrashMenuOkRespawnsAtTheNearestReachedSpawnPointElseTheFirstReached()
	{
		Drive();
		// Five lives keep these crashes from ending the game. Both spawn points are passed at
		// speed, so both flags get set.
		PlayerProperties.number_of_lives = 5;
		Player.Speed(30);
		foreach (string sp in new[] { "spawnpoint1", "spawnpoint2" })
		{
			Player.Place(sp);
			Frames(1);
		}
		// From x = -215 the crash is expected to respawn the kart at spawnpoint2, the nearer of
		// the two flagged points.
		Player.Place(new Vector3(-215, 0, 0));
		Crash("coll_wall");
		Assert.Equal(4, MainController.state);
		Assert.Contains("[sound] wall", log.ToString());
		Assert.Null(GameObject.Find("controls"));
		Player.Tap("r_ok_crashed", "reportcam");
		KartAt("spawnpoint2");
		Assert.NotNull(GameObject.Find("controls"));

		Player.Speed(30);
		// After spawnpoint3 is flagged and the kart crashes at x = -2, the respawn goes to
		// spawnpoint3.
		Player.Place("spawnpoint3");
		Frames(1);
		Player.Place(new Vector3(-2, 0, 0));
		Crash("trap");
		Player.Tap("r_ok_crashed", "reportcam");
		KartAt("spawnpoint3");

		// The next crash, with no move since that respawn, sends the kart to spstart1 and play
		// resumes.
		Crash("trap");
		Player.Tap("r_ok_crashed", "reportcam");
		KartAt("spstart1");
		Assert.Equal(2, MainController.state);
	}

	[Fact]
	public void GameOverScoresCountsUpPopsInAndKeepsTheHigherHighScore()
	{
		// A stored high score of 70 and 40 saved cheese. Distance is set after Drive because play
		// resets it to 0 (see MenuTests).
		PlayerPrefs.SetFloat("highscore", 70f);
		PlayerPrefs.SetInt("cheese_total", 40);
		Drive();
		PlayerProperties.distance = 523.7f;
		// Kart 0 starts with one life, so this crash leads to game over (state 3) with no lives
		// left.
		Crash("Obstacle");
		Assert.Equal(3, MainController.state);
		Assert.Equal(0, PlayerProperties.number_of_lives);
		Frames(1);
		// A score of 60 is below the stored 70, so the high score text keeps 70. The 40 stored
		// plus the 20 bonus give the 60 expected in cheese_total.
		Assert.Equal(60f, PlayerProperties.score);
		Assert.Equal(60, PlayerPrefs.GetInt("cheese_total"));
		Assert.Equal("70", Hud("r_highscore_gameover"));
		Assert.Equal("20", Hud("r_bonuscheese_gameover"));
		// One frame in, the score text is still counting up and the restart button is at zero
		// scale. After 60 more frames the text reads 60 and the button has grown to 0.185.
		Assert.InRange(float.Parse(Hud("r_score_gameover")), 1f, 59f);
		Assert.Equal(0f, MainController.r_restart_gameover.transform.localScale.x);
		Frames(60);
		Assert.Equal("60", Hud("r_score_gameover"));
		Near(0.185f, MainController.r_restart_gameover.transform.localScale.x);

		// Restart returns to play with one life again.
		Player.Tap("r_restart_gameover", "reportcam");
		Frames(1);
		Assert.Equal(2, MainController.state);
		Assert.Equal(1, PlayerProperties.number_of_lives);
		// Distance 350 now gives a score of 74, above 70, so the saved highscore is overwritten.
		PlayerProperties.distance = 350f;
		Crash("Obstacle");
		Frames(1);
		Assert.Equal(74f, PlayerProperties.score);
		Assert.Equal(74f, PlayerPrefs.GetFloat("highscore"));

		Frames(60);
		Player.Tap("r_back_gameover", "reportcam");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCheckpointMenusCountDownOrRespawnAtARouteAndFailureRespawns()
	{
		// Reaching special0 fills the buffer. Touching spirax_1 then opens the checkpoint menu
		// (state 7) at full scale within 60 frames, and its ok respawns the kart at special1.
		Drive();
		Player.Place("special0");
		Frames(1);
		Assert.Equal("special0", Specialpointscript.buffer.name);
		Player.Touch("spirax_1");
		Frames(60);
		Assert.Equal(7, MainController.state);
		Assert.Equal(1f, GameObject.Find("r_checkpoint_menu").transform.localScale.x);
		Player.Tap("r_ok_checkpoint", "reportcam");
		KartAt("special1");
		Assert.Equal(2, MainController.state);

		// With cheesecount_check[0][0] at 5, spirax_2 fails at once: state 8, the failure texture
		// on the next frame, and a screen tap that respawns the kart at special1.
		Specialpointscript.cheesecount_check[0][0] = 5;
		Frames(1);
		Player.Touch("spirax_2");
		Assert.Equal(8, MainController.state);
		Frames(1);
		Assert.Contains("texture checkpoint_failure", GUI.Drawn[0].ToString());
		Player.Tap(400, 240);
		Assert.Equal(2, MainController.state);
		KartAt("special1");

		// With the value back at 0, spirax_2 passes and loads scener0s1 in state 6. Its ok starts
		// a countdown from "5"; "1" shows 120 frames later, and play begins 50 frames after that
		// at either start point.
		Specialpointscript.cheesecount_check[0][0] = 0;
		Frames(1);
		Player.Touch("spirax_2");
		Frames(1);
		Assert.Equal("scener0s1", Application.loadedLevelName);
		Assert.Equal(6, MainController.state);
		Frames(1);
		Player.Tap("r_ok_checkpoint", "reportcam");
		Frames(1);
		Assert.Equal("5", Hud("text_321"));
		Frames(120);
		Assert.Equal("1", Hud("text_321"));
		Frames(50);
		Assert.Equal(2, MainController.state);
		Assert.Contains(new[] { "spstart1", "spstart2" }, n => Vector3.Distance(GameObject.Find(n).transform.position, Kart.transform.position) < 0.01f);
	}

	[Fact]
	public void SectorsAdvanceThenTheLevelLoopsWithHigherDifficultyUpToThree()
	{
		Drive();
		// Difficulty is set to 2, then the last sector is loaded and its start menu tapped
		// directly, without going back through the menu.
		MainController.difficulty = 2;
		EngineHost.Load("scener0s4");
		Frames(1);
		Player.Tap(400, 240);
		Frames(120);
		// Finishing the last sector loops to scener0s0, raises difficulty to 3, sets
		// difficulty_int to 1 and percent_covered to 100, and shows the difficulty notice a frame
		// later.
		Player.Touch("spirax_final");
		Frames(1);
		Assert.Equal("scener0s0", Application.loadedLevelName);
		Assert.Equal(3, MainController.difficulty);
		Assert.Equal(1, MainController.difficulty_int);
		Assert.Equal(100f, MainController.percent_covered);
		Frames(1);
		Assert.NotNull(GameObject.Find("difficulty3"));
		Assert.NotNull(GameObject.Find("difficulty_increased_text"));

		// The ok on the HUD camera clears the notice and stays on scener0s0.
		Player.Tap("ok", "HudCam");
		Frames(1);
		Assert.Equal("scener0s0", Application.loadedLevelName);
		Assert.Null(GameObject.Find("difficulty_increased_text"));

		// A second loop, with state forced to 2 in place of the countdown, keeps difficulty at 3
		// while difficulty_int goes to 2 and percent_covered to 200.
		EngineHost.Load("scener0s4");
		MainController.state = 2;
		Frames(1);
		Player.Touch("spirax_final");
		Frames(1);
		Assert.Equal(3, MainController.difficulty);
		Assert.Equal(2, MainController.difficulty_int);
		Assert.Equal(200f, MainController.percent_covered);
	}

	[Fact]
	public void BackTwiceWithinFourSecondsShowsAnAdAndLoadsTheMenu()
	{
		Drive();
		// The first Escape draws the prompt at once. After 125 frames, just past four seconds,
		// backcount is back to 0, so two presses in a row are needed to load the menu and log the
		// ShowAd call.
		Player.Press(KeyCode.Escape);
		Assert.Contains("label Press Back Again To Exit", GUI.Drawn[0].ToString());
		Frames(125);
		Assert.Equal(0, MainController.backcount);
		Player.Press(KeyCode.Escape);
		Player.Press(KeyCode.Escape);
		Frames(1);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Contains("[Facade4Unity] ShowAd(", log.ToString());
	}

	[Fact]
	public void RResetsTheRunAndReloadsTheFirstSector()
	{
		Drive();
		// Sublevel 3 and state 7 are set beforehand so the test can see the R release clear them:
		// the first sector reloads at state 0, sublevel 0 and gravity_state 0.
		MainController.sublevel = 3;
		MainController.state = 7;
		Player.Release(KeyCode.R);
		Frames(1);
		Assert.Equal("scener0s0", Application.loadedLevelName);
		Assert.Equal(0, MainController.state);
		Assert.Equal(0, MainController.sublevel);
		Assert.Equal(0, CarMoveS.gravity_state);
	}
}
