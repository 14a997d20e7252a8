/*
 * Checks what pickups and obstacles do to the kart during play: cheese with its multiplier and
 * fly-to-HUD effect, heart, armor, boost, keys and timer, a rat kart that breaks obstacles,
 * crashes with their bounce, camera shake and sounds, the mine, water and holes. Drive starts each
 * run, Player.Touch fires a contact at once, and Frames then waits out timed effects at 30 frames
 * a second. Sounds and SDK calls are read from the log that GameTest captures. Lives, state and
 * report textures are read from the statics on PlayerProperties and MainController.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pickups, a rat kart's explosions, crashes, the mine, water and holes.</summary>
public class PickupCrashTests : SceneTest
{
	/// <summary>
	/// Returns the last "[sound]" line in the log, skipping rat_death lines so the obstacle's own
	/// sound is checked. Enumerable.Last throws if no line matches.
	/// </summary>
	static string LastSound(StringWriter log)
	{
		return log.ToString().Split('\n').Last(l => l.StartsWith("[sound]") && !l.Contains("rat_death"));
	}

	[Fact]
	public void CheeseCountsByTheMultiplierIsSavedAndFliesToTheHud()
	{
		Unlock(1);
		// A cheese_lock1 of 1 gives kart 1 its cheese upgrade, so each cheese counts 2, both in
		// the HUD and in the saved total.
		PlayerPrefs.SetInt("cheese_lock1", 1);
		Drive(1);
		GameObject cheese = GameObject.Find("chheese1");
		Player.Touch("chheese1");
		Assert.Equal(2, PlayerProperties.cheesecount_per_sublevel);
		Assert.Equal("2", Hud("cheese_hud"));
		Assert.Equal(2, PlayerPrefs.GetInt("cheese_total"));
		// The cheese shrinks through MakeSmall with a particle. After 35 frames both are gone and
		// the HUD plane is back at scale 1. The cheese stays hidden but keeps its collider, so
		// touching it again adds nothing.
		Assert.NotNull(cheese.GetComponent<MakeSmall>());
		Assert.NotNull(GameObject.Find("cheese_particle0"));
		Frames(5);
		Assert.True(cheese.transform.localScale.x < 1f);
		Frames(30);
		Assert.Null(cheese.GetComponent<MakeSmall>());
		Assert.Equal(1f, GameObject.Find("HudCam").transform.FindChild("Plane").localScale.x);
		Assert.False(cheese.renderer.enabled);
		Assert.True(cheese.collider.enabled);
		Assert.Null(GameObject.Find("cheese_particle0"));
		Player.Touch("chheese1");
		Assert.Equal(2, PlayerProperties.cheesecount_per_sublevel);
	}

	[Fact]
	public void HeartArmorBoostKeysAndTimerDoWhatTheySay()
	{
		Drive();
		GameObject brick = GameObject.Find("brickObstacle");
		Material body = Kart.transform.FindChild("Kart").renderer.materials[1];
		foreach (string p in new[] { "heeart1", "arrmor1", "booost1", "key1", "BrokenKey1", "tiimer1" })
			Player.Touch(p);
		Frames(1);
		Assert.Equal(2, PlayerProperties.number_of_lives);
		Assert.Equal(1, PlayerProperties.keys_taken);
		Assert.Null(GameObject.Find("key1"));
		Assert.Null(GameObject.Find("BrokenKey1"));
		Assert.False(GameObject.Find("tiimer1").renderer.enabled);
		// Armor turns the brick into a trigger and tints the second body material green at 0.8
		// alpha. Boost raises maxspeed to 0.75 and turns on motion blur.
		Assert.True(brick.collider.isTrigger);
		Assert.Equal(Color.green.g, body.color.g);
		Assert.Equal(0.8f, body.color.a);
		Near(0.75f, Kart.GetComponent<CarMoveS>().maxspeed);
		Assert.True(Camera.main.GetComponent<MotionBlur>().enabled);

		// After seven seconds, boost has ended (maxspeed 0.6, blur off) while armor still holds.
		// Six more seconds, 13 in all, end armor: the brick is solid and the material is back to
		// alpha 1 on Diffuse.
		Frames(7 * 30);
		Near(0.6f, Kart.GetComponent<CarMoveS>().maxspeed);
		Assert.False(Camera.main.GetComponent<MotionBlur>().enabled);
		Assert.True(brick.collider.isTrigger);
		Frames(6 * 30);
		Assert.False(brick.collider.isTrigger);
		Assert.Equal(1f, body.color.a);
		Assert.Equal("Diffuse", body.shader.name);
	}

	[Fact]
	public void ArmorOnAKartWithOneBodyMaterialRunsToItsEnd()
	{
		// Kart 1 has one body material, so armor works on materials[0]. The test runs the full 13
		// seconds and expects no exception in the log.
		Unlock(1);
		Drive(1);
		Player.Touch("arrmor1");
		Frames(13 * 30);
		Assert.False(GameObject.Find("brickObstacle").collider.isTrigger);
		Assert.Equal(1f, Kart.transform.FindChild("Kart").renderer.materials[0].color.a);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ARatKartExplodesObstaclesAndACrashBringsThemBack()
	{
		// Drive(4) browses past karts 1 to 3, which must be unlocked to reach kart 4. For this
		// kart, bricks are triggers from the start.
		Unlock(1, 2, 3, 4);
		Drive(4);
		GameObject brick = GameObject.Find("brickObstacle");
		Assert.True(brick.collider.isTrigger);
		// Touching the brick hides it without leaving play, and RepositionObstacle is added on the
		// next frame.
		Player.Touch("brickObstacle");
		Assert.False(brick.renderer.enabled);
		Assert.Equal(2, MainController.state);
		Frames(1);
		Assert.NotNull(brick.GetComponent<RepositionObstacle>());

		// A stair crash brings the brick back and removes RepositionObstacle.
		Player.Touch("stairObstacle");
		Assert.Contains("[sound] stair", log.ToString());
		Frames(1);
		Assert.True(brick.renderer.enabled);
		Assert.Null(brick.GetComponent<RepositionObstacle>());

		// After armor runs out, bricks stay triggers for this kart while iron stays solid.
		Player.Touch("arrmor1");
		Frames(13 * 30);
		Assert.True(brick.collider.isTrigger);
		Assert.False(GameObject.Find("ironObstacle").collider.isTrigger);
	}

	[Fact]
	public void ACrashBouncesShakesTheCameraTwentyFramesAndCostsALife()
	{
		Drive();
		// Two lives, so this crash leaves one. At speed 30 the hit sends the kart back at 24 along
		// its forward axis.
		PlayerProperties.number_of_lives = 2;
		Player.Speed(30);
		Frames(1);
		Player.Touch("ironObstacle");
		Assert.Contains("[sound] metal", log.ToString());
		Assert.Contains("[sound] rat_death", log.ToString());
		Near(-24f, Vector3.Dot(Kart.rigidbody.velocity, Kart.transform.forward));
		// The shake keeps the camera off its rest pitch of 4.895 for 20 frames and restores it on
		// frame 21. The follow script is gone, and ten frames later the crash menu (state 4) shows
		// one life.
		for (int i = 0; i < 20; i++)
		{
			Frames(1);
			Assert.NotEqual(4.895f, Camera.main.transform.eulerAngles.x);
		}
		Frames(1);
		Near(4.895f, Camera.main.transform.eulerAngles.x);
		Assert.Null(Camera.main.GetComponent<SmoothFollow2cs>());
		Frames(10);
		Assert.Equal(4, MainController.state);
		Assert.Equal(1, PlayerProperties.number_of_lives);
		Assert.Equal("crashed", MainController.r_pic.renderer.material.mainTexture.name);
		Assert.Equal(1f, GameObject.Find("r_crashed_menu").transform.localScale.x);
		Assert.Equal("1", Hud("r_life_crashed"));
	}

	[Fact]
	public void TheCrashSoundFollowsTheObstacle()
	{
		Drive();
		PlayerProperties.number_of_lives = 20;
		var sounds = new[] { ("woodObstacle", "wood"), ("stairObstacle", "stair"), ("rockObstacle", "brick"), ("coll_wall", "wall"), ("Obstacle", "metal") };
		foreach (var (obstacle, sound) in sounds)
		{
			MainController.gameover = 0;
			Player.Touch(obstacle);
			Assert.StartsWith("[sound] " + sound, LastSound(log));
		}
		GameObject animated = GameObject.Find("animated");
		// Animated hazards are hit by sending OnCollisionEnter with the collider of the first
		// child carrying each component type. The expected sound depends on that type.
		var kinds = new[] { (typeof(Crusher), "wood"), (typeof(HotLine), "wood"), (typeof(Axe), "metal"), (typeof(SelfRotate), "metal") };
		foreach (var (kind, sound) in kinds)
		{
			MainController.gameover = 0;
			Kart.SendMessage("OnCollisionEnter", new Collision(animated.GetComponentsInChildren(kind)[0].collider));
			Assert.StartsWith("[sound] " + sound, LastSound(log));
		}
	}

	[Fact]
	public void AMineThrowsTheKartOutAndCostsALifeOrTheGame()
	{
		Drive();
		PlayerProperties.number_of_lives = 2;
		// From x = -10 the mine gives state 17 and costs a life. It moves the kart to x = -1000
		// and hides both the kart and the mine. The explosion is gone after 31 frames and the mine
		// is back in place by frame 61. The crash menu's ok shows both again.
		Player.Place(new Vector3(-10, 0, 0));
		GameObject mine = GameObject.Find("mine");
		Vector3 at = mine.transform.position;
		Player.Touch("mine");
		Assert.Equal(17, MainController.state);
		Assert.Equal(1, PlayerProperties.number_of_lives);
		Assert.Equal(-1000f, Kart.transform.position.x);
		Assert.False(mine.renderer.enabled);
		Assert.False(Kart.transform.FindChild("Kart").renderer.enabled);
		Assert.Equal("mined", MainController.r_pic.renderer.material.mainTexture.name);
		Assert.NotNull(GameObject.Find("mineExplosion(Clone)"));
		Frames(31);
		Assert.Null(GameObject.Find("mineExplosion(Clone)"));
		Assert.Equal(1f, GameObject.Find("r_crashed_menu").transform.localScale.x);
		Frames(30);
		Assert.Equal(at.ToString(), mine.transform.position.ToString());

		Player.Tap("r_ok_crashed", "reportcam");
		Assert.True(mine.renderer.enabled);
		Assert.True(Kart.transform.FindChild("Kart").renderer.enabled);
		// A second mine hit with no lives left ends the game (state 3) and freezes the kart.
		Player.Touch("mine");
		Assert.Equal(3, MainController.state);
		Assert.Equal(0, PlayerProperties.number_of_lives);
		Assert.True(Kart.rigidbody.isKinematic);
	}

	[Fact]
	public void WaterAFallAndWater2EachCostOneLifeAndAHoleEndsTheLast()
	{
		Drive();
		// Four lives. Water makes the kart a trigger and sinks it below -0.3 within 25 frames. By
		// frame 51 it reports drowned in state 5, with the collider solid again.
		PlayerProperties.number_of_lives = 4;
		Player.Touch("water");
		Frames(25);
		Assert.True(Kart.collider.isTrigger);
		Assert.True(Kart.transform.position.y < -0.3f);
		Frames(26);
		Assert.Equal(5, MainController.state);
		Assert.Equal(3, PlayerProperties.number_of_lives);
		Assert.Equal("drowned", MainController.r_pic.renderer.material.mainTexture.name);
		Assert.False(Kart.collider.isTrigger);

		Player.Tap("r_ok_crashed", "reportcam");
		// Each later hazard is checked after 55 frames: a hole gives state 19, and water2 gives
		// state 18 with the tripped picture.
		Player.Touch("hollowObstacle");
		Frames(55);
		Assert.Equal(19, MainController.state);
		Assert.Equal(2, PlayerProperties.number_of_lives);

		Player.Tap("r_ok_crashed", "reportcam");
		Player.Touch("water2");
		Frames(55);
		Assert.Equal(18, MainController.state);
		Assert.Equal(1, PlayerProperties.number_of_lives);
		Assert.Equal("tripped", MainController.r_pic.renderer.material.mainTexture.name);

		Player.Tap("r_ok_crashed", "reportcam");
		// At the last life, the hole ends the game with the felldown picture.
		Player.Touch("hollowObstacle");
		Frames(55);
		Assert.Equal(3, MainController.state);
		Assert.Equal(0, PlayerProperties.number_of_lives);
		Assert.Equal("felldown", MainController.r_pic.renderer.material.mainTexture.name);
	}
}
