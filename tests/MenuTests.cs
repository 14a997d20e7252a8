/*
 * Drives the menu through the scene builders: the camera tilt between title and selection,
 * browsing karts with wrap-around, locked karts and their prices, buying with saved cheese,
 * upgrades, play, and quitting through the SDK facade. Saved values go through PlayerPrefs, which
 * GameTest points at a new file for each test. They are read back from PlayerPrefs or from the
 * statics on VehicleSelection and PlayerProperties. Each browse step waits 15 frames, half a
 * second, for the camera to glide to the next pose.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu: the title, browsing, locks, buying, upgrades, play and quit.</summary>
public class MenuTests : SceneTest
{
	[Fact]
	public void PlayTiltsDownToTheSelectionAndBackTiltsUp()
	{
		// but_next does not exist on the title view. The tap on play tilts the camera to the
		// selection within 30 frames.
		Player.Start();
		Frames(2);
		Assert.Null(GameObject.Find("but_next"));
		Player.Tap("play");
		Frames(30);
		Assert.Equal(new Vector3(0, 165.1805f, 0).ToString(), Camera.main.transform.eulerAngles.ToString());
		Assert.NotNull(GameObject.Find("but_next"));

		// Back tilts the camera up to a pitch of about 290 degrees and removes the selection
		// buttons.
		Player.Click("but_back");
		Frames(30);
		Assert.InRange(Camera.main.transform.eulerAngles.x, 288f, 291f);
		Assert.Null(GameObject.Find("but_next"));
	}

	[Fact]
	public void NextAndPrevGlideBetweenThePosesAndWrap()
	{
		ToSelection();
		// Prev from kart 0 wraps to index 6, the last pose near x = 60. Next wraps back to index 0
		// near x = 0.
		Player.Click("but_prev");
		Frames(15);
		Assert.Equal(6, VehicleSelection.index);
		Assert.InRange(Camera.main.transform.position.x, 58f, 60.01f);
		Player.Click("but_next");
		Frames(15);
		Assert.Equal(0, VehicleSelection.index);
		Assert.InRange(Camera.main.transform.position.x, 0f, 2f);
	}

	[Fact]
	public void LockedKartsShowTheirPriceAndSellOnlyAfterThePreviousOne()
	{
		// With 1000 cheese, kart 2 shows its lockscreen and price of 1200 but no buy or play
		// button, since kart 1 is still locked. Stepping back to kart 1 shows its price of 600 and
		// a buy button.
		PlayerPrefs.SetInt("cheese_total", 1000);
		ToSelection();
		Player.Click("but_next");
		Frames(15);
		Player.Click("but_next");
		Frames(15);
		Assert.NotNull(GameObject.Find("lockscreen"));
		Assert.Equal("1200", GameObject.Find("cost_text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Null(GameObject.Find("but_buy"));
		Assert.Null(GameObject.Find("but_play"));

		Player.Click("but_prev");
		Frames(15);
		Assert.Equal("600", GameObject.Find("cost_text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.NotNull(GameObject.Find("but_buy"));
	}

	[Fact]
	public void BuyingAKartTakesItsCheeseOnlyWhenThereIsEnoughAndIsSaved()
	{
		// 500 is below kart 1's price of 600, so buying changes neither the lock nor the cheese.
		PlayerPrefs.SetInt("cheese_total", 500);
		ToSelection();
		Player.Click("but_next");
		Frames(15);
		Player.Click("but_buy");
		Assert.Equal(1, PlayerPrefs.GetInt("lock_vehicle1"));
		Assert.Equal(500, PlayerProperties.cheesecount_total);

		// With 700, the purchase saves lock_vehicle1 as 0, leaves 100 cheese, and swaps the
		// lockscreen for the play button.
		PlayerPrefs.SetInt("cheese_total", 700);
		ToSelection();
		Player.Click("but_next");
		Frames(15);
		Player.Click("but_buy");
		Frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("lock_vehicle1"));
		Assert.Equal(100, PlayerPrefs.GetInt("cheese_total"));
		Assert.Null(GameObject.Find("lockscreen"));
		Assert.NotNull(GameObject.Find("but_play"));
	}

	[Fact]
	public void BoughtUpgradesAreKeptWhenTheMenuLoadsAgainAndUsedInPlay()
	{
		// Kart 1's cheese upgrade costs 200 (5000 down to 4800) and its button disappears. Kart
		// 3's life upgrade costs 100 more.
		PlayerPrefs.SetInt("cheese_total", 5000);
		PlayerPrefs.SetInt("lock_vehicle1", 0);
		PlayerPrefs.SetInt("lock_vehicle2", 0);
		PlayerPrefs.SetInt("lock_vehicle3", 0);
		ToSelection();
		Player.Click("but_next");
		Frames(15);
		Player.Click("but_cheese1");
		Frames(1);
		Assert.Equal(4800, PlayerProperties.cheesecount_total);
		Assert.Null(GameObject.Find("but_cheese1"));
		for (int i = 0; i < 2; i++)
		{
			Player.Click("but_next");
			Frames(15);
		}
		Player.Click("but_life3");
		Frames(1);
		Assert.Equal(4700, PlayerProperties.cheesecount_total);

		// ToSelection loads the menu again, so the upgrade flags read here come back from storage.
		// Only kart 3 has the life upgrade.
		ToSelection();
		Assert.Equal(1, VehicleSelection.cheese_lock[1]);
		Assert.Equal(1, VehicleSelection.life_lock[3]);
		Assert.Equal(0, VehicleSelection.life_lock[1]);
		// Playing kart 1 applies the doubled cheese multiplier. Kart 3 then starts with two lives,
		// and play spends no further cheese.
		PlayKart(1);
		Assert.Equal(2, PlayerProperties.cheese_multiplier);

		PlayerProperties.number_of_lives = 0;
		ToSelection();
		PlayKart(3);
		Assert.Equal(2, PlayerProperties.number_of_lives);
		Assert.Equal(4700, PlayerPrefs.GetInt("cheese_total"));
	}

	[Fact]
	public void PlaySetsUpTheRunFromTheKartAndLoadsTheFirstLevel()
	{
		// Lives and distance are set to other values first so the test can see play reset them:
		// kart 0 gives one life, multiplier 1, divider 25 and distance 0.
		PlayerProperties.number_of_lives = 0;
		PlayerProperties.distance = 50f;
		ToSelection();
		PlayKart(0);
		Assert.Equal("scener0s0", Application.loadedLevelName);
		Assert.Equal(0, VehicleSelection.vehicle_number);
		Assert.Equal(1, PlayerProperties.number_of_lives);
		Assert.Equal(1, PlayerProperties.cheese_multiplier);
		Assert.Equal(25, PlayerProperties.distance_cheese_divider);
		Assert.Equal(0f, PlayerProperties.distance);
		Assert.Null(GameObject.Find("KartParentSmall1"));
	}

	[Fact]
	public void TheMenuStartsTheSdkAndEscapeQuitsThroughIt()
	{
		// After one menu frame the SDK facade returns the device's unique identifier, and Escape
		// logs its OnQuit call.
		Player.Start();
		Frames(1);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, TaltetixFacade.Instance.GetUniqueIdentifier());
		Player.Press(KeyCode.Escape);
		Assert.Contains("[Facade4Unity] OnQuit()", log.ToString());
	}
}
