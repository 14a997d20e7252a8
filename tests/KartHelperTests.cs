/*
 * Drives the kart helpers through the simulated engine: the special-point buffer, spawn points,
 * wheel steering and skids, the wrong-way direction checks and gravity zones. Most tests start
 * from Drive, so the kart built by the scene builders is already under control. Two tests instead
 * build bare objects with Place and step frames by hand. Much of what they check lives in static
 * fields such as Specialpointscript.buffer, CarMoveS.spawnpoint_int and DirectionTest3.entry.
 */
using UnityEngine;
using Xunit;

/// <summary>The kart helpers: special points, spawn points, wheels, direction tests and gravity
/// zones (the stuck kart is in LevelTests).</summary>
public class KartHelperTests : SceneTest
{
	/// <summary>
	/// Builds a kart without a level: a body named like kart 0 with a Rigidbody, a child marker 20
	/// units ahead, a marker far below, and a 'wrongway' object whose presence the direction test
	/// checks with GameObject.Find.
	/// </summary>
	static GameObject LooseKart()
	{
		GameObject kart = Place("KartParentSmall0", Vector3.zero);
		kart.AddComponent<Rigidbody>();
		Place("dummyspherepos", new Vector3(0, 0, 20)).transform.parent = kart.transform;
		Place("dummysphere", new Vector3(0, -50, 0));
		Place("wrongway", Vector3.zero);
		return kart;
	}

	[Fact]
	public void SpecialPointBufferKeepsTheLastPointReached()
	{
		// The sector is loaded first, so the three special points placed afterwards are the ones
		// the script collects on its first frame.
		EngineHost.Load("scener0s2");
		GameObject kart = Place("KartParentSmall0", Vector3.zero);
		for (int i = 0; i < 3; i++)
			Place("special" + i, new Vector3(10 * (i + 1), 0, 0));
		Place("level", Vector3.zero).AddComponent<Specialpointscript>();
		Frames(1);
		// Before the kart reaches any point, the buffer stays null.
		Assert.Null(Specialpointscript.buffer);
		Assert.Equal(3, Specialpointscript.special_names[0][2].Count);
		// x = 20.5 is half a unit from special1 at x = 20, which is close enough to count as
		// reaching it.
		kart.transform.position = new Vector3(20.5f, 0, 0);
		Frames(1);
		Assert.Equal("special1", Specialpointscript.buffer.name);
		// Far from every point, the buffer keeps its last value instead of clearing.
		kart.transform.position = new Vector3(100, 0, 0);
		Frames(1);
		Assert.Equal("special1", Specialpointscript.buffer.name);
		// (30, 0, 0.6) is 0.6 from special2, still close enough to switch the buffer.
		kart.transform.position = new Vector3(30, 0, 0.6f);
		Frames(1);
		Assert.Equal("special2", Specialpointscript.buffer.name);
	}

	[Fact]
	public void SpawnPointsFlagOnceForAMovingKartAndOpenTheirDoors()
	{
		Drive();
		// A kart at rest on spawnpoint3 leaves its flag at 0. The Speed(30) that follows makes the
		// next visit count.
		Player.Place("spawnpoint3");
		Frames(1);
		Assert.Equal(0, CarMoveS.spawnpoint_int[2]);
		Player.Speed(30);
		Player.Place("spawnpoint2");
		Frames(1);
		Assert.Equal(1, CarMoveS.spawnpoint_int[1]);
		Assert.Equal(1, MainController.current_percentpoints);
		Assert.Equal(1f, MainController.percent_covered);
		// Passes only when the door child is active.
		Assert.NotNull(GameObject.Find("spawnpoint2").transform.FindChild("anim_door2_l").gameObject.activeSelf ? "open" : null);
		Assert.Contains("[sound] doorslam_low", log.ToString());
		// A second visit to the same point must not add to current_percentpoints.
		Player.Place("spawnpoint2");
		Frames(1);
		Assert.Equal(1, MainController.current_percentpoints);
	}

	[Fact]
	public void WheelsSpinWithSpeedSteerWithTheArrowsAndSkidWhenSliding()
	{
		Drive();
		Transform front = Kart.transform.FindChild("wheel_fl"), rear = Kart.transform.FindChild("wheel_rl");
		// Steering acts within the key press, with no frame stepped: the front wheel turns to -20
		// degrees and returns to 0 on release.
		Player.Press(KeyCode.LeftArrow);
		Near(-20f, Signed(front.localEulerAngles.y), 0.1f);
		Player.Release(KeyCode.LeftArrow);
		Near(0f, Signed(front.localEulerAngles.y), 0.1f);
		// At speed 1, a single frame rolls both the front and rear wheels to 20 degrees about z.
		Player.Speed(1f);
		Frames(1);
		Near(20f, Signed(front.localEulerAngles.z), 0.1f);
		Near(20f, Signed(rear.localEulerAngles.z), 0.1f);

		// With no wheel grounded, velocitycontrol turns off on the next frame.
		foreach (WheelCollider wc in Kart.GetComponentsInChildren<WheelCollider>())
			wc.isGrounded = false;
		Frames(1);
		Assert.False(CarMoveS.velocitycontrol);
		// Grounded wheels with 0.05 sideways slip turn velocitycontrol back on and spawn both skid
		// marks. Zero slip removes them a frame later.
		foreach (WheelCollider wc in Kart.GetComponentsInChildren<WheelCollider>())
		{
			wc.isGrounded = true;
			wc.sidewaysSlip = 0.05f;
		}
		Frames(1);
		Assert.True(CarMoveS.velocitycontrol);
		Assert.NotNull(GameObject.Find("leftskid"));
		Assert.NotNull(GameObject.Find("rightskid"));
		foreach (WheelCollider wc in Kart.GetComponentsInChildren<WheelCollider>())
			wc.sidewaysSlip = 0f;
		Frames(1);
		Assert.Null(GameObject.Find("leftskid"));
	}

	[Fact]
	public void DirectionTestsWarnWhenTheKartGoesTheWrongWay()
	{
		GameObject kart = LooseKart();
		// These statics are shared by every DirectionTest3, so they are set once here and not per
		// object.
		DirectionTest3.entry = 0;
		DirectionTest3.create = true;
		DirectionTest3.timelimit = 1f;
		GameObject heading = Place("heading", Vector3.zero);
		heading.transform.eulerAngles = new Vector3(0, 270, 0);
		heading.AddComponent<DirectionTest3>();
		GameObject first = Place("first", Vector3.zero);
		first.AddComponent<DirectionTest>();
		// Forty frames pass first, longer than the one-second timelimit, which is 30 frames at the
		// test frame rate.
		Frames(40);
		kart.rigidbody.velocity = new Vector3(0, 0, 30);
		Frames(1);
		Assert.Single(GameObject.FindGameObjectsWithTag("directiontag"));
		Assert.Null(GameObject.Find("wrongway"));
		// Reversing to -z while the heading still faces 270 degrees shows the warning within three
		// frames.
		kart.rigidbody.velocity = new Vector3(0, 0, -30);
		Frames(3);
		Assert.NotNull(GameObject.Find("wrongway"));
		// Driving forward again for a second leaves a 'wrong' line in the log.
		kart.rigidbody.velocity = new Vector3(0, 0, 30);
		Frames(30);
		Assert.Contains("wrong", log.ToString());

		kart.rigidbody.velocity = Vector3.zero;
		// Second part: entry is 1, the warning is hidden by hand, and the heading is turned to 90
		// with a DirectionTest2 added. With the kart still, the warning is expected back within
		// 381 frames (about 12.7 seconds), and gone two frames after the heading returns to 270.
		DirectionTest3.entry = 1;
		DirectionTest2.wrongway.SetActive(false);
		heading.transform.eulerAngles = new Vector3(0, 90, 0);
		heading.AddComponent<DirectionTest2>();
		Frames(320 + 61);
		Assert.NotNull(GameObject.Find("wrongway"));
		heading.transform.eulerAngles = new Vector3(0, 270, 0);
		Frames(2);
		Assert.Null(GameObject.Find("wrongway"));

		// DirectionTest2's Start may hide the warning before DirectionTest3's Start looks it up.
		GameObject late = Place("late", Vector3.zero);
		late.AddComponent<DirectionTest2>();
		late.AddComponent<DirectionTest3>();
		Frames(1);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void GravityZonesFlipTheGravityModeAndWrongWayMarkersFlipTheEntryOnce()
	{
		Drive();
		// Placing the kart at x = -600 sets gravity_state to 1 in one frame, and useGravity
		// follows a frame later.
		Player.Place(new Vector3(-600, 0, 0));
		Frames(1);
		Assert.Equal(1, CarMoveS.gravity_state);
		Frames(1);
		Assert.True(Kart.rigidbody.useGravity);
		// At x = -700 the state holds for 30 frames and drops to 0 within the next 31, about two
		// seconds in all. Gravity turns off one frame after that.
		Player.Place(new Vector3(-700, 0, 0));
		Frames(30);
		Assert.Equal(1, CarMoveS.gravity_state);
		Frames(31);
		Assert.Equal(0, CarMoveS.gravity_state);
		Frames(1);
		Assert.False(Kart.rigidbody.useGravity);

		// The marker at x = -800 sets DirectionTest3.entry to 1. Leaving for x = -850 and coming
		// back must not flip it again.
		Player.Place(new Vector3(-800, 0, 0));
		Frames(1);
		Assert.Equal(1, DirectionTest3.entry);
		Player.Place(new Vector3(-850, 0, 0));
		Frames(1);
		Player.Place(new Vector3(-800, 0, 0));
		Frames(1);
		Assert.Equal(1, DirectionTest3.entry);
	}
}
