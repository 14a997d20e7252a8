using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene at 30 frames a second, with its own PlayerPrefs file and
/// the log kept in 'log'.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(log);
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "kart-tests", Guid.NewGuid() + ".txt");
		Application.targetFrameRate = 30;
		VehicleSelection.vehicle_number = 0;
		PlayerProperties.number_of_lives = 0;
		// A crash that a test ends within its first second leaves the static pause on.
		CarMoveS.pause = false;
		UnityEngine.Random.seed = 0;
		EngineHost.SceneBuilder = name => { };
		EngineHost.Load("test");
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Step();
	}

	protected static GameObject Place(string name, Vector3 position)
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		return g;
	}

	protected static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + " but was " + actual);
	}

	/// <summary>Signed angle in -180..180.</summary>
	protected static float Signed(float angle)
	{
		return angle > 180f ? angle - 360f : angle;
	}
}

/// <summary>Tests that start the game at the menu through the example's scene builders.</summary>
public abstract class SceneTest : GameTest
{
	/// <summary>Title view to the selection.</summary>
	protected static void ToSelection()
	{
		Player.Start();
		Frames(2);
		Player.Tap("play");
		Frames(30);
	}

	/// <summary>Chooses kart n from the selection, plays, and waits for the start menu.</summary>
	protected static void PlayKart(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Player.Click("but_next");
			Frames(15);
		}
		Player.Click("but_play");
		Frames(2);
	}

	protected static void Unlock(params int[] karts)
	{
		foreach (int k in karts)
			PlayerPrefs.SetInt("lock_vehicle" + k, 0);
	}

	protected static string Hud(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	protected static GameObject Kart { get { return CarMoveS.chassis; } }

	/// <summary>The kart stands where the named object is.</summary>
	protected static void KartAt(string name)
	{
		Assert.True(Vector3.Distance(GameObject.Find(name).transform.position, Kart.transform.position) < 0.01f, "kart at " + Kart.transform.position + ", not at " + name);
	}

	/// <summary>A crash into the named obstacle, and the second that CarMoveS waits before the menu.</summary>
	protected static void Crash(string obstacle)
	{
		Player.Touch(obstacle);
		Frames(31);
	}

	/// <summary>From the menu to driving: kart n, start menu tapped, countdown over.</summary>
	protected static void Drive(int n = 0)
	{
		ToSelection();
		PlayKart(n);
		Player.Tap(400, 240);
		Frames(120);
		Assert.Equal(2, MainController.state);
	}
}
