/*
 * Drives TaltetixFacade.Instance through the Facade4Unity SDK alias. Some calls read values that
 * the test plants in the SDK's static collections. Calls that return nothing are checked by the
 * line they leave in the captured log: the SDK prefix, then the call and its arguments. Sign-in,
 * cloud load and achievements are checked by counting or capturing what their callbacks receive.
 * The last test makes a second, unbound facade and checks each fallback value.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;
using Sdk = com.h.a.z.u.Facade4Unity;

/// <summary>TaltetixFacade as the menu starts it, against the SDK stand-in.</summary>
public class FacadeTests : SceneTest
{
	static TaltetixFacade Facade { get { return TaltetixFacade.Instance; } }

	public FacadeTests()
	{
		// Every test needs the facade that the menu player brings up, so the constructor starts
		// the player and lets one frame run before any test body.
		Player.Start();
		Frames(1);
	}

	void Sent(string call)
	{
		// This is a substring check on the whole captured log, so it ignores order and any earlier
		// identical line also satisfies it.
		Assert.Contains("[Facade4Unity] " + call, log.ToString());
	}

	[Fact]
	public void InitBindsTheSdkWhoseInitReportFeedsTaltetixConf()
	{
		// While the SDK is bound, the raw device identifier comes back; the bare facade in the
		// last test gives its MD5 instead.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, Facade.GetUniqueIdentifier());
		Assert.NotNull(GameObject.Find("FacadeListener"));
		Sdk.ConfData = "{\"ads\": [1, 2], \"name\": \"kart\"}";
		// OnCreate(null) plays the SDK's init report, which TaltetixConf parses from ConfData;
		// JSON numbers come back as doubles, so the second ad entry is 2.0.
		Sdk.OnCreate(null);
		Assert.Equal("kart", TaltetixConf.Conf["name"]);
		Assert.Equal(2.0, ((ArrayList)TaltetixConf.Conf["ads"])[1]);
		Sdk.ConfData = "not json";
		Sdk.OnCreate(null);
		// Text that does not parse leaves Conf null rather than keeping the earlier values.
		Assert.Null(TaltetixConf.Conf);
	}

	[Fact]
	public void AdsAreShownHiddenAndSwitchedOnAndOff()
	{
		Facade.ShowAd(AD_MODE.FULL, AD_POS.BOTTOM_CENTER);
		// The SDK line shows the enum arguments as numbers: FULL and BOTTOM_CENTER as 1, and
		// BANNER as 0.
		Sent("ShowAd(1, 1)");
		Facade.HideAd(AD_MODE.BANNER);
		Sent("HideAd(0)");
		Facade.CloseBanner();
		Sent("CloseBanner()");
		Facade.SetAdEnabled(false);
		Assert.False(Facade.GetAdEnabled());
		Facade.SetAdEnabled(true);
		Assert.True(Facade.GetAdEnabled());
	}

	[Fact]
	public void AppInfoAndFreeCoinComeFromTheSdk()
	{
		Sdk.Properties["channel"] = "store";
		Assert.Equal("store", Facade.GetProperty("channel"));
		Assert.Null(Facade.GetProperty("missing"));
		Assert.Equal(0, Facade.GetAppId());
		Assert.True(Facade.IsMusicOn());
		Assert.False(Facade.IsHasMoreGame());
		Assert.Equal("", Facade.GetMoreUrl());
		Assert.Equal(2, Facade.GetLangCode().Length);
		Assert.Equal(2, Facade.GetCountryCode().Length);
		Assert.False(Facade.HasFreeCoin());
		Facade.ShowFreeCoin();
		Sent("ShowFreeCoin()");
		Sdk.XData[""] = "plain";
		Sdk.XData["app7"] = "for app7";
		Assert.Equal("plain", Facade.GetXData());
		Assert.Equal("for app7", Facade.GetXData("app7"));
	}

	[Fact]
	public void RanksAreKeptByTagAndOrderedByScore()
	{
		Facade.SetRank("race", "ann", 5);
		Facade.SetRank("race", "bob", 9);
		Facade.SetLevelRank("race", "ann", 3, 2);
		Facade.GetRank("race", 0, 1, false);
		// Entries are listed highest score first, so the score of 9 comes before 5.
		Sent("GetRank(race, bob=9 ann=5)");
		Facade.GetMyselfRank("race", "ann", true);
		// The entry with 5 is second of the two by score, hence rank 2.
		Sent("GetMyselfRank(race, ann, 2)");
		Facade.GetLevelRank("race", 0, 9, 2, false);
		// Level ranks are kept under the tag with "#" and the level appended, apart from the plain
		// tag, so only the level score 3 shows.
		Sent("GetRank(race#2, ann=3)");
		Assert.Contains("race", Facade.GetRankTags().Split(','));
		Assert.Equal("race", Facade.GetRankTagTitle("race"));
		// The weekly remaining time is in milliseconds: at least 1 and at most one week, 7 × 24 ×
		// 3600 × 1000 = 604,800,000.
		Assert.InRange(Facade.GetWeeklyRankLeftTime("race"), 1L, 7L * 24 * 3600 * 1000);
		Facade.ShowRanklist();
		Sent("ShowRanklist()");
	}

	[Fact]
	public void BillingAnswersUnpaidAndPaymentInfoListsWhatIsPurchased()
	{
		Assert.True(Facade.IsBillingSupported());
		Facade.DoBilling(3);
		Sent("DoBilling(3, unpaid)");
		Assert.False(Facade.IsBillingPurchased(3));
		Assert.Empty((ArrayList)Facade.PaymentInfo()["purchased"]);
		Sdk.Purchased.Add(4);
		Assert.True(Facade.IsBillingPurchased(4));
		Assert.Equal(4.0, ((ArrayList)Facade.PaymentInfo()["purchased"])[0]);
		// Purchased is static SDK state, so it is emptied here for the tests that follow.
		Sdk.Purchased.Clear();
	}

	[Fact]
	public void SignInAndOutCallBackOnceEach()
	{
		int signedIn = 0, signedOut = 0;
		Facade.SignIn(() => signedIn++);
		Assert.True(Facade.HasAuthorised());
		Facade.SignOut(() => signedOut++, e => signedOut += 100);
		Facade.SignIn();
		Assert.Equal(1, signedIn);
		// SignIn without a callback must not add to signedIn, and the error callback, which would
		// add 100, must not run.
		Assert.Equal(1, signedOut);
		Assert.True(Facade.HasAuthorised());
	}

	[Fact]
	public void CloudLoadGivesBackWhatWasSavedOrFailsOnce()
	{
		string got = null, failed = null;
		Facade.SaveToCloud(1, "garage:3");
		Facade.LoadFromCloud(1, d => got = d, e => failed = e);
		Assert.Equal("garage:3", got);
		Assert.Null(failed);
		Facade.LoadFromCloud(2, d => got = "wrong", e => failed = e);
		// Slot 2 was never saved, so only the failure callback runs and got keeps the earlier
		// value.
		Assert.StartsWith("error", failed);
		Assert.Equal("garage:3", got);
		// Null callbacks are accepted and leave the earlier result untouched.
		Facade.LoadFromCloud(1, null);
		Assert.Equal("garage:3", got);
	}

	[Fact]
	public void AchievementsAreKeptAndLoaded()
	{
		string loaded = null;
		int earlier = 0;
		Facade.LoadAchievements(d => earlier++);
		Facade.UnlockAchievement("first_cheese");
		Facade.IncrementAchievement("laps", 2);
		Facade.IncrementAchievement("laps", 3);
		Facade.RevealAchievement("secret");
		// Revealing an unlocked achievement keeps it unlocked, and the two increments add up to 5.
		Facade.RevealAchievement("first_cheese");
		Facade.LoadAchievements(d => loaded = d);
		Assert.Contains("\"first_cheese\":\"unlocked\"", loaded);
		Assert.Contains("\"laps\":\"5\"", loaded);
		Assert.Contains("\"secret\":\"revealed\"", loaded);
		Assert.Equal(1, earlier);
	}

	[Fact]
	public void CallsWithNoAnswerReachTheSdk()
	{
		Facade.OnResume(); Facade.OnPause(); Facade.OnStart(); Facade.OnStop(); Facade.OnDestroy();
		Facade.ShowMoreGame(); Facade.ShowInWebView("http://localhost/");
		Facade.ShowAlertDialog("Title", "Text", "OK");
		Facade.Toast("hi", false);
		Facade.Share(true); Facade.Share("t", "x", false);
		Facade.TrackView("menu"); Facade.TrackEvent("a", "l", 1); Facade.TrackEvent("c", "a", "l", 2);
		Facade.TrackException("d", "no"); Facade.TrackSocial("n", "a", "t"); Facade.TrackTiming("c", 5, "n", "l"); Facade.SendTJEvent("e");
		Facade.ShowLeaderBoards("lb"); Facade.ShowAllLeaderBoards(); Facade.SubmitScore("lb", 10); Facade.ShowAchievements();
		Facade.Boost(); Facade.GotoGooglePlay();
		// Arguments left at their defaults show up too: ShowMoreGame with True, and
		// ShowAlertDialog with two empty strings and True.
		foreach (string call in new[] { "OnResume()", "OnPause()", "OnStart()", "OnStop()", "OnDestroy()", "ShowMoreGame(True)", "ShowInWebView(http://localhost/)",
			"ShowAlertDialog(Title, Text, OK, , , True)", "Toast(hi, False)", "Share(True)", "Share(t, x, False)", "TrackView(menu)", "TrackEvent(a, l, 1)",
			"TrackEvent(c, a, l, 2)", "TrackException(d, no)", "TrackSocial(n, a, t)", "TrackTiming(c, 5, n, l)", "SendTJEvent(e)", "ShowLeaderBoards(lb)",
			"ShowAllLeaderBoards()", "SubmitScore(lb, 10)", "ShowAchievements()", "Boost()", "GotoGooglePlay()" })
			Sent(call);
	}

	[Fact]
	public void HlCallsReachTheSdkAndItsCloudSignInGivesTheAccount()
	{
		Facade.SignInHLCloud("player-7");
		Assert.Equal("player-7", Facade.GetHLUID());
		Facade.ShowHLLeaderBoards(); Facade.ShowHLAllLeaderBoards(); Facade.SubmitHLScore("lb", 99);
		Facade.RequestHLLeaderBoardsData("lb", 1, 10); Facade.RequestHLAllLeaderBoardsData(1, 5); Facade.RequestHLLeaderBoardsCount("lb");
		Facade.RequestHLLeaderBoardsTitle("lb", "en"); Facade.RequestHLAllLeaderBoardsTitles("de");
		Facade.FeedbackHLCloud(1, "bug", "text"); Facade.RequestHLMail(0, 9); Facade.RequestHLHasNewMail(); Facade.VerifyHLMail(4);
		// The cast LANG_CODE value is logged as its number, 3.
		Facade.RequestHLNotice(); Facade.RequestHLSales(2, true); Facade.RequestHLSales(2, (LANG_CODE)3, false); Facade.RequestHLMSecTime();
		Facade.RequestHLExtra(1); Facade.RequestHLExtra(1, "k"); Facade.VerifyHLCode("c0de");
		foreach (string call in new[] { "ShowHLLeaderBoards()", "ShowHLAllLeaderBoards()", "SubmitHLScore(lb, 99, )", "RequestHLLeaderBoardsData(lb, 1, 10)",
			"RequestHLAllLeaderBoardsData(1, 5)", "RequestHLLeaderBoardsCount(lb)", "RequestHLLeaderBoardsTitle(lb, en)", "RequestHLAllLeaderBoardsTitles(de)",
			"FeedbackHLCloud(1, bug, text)", "RequestHLMail(0, 9)", "RequestHLHasNewMail()", "VerifyHLMail(4)", "RequestHLNotice()", "RequestHLSales(2, True)",
			"RequestHLSales(2, 3, False)", "RequestHLMSecTime()", "RequestHLExtra(1)", "RequestHLExtra(1, k)", "VerifyHLCode(c0de)" })
			Sent(call);
	}

	[Fact]
	public void WithoutTheNativeSideEveryCallFallsBack()
	{
		// A fresh facade made by Activator, with non-public constructors allowed, is not the
		// Instance the menu set up, so each call here is expected to take its fallback path.
		var bare = (TaltetixFacade)Activator.CreateInstance(typeof(TaltetixFacade), true);
		Assert.Equal("CN", bare.GetCountryCode());
		Assert.Equal(MCryptUtil.Md5(SystemInfo.deviceUniqueIdentifier), bare.GetUniqueIdentifier());
		Assert.Equal("http://moregames.example/mobile/more", bare.GetMoreUrl());
		Assert.Equal("en", bare.GetLangCode());
		Assert.True(bare.GetAdEnabled());
		Assert.False(bare.IsMusicOn());
		Assert.False(bare.IsBillingPurchased(1) || bare.IsBillingSupported());
		Assert.Null(bare.PaymentInfo());
		Assert.Null(bare.GetXData("app7"));
		int called = 0;
		bare.SignIn(() => called++);
		bare.LoadFromCloud(1, d => called++);
		bare.ShowAd(AD_MODE.FULL, AD_POS.MIDDLE_CENTER);
		// Without the native side neither callback runs, and ShowAd writes no SDK line.
		Assert.Equal(0, called);
		Assert.DoesNotContain("ShowAd", log.ToString());
	}
}
