/*
 * Places a kart at the origin, adds one follow-camera behaviour to a tagged main camera that
 * starts well away from its follow spot, and runs frames to check where each behaviour settles
 * relative to the kart. The same tests check how each behaviour answers a tunnel trigger, and how
 * camerashake tilts the camera's pitch and then puts it back. Positions are compared in world
 * space with small tolerances.
 */
using UnityEngine;
using Xunit;

/// <summary>The follow cameras and the crash shake.</summary>
public class CameraTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance of the test class for every test, so each test gets its own
	/// kart.
	/// </summary>
	readonly GameObject kart;

	public CameraTests()
	{
		kart = Place("KartParentSmall0", Vector3.zero);
	}

	static GameObject MainCamera()
	{
		GameObject cam = Place("Main Camera", new Vector3(0, 10, -50));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	static Collider Tunnel()
	{
		Collider c = Place("tunnel_1", Vector3.zero).AddComponent<Collider>();
		c.isTrigger = true;
		return c;
	}

	[Fact]
	public void SmoothFollow2csSitsBehindDropsUnderALoopAndPullsInInATunnel()
	{
		SmoothFollow2cs follow = MainCamera().AddComponent<SmoothFollow2cs>();
		Frames(2);
		Near(-7f, follow.transform.position.z);
		Near(3f, follow.transform.position.y);
		Near(0f, Signed(follow.transform.eulerAngles.y), 0.5f);

		// A 180 degree roll turns the kart upside down, so the camera is expected to move from 3
		// above the origin to 3 below it.
		kart.transform.eulerAngles = new Vector3(0, 0, 180);
		Frames(30);
		Near(-3f, follow.transform.position.y, 0.05f);

		Collider tunnel = Tunnel();
		follow.gameObject.SendMessage("OnTriggerStay", tunnel);
		Frames(10);
		Assert.InRange(follow.distance, 6.8f, 6.9f);
		// Staying in the tunnel keeps one pull-in going, not one more each frame.
		for (int i = 0; i < 10; i++)
		{
			follow.gameObject.SendMessage("OnTriggerStay", tunnel);
			Frames(1);
		}
		Assert.InRange(follow.distance, 6.5f, 6.6f);
		// 5 is halfway from 0 to 10, so it maps halfway from 100 to 200, giving 150.
		Near(150f, SmoothFollow2cs.Remap(5, 0, 10, 100, 200));
	}

	[Fact]
	public void SmoothFollow2cscurrentFollowsTheYawAndPullsInThenOut()
	{
		// With the kart yawed 90 degrees its back faces negative x, so the camera is expected at x
		// = -7 rather than z = -7.
		kart.transform.eulerAngles = new Vector3(0, 90, 0);
		SmoothFollow2cscurrent follow = MainCamera().AddComponent<SmoothFollow2cscurrent>();
		Frames(2);
		Near(-7f, follow.transform.position.x);
		Near(2f, follow.transform.position.y);

		follow.gameObject.SendMessage("OnTriggerEnter", Tunnel());
		Frames(7);
		Near(-3.64f, follow.transform.position.x, 0.05f);
		Frames(20);
		Near(-7.24f, follow.transform.position.x, 0.05f);
	}

	[Fact]
	public void SmoothFollow2csoldPullsInToAboutThreeThenOut()
	{
		SmoothFollow2csold follow = MainCamera().AddComponent<SmoothFollow2csold>();
		Frames(2);
		Near(-6f, follow.transform.position.z);
		Near(1.2f, follow.transform.position.y);
		follow.gameObject.SendMessage("OnTriggerEnter", Tunnel());
		Frames(7);
		Near(2.64f, follow.distance, 0.05f);
		Frames(20);
		Near(6.24f, follow.distance, 0.05f);
	}

	[Fact]
	public void SmoothFollow2cscurrent2EasesBehindAndRollsWithTheKart()
	{
		SmoothFollow2cscurrent2 follow = MainCamera().AddComponent<SmoothFollow2cscurrent2>();
		Frames(1);
		Assert.True(follow.transform.position.z < -7.5f);
		Frames(40);
		Near(-7f, follow.transform.position.z);
		Near(2f, follow.transform.position.y);
		Near(0f, Signed(follow.transform.eulerAngles.z), 0.5f);

		kart.transform.eulerAngles = new Vector3(0, 0, 30);
		Frames(40);
		Near(30f, Signed(follow.transform.eulerAngles.z), 1.5f);
	}

	[Fact]
	public void SmoothFollow2cscurrent3RidesOnTheKartAndAvoidsWhatIsBehind()
	{
		SmoothFollow2cscurrent3 follow = MainCamera().AddComponent<SmoothFollow2cscurrent3>();
		// This is checked before any frame runs, so the parenting has to happen in Awake, which
		// AddComponent calls at once.
		Assert.Same(kart.transform, follow.transform.parent);
		Frames(200);
		Near(-6f, follow.transform.position.z, 0.05f);
		Near(2f, follow.transform.position.y, 0.05f);

		// A collider 2 units behind the kart blocks the usual spot at z = -6, and the camera is
		// expected to settle at z = -1.5, in front of it.
		Place("wall", new Vector3(0, 0, -2)).AddComponent<Collider>();
		Frames(200);
		Near(-1.5f, follow.transform.position.z, 0.05f);
	}

	[Fact]
	public void CamerashakeTiltsTheMainCameraForItsFramesThenRests()
	{
		GameObject cam = MainCamera();
		cam.AddComponent<camerashake>();
		Frames(1);
		camerashake.shake = 20;
		bool tilted = false;
		float pitch = 4.895f;
		for (int i = 0; i < 20; i++)
		{
			Frames(1);
			float now = Signed(cam.transform.eulerAngles.x);
			// 4.895 is the pitch the camera rests at, so any other value shows that a tilt
			// happened.
			tilted |= now != 4.895f;
			// Each frame tilts the pitch it had by -5 to 4 degrees.
			Assert.InRange(now - pitch, -5.01f, 4.01f);
			pitch = now;
		}
		Assert.True(tilted);
		// After 20 shaken frames the static counter is back to zero, and the next frame restores
		// the resting pitch.
		Assert.Equal(0f, camerashake.shake);
		Frames(1);
		Near(4.895f, cam.transform.eulerAngles.x);
	}
}
