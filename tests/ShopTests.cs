/*
 * A shared setup reaches the kart shop through a crash and the game-over buy button. The tests
 * then drive it by tapping scene arrows and GUI textures, checking the selection index, cheese
 * totals, saved lock flags and the restarted race.
 */
using UnityEngine;
using Xunit;

/// <summary>The kart shop that game over's buy button opens.</summary>
public class ShopTests : SceneTest
{
	static void GameOverShop()
	{
		// Setup grants 3000 cheese and unlocks kart 1, then crashes and waits 60 frames for the
		// game-over menu before tapping buy.
		PlayerPrefs.SetInt("cheese_total", 3000);
		Unlock(1);
		Drive();
		Crash("Obstacle");
		Frames(60);
		Player.Tap("r_buy_gameover", "reportcam");
		Frames(1);
	}

	static void Scroll(string arrow)
	{
		Player.Tap(arrow, "reportcam");
		// Fifteen frames give each arrow tap time to finish its slide before the index is read.
		Frames(15);
	}

	[Fact]
	public void BuyOpensTheShopWhichSellsUpgradesAndKartsAndBackClosesIt()
	{
		GameOverShop();
		Assert.NotEqual(0f, MainController.r_container.transform.localPosition.x);
		Assert.Contains(GUI.Drawn, i => i.content == "select_tex");
		int cheese = PlayerProperties.cheesecount_total;

		Scroll("r_next");
		Assert.Equal(1, VehicleSelcetionGame.index);
		// The 2x upgrade on kart 1 costs 200 and records cheese_lock1 as 1.
		Player.TapGui("cheese_2x");
		Assert.Equal(cheese - 200, PlayerProperties.cheesecount_total);
		Assert.Equal(1, PlayerPrefs.GetInt("cheese_lock1"));

		Scroll("r_next");
		Frames(1);
		Assert.True(VehicleSelcetionGame.lockscreen.activeSelf);
		Assert.Equal("1200", GameObject.Find("r_cost_text").GetComponent<TextMesh>().text);
		Player.TapGui("buy_tex");
		// With cost text reading 1200, buying leaves lock_vehicle2 at 0, and the total drops by
		// 1400, the 200 upgrade plus the 1200 kart.
		Assert.Equal(0, PlayerPrefs.GetInt("lock_vehicle2"));
		Assert.Equal(cheese - 1400, PlayerPrefs.GetInt("cheese_total"));

		Scroll("r_previous");
		Scroll("r_previous");
		Scroll("r_previous");
		// Three steps back from index 2 pass 1 and 0, then wrap to 6.
		Assert.Equal(6, VehicleSelcetionGame.index);
		Player.TapGui("back_tex");
		// Back restores the container, index 0, state 3 and the vehicle camera at c0.
		Assert.Equal(0f, MainController.r_container.transform.localPosition.x);
		Assert.Equal(0, VehicleSelcetionGame.index);
		Assert.Equal(3, MainController.state);
		Assert.Equal(GameObject.Find("c0").transform.position.ToString(), GameObject.Find("vehicle_cam").transform.position.ToString());
	}

	[Fact]
	public void UsingAnotherOwnedKartRestartsTheRaceWithIt()
	{
		GameOverShop();
		Scroll("r_next");
		Player.TapGui("select_tex");
		// Selecting kart 1, owned through the setup's unlock, swaps the chassis immediately, while
		// the restart to state 2 shows two frames later.
		Assert.Equal("KartParentSmall1", CarMoveS.chassis.name);
		Frames(2);
		Assert.Equal(2, MainController.state);
		Assert.Null(GameObject.Find("KartParentSmall0"));
		Assert.Same(CarMoveS.chassis, GameObject.Find("KartParentSmall1"));
		KartAt("spstart1");
		Assert.Same(CarMoveS.chassis.transform, Camera.main.GetComponent<SmoothFollow2cs>().objectToFollow);
		Assert.Equal(Vector3.zero.ToString(), MainController.r_container.transform.localPosition.ToString());
		Assert.Equal(0f, MainController.reportcam.transform.localScale.x);

		Player.Speed(40);
		Frames(30);
		// At speed 40 for 30 frames, the new kart must pass x -30 without raising the wrong-way
		// marker.
		Assert.True(Kart.transform.position.x < -30f);
		Assert.Null(GameObject.Find("wrongway"));
		Crash("woodObstacle");
		Frames(30);
		Assert.Equal(3, MainController.state);
		Assert.Equal(1f, GameObject.Find("r_gameover_menu").transform.localScale.x);
		Assert.DoesNotContain("Error", log.ToString());
	}
}
