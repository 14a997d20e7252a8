/*
 * Each test places a named object, attaches one prop script, advances the game by whole frames and
 * checks the transform against values that encode the script's per-frame rate. Angles pass through
 * Signed before comparison, and Near allows a tolerance, widened where a third argument is given.
 */
using UnityEngine;
using Xunit;

/// <summary>Obstacles and props move as their scripts say, frame by frame.</summary>
public class PropsTests : GameTest
{
	[Fact]
	public void AxeSwingsForwardFiveFramesThenBack()
	{
		Axe axe = Place("Axe", Vector3.zero).AddComponent<Axe>();
		// A flat curve, value 1 from 0 to 2, keeps the curve's factor constant, so the swing
		// advances evenly.
		axe.myanimcurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(2, 1));
		Frames(5);
		// Reaching 30 in five frames implies 6 degrees per frame; the next five frames bring it
		// back to 0.
		Near(30f, Signed(axe.transform.eulerAngles.x));
		Frames(5);
		Near(0f, Signed(axe.transform.eulerAngles.x));
	}

	[Fact]
	public void CrusherTravelsDownThenUpOnItsAxis()
	{
		Crusher crusher = Place("Crusher", Vector3.zero).AddComponent<Crusher>();
		// With the curve held at 0.1, five frames take the crusher from 0 to -5, one unit per
		// frame.
		crusher.myanimcurve = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(2, 0.1f));
		Frames(5);
		Near(-5f, crusher.transform.position.y);
		// Eleven further frames carry it to +5, and one frame after that its state reads 1.
		Frames(11);
		Near(5f, crusher.transform.position.y);
		Frames(1);
		Assert.Equal(1, crusher.state);
	}

	[Fact]
	public void BuoyancyBobsAroundItsStart()
	{
		Buoyancy b = Place("boat", new Vector3(0, 2, 0)).AddComponent<Buoyancy>();
		b.gameObject.AddComponent<Rigidbody>();
		b.gameObject.AddComponent<NewBehaviourScript>();
		// Both bounds start at the spawn height of 2, so each reading can only widen the range.
		float low = 2f, high = 2f;
		for (int i = 0; i < 60; i++)
		{
			Frames(1);
			low = System.Math.Min(low, b.transform.position.y);
			high = System.Math.Max(high, b.transform.position.y);
		}
		// Sixty frames of tracking must show the bob dipping to about 1.7–1.76 and rising to about
		// 2.24–2.3 around the start.
		Assert.InRange(low, 1.7f, 1.76f);
		Assert.InRange(high, 2.24f, 2.3f);
		Assert.DoesNotContain("Error", log.ToString());
	}

	[Fact]
	public void KartDistanceDrivesTheSpinners()
	{
		GameObject kart = Place("KartParentSmall0", Vector3.zero);
		CuttingRing ring = Place("ring", new Vector3(0, 0, 100)).AddComponent<CuttingRing>();
		SpiraxRotate spirax = Place("spirax", new Vector3(0, 0, 120)).AddComponent<SpiraxRotate>();
		FanSpin fan = Place("fan", new Vector3(0, 0, 1000)).AddComponent<FanSpin>();
		Frames(1);
		// With the kart at the origin, the objects 100, 120 and 1000 units ahead already read -60,
		// 4 and 90 after one frame.
		Near(-60f, Signed(ring.transform.eulerAngles.x), 0.5f);
		Near(4f, Signed(spirax.transform.eulerAngles.x));
		Near(90f, Signed(fan.transform.eulerAngles.x), 0.5f);

		// Once the kart is 1000 units behind, the ring and spirax must not turn at all; the fan is
		// not rechecked.
		kart.transform.position = new Vector3(0, 0, -1000);
		Quaternion ringBefore = ring.transform.rotation, spiraxBefore = spirax.transform.rotation;
		Frames(1);
		Assert.Equal(ringBefore, ring.transform.rotation);
		Assert.Equal(spiraxBefore, spirax.transform.rotation);
	}

	[Fact]
	public void DoorsOpenWhenTheKartComesAndShutWhenItGoes()
	{
		GameObject kart = Place("KartParentSmall0", new Vector3(0, 0, 500));
		GameObject frame = Place("doorframe", Vector3.zero);
		GameObject left = Place("doorL", Vector3.zero), right = Place("doorR", Vector3.zero);
		left.transform.parent = frame.transform;
		right.transform.parent = frame.transform;
		left.AddComponent<AudioSource>().clip = new AudioClip("creak");
		left.AddComponent<AnimDoorL>();
		right.AddComponent<AnimDoorR>();
		// With the kart 500 away, five frames leave the doors shut at z 0.
		Frames(5);
		Near(0f, left.transform.position.z);

		kart.transform.position = new Vector3(0, 0, 10);
		// After 47 frames with the kart 10 away, the doors have slid apart to about ±8.46 and the
		// left door's creak has been logged.
		Frames(47);
		Near(-8.46f, left.transform.position.z, 0.2f);
		Near(8.46f, right.transform.position.z, 0.2f);
		Assert.Contains("[sound] creak", log.ToString());

		kart.transform.position = new Vector3(0, 0, 500);
		Frames(60);
		Near(0f, left.transform.position.z, 0.2f);
		Near(0f, right.transform.position.z, 0.2f);
	}

	[Fact]
	public void CloseZoomPulsesBetweenItsScaleAndAThirdMore()
	{
		CloseZoom zoom = Place("diamond", Vector3.zero).AddComponent<CloseZoom>();
		Frames(2);
		// Two frames in, the scale has passed 1.3; three frames later it is back at 1 while the y
		// angle has reached 5, one degree per frame.
		Assert.True(zoom.transform.localScale.x > 1.3f);
		Frames(3);
		Near(1f, zoom.transform.localScale.x);
		Near(5f, Signed(zoom.transform.eulerAngles.y), 0.1f);
	}

	[Fact]
	public void CoinsAndSelfRotateTurnAboutUp()
	{
		Coins coin = Place("coin", Vector3.zero).AddComponent<Coins>();
		SelfRotate self = Place("coin3d", Vector3.zero).AddComponent<SelfRotate>();
		Frames(10);
		// Over ten frames the coin turns -1 degree per frame and SelfRotate turns -6.
		Near(-10f, Signed(coin.transform.eulerAngles.y), 0.1f);
		Near(-60f, Signed(self.transform.eulerAngles.y), 0.1f);
	}
}
