// Stands in for com.h.a.z.u.Facade4Unity, the game's Android SDK (ads, billing, ranks, sign-in,
// cloud, tracking). No network: what the SDK would send out is logged, what it is given is kept
// and read back, and billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using com.unity3d.player;

namespace com.h.a.z.u
{
	public static class Facade4Unity
	{
		const string Listener = "FacadeListener";

		/// <summary>Settings a test may give: properties, conf data and attribution data by app id ("" for none).</summary>
		public static readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
		public static string ConfData = "";
		public static readonly Dictionary<string, string> XData = new Dictionary<string, string>();
		/// <summary>Billing ids marked purchased; only a test's own call adds to it.</summary>
		public static readonly HashSet<int> Purchased = new HashSet<int>();

		static object activity;
		static bool adEnabled = true, signedIn;
		static string hlIdentity;
		static readonly Dictionary<int, string> cloud = new Dictionary<int, string>();
		static readonly Dictionary<string, string> achievements = new Dictionary<string, string>();
		static readonly Dictionary<string, Dictionary<string, int>> ranks = new Dictionary<string, Dictionary<string, int>>();

		static void Log(string call, params object[] args)
		{
			Debug.Log("[Facade4Unity] " + call + "(" + string.Join(", ", args) + ")");
		}

		static void Send(string method, string message) { UnityPlayer.UnitySendMessage(Listener, method, message); }

		public static void OnCreate(object currentActivity)
		{
			activity = currentActivity;
			Log("OnCreate", activity);
			Send("OnSdkInitSuccess", "");
		}

		public static int GetAppId(int fallback) { return fallback; }
		public static string GetProperty(string key) { string v; return Properties.TryGetValue(key, out v) ? v : null; }
		public static string GetConfData() { return ConfData; }
		public static string GetXData() { return GetXData(""); }
		public static string GetXData(string appid) { string v; return XData.TryGetValue(appid, out v) ? v : null; }

		public static void SetAdEnabled(bool value) { adEnabled = value; Log("SetAdEnabled", value); }
		public static bool GetAdEnabled() { return adEnabled; }
		public static void ShowAd(int mode, int pos) { Log("ShowAd", mode, pos); }
		public static void HideAd(int mode) { Log("HideAd", mode); }
		public static void CloseBanner() { Log("CloseBanner"); }

		public static bool IsMusicOn() { return true; }
		public static void ShowMoreGame(bool useWebview) { Log("ShowMoreGame", useWebview); }
		public static void ShowInWebView(string url) { Log("ShowInWebView", url); }
		public static bool IsHasMoreGame() { return false; }
		public static string GetMoreUrl() { return ""; }
		public static string GetLangCode() { string c = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; return c == "iv" ? "en" : c; }
		public static string GetCountryCode() { return CultureInfo.CurrentCulture.Name.Length > 3 ? RegionInfo.CurrentRegion.TwoLetterISORegionName : "US"; }
		public static string GetUniqueIdentifier() { return SystemInfo.deviceUniqueIdentifier; }
		public static bool HasFreeCoin() { return false; }
		public static void ShowFreeCoin() { Log("ShowFreeCoin"); }

		public static void OnResume() { Log("OnResume"); }
		public static void OnPause() { Log("OnPause"); }
		public static void OnStart() { Log("OnStart"); }
		public static void OnStop() { Log("OnStop"); }
		public static void OnDestroy() { Log("OnDestroy"); }
		public static bool OnQuit() { Log("OnQuit"); return true; }

		static Dictionary<string, int> Board(string tag)
		{
			Dictionary<string, int> b;
			if (!ranks.TryGetValue(tag, out b))
				ranks[tag] = b = new Dictionary<string, int>();
			return b;
		}
		static List<KeyValuePair<string, int>> Ranked(string tag) { return Board(tag).OrderByDescending(kv => kv.Value).ToList(); }

		public static void SetRank(string tag, string name, int value) { Board(tag)[name] = value; }
		public static void SetLevelRank(string tag, string name, int value, int level) { SetRank(tag + "#" + level, name, value); }
		public static void GetRank(string tag, int start, int end, bool weekly)
		{
			Log("GetRank", tag, string.Join(" ", Ranked(tag).Skip(start).Take(end - start + 1).Select(kv => kv.Key + "=" + kv.Value)));
		}
		public static void GetLevelRank(string tag, int start, int end, int level, bool weekly) { GetRank(tag + "#" + level, start, end, weekly); }
		public static void GetMyselfRank(string tag, string name, bool weekly) { Log("GetMyselfRank", tag, name, Ranked(tag).FindIndex(kv => kv.Key == name) + 1); }
		/// <summary>Milliseconds until the week turns, Monday 00:00 UTC.</summary>
		public static long GetWeeklyRankLeftTime(string tag)
		{
			DateTime now = DateTime.UtcNow;
			int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			DateTime next = now.Date.AddDays(days == 0 ? 7 : days);
			return (long)(next - now).TotalMilliseconds;
		}
		public static string GetRankTags() { return string.Join(",", ranks.Keys); }
		public static string GetRankTagTitle(string tag) { return ranks.ContainsKey(tag) ? tag : ""; }
		public static void ShowRanklist() { Log("ShowRanklist"); }

		public static bool IsBillingSupported() { return true; }
		public static bool IsBillingPurchased(int billingId) { return Purchased.Contains(billingId); }
		public static void DoBilling(int billingId) { Log("DoBilling", billingId, "unpaid"); }
		public static string PaymentJson() { return JsonSerializer.Serialize(new Dictionary<string, int[]> { { "purchased", Purchased.OrderBy(i => i).ToArray() } }); }

		public static void ShowAlertDialog(string title, string msg, string centerBtn, string leftBtn, string rightBtn, bool cancelable) { Log("ShowAlertDialog", title, msg, centerBtn, leftBtn, rightBtn, cancelable); }
		public static void Toast(string msg, bool isLong) { Log("Toast", msg, isLong); }

		public static bool HasAuthorised() { return signedIn; }
		public static void SignIn() { signedIn = true; Send("GoogleAuthResult", "success"); }
		public static void SignOut() { signedIn = false; Send("GoogleAuthResult", "signedout"); }
		public static void ShowLeaderBoards(string leaderBoardId) { Log("ShowLeaderBoards", leaderBoardId); }
		public static void ShowAllLeaderBoards() { Log("ShowAllLeaderBoards"); }
		public static void SubmitScore(string leaderboardId, long score) { Log("SubmitScore", leaderboardId, score); }
		public static void ShowAchievements() { Log("ShowAchievements"); }
		public static void UnlockAchievement(string achievementId) { achievements[achievementId] = "unlocked"; }
		public static void RevealAchievement(string achievementId)
		{
			if (!achievements.ContainsKey(achievementId))
				achievements[achievementId] = "revealed";
		}
		public static void IncrementAchievement(string achievementId, int numSteps)
		{
			string state;
			int steps;
			achievements.TryGetValue(achievementId, out state);
			if (state != "unlocked")
				achievements[achievementId] = ((int.TryParse(state, out steps) ? steps : 0) + numSteps).ToString(CultureInfo.InvariantCulture);
		}
		public static void LoadAchievements() { Send("OnLoadAchievementsComplete", JsonSerializer.Serialize(achievements)); }
		public static void SaveToCloud(int keyNum, string bytes) { cloud[keyNum] = bytes; }
		public static void LoadFromCloud(int keyNum)
		{
			string data;
			if (cloud.TryGetValue(keyNum, out data))
				Send("OnGoogleCloudLoadSuccess", data);
			else
				Send("OnGoogleCloudLoadFail", "error: nothing saved under key " + keyNum);
		}

		public static void Share(string title, string text, bool capture) { Log("Share", title, text, capture); }
		public static void Share(bool capture) { Log("Share", capture); }

		public static void TrackView(string appScreen) { Log("TrackView", appScreen); }
		public static void TrackEvent(string action, string label, long value) { Log("TrackEvent", action, label, value); }
		public static void TrackEvent(string category, string action, string label, long value) { Log("TrackEvent", category, action, label, value); }
		public static void TrackException(string description, string fatal) { Log("TrackException", description, fatal); }
		public static void TrackSocial(string network, string action, string target) { Log("TrackSocial", network, action, target); }
		public static void TrackTiming(string category, long intervalInMilliseconds, string name, string label) { Log("TrackTiming", category, intervalInMilliseconds, name, label); }
		public static void SendTJEvent(string eventName) { Log("SendTJEvent", eventName); }
		public static void Boost() { Log("Boost"); }

		public static string GetHLUID() { return hlIdentity; }
		public static void ShowHLLeaderBoards() { Log("ShowHLLeaderBoards"); }
		public static void ShowHLAllLeaderBoards() { Log("ShowHLAllLeaderBoards"); }
		public static void SubmitHLScore(string leaderboardId, long score, string data) { Log("SubmitHLScore", leaderboardId, score, data); }
		public static void RequestHLLeaderBoardsData(string leaderBoardId, int start, int end) { Log("RequestHLLeaderBoardsData", leaderBoardId, start, end); }
		public static void RequestHLAllLeaderBoardsData(int start, int end) { Log("RequestHLAllLeaderBoardsData", start, end); }
		public static void RequestHLLeaderBoardsCount(string leaderBoardId) { Log("RequestHLLeaderBoardsCount", leaderBoardId); }
		public static void RequestHLLeaderBoardsTitle(string leaderBoardId, string langCode) { Log("RequestHLLeaderBoardsTitle", leaderBoardId, langCode); }
		public static void RequestHLAllLeaderBoardsTitles(string langCode) { Log("RequestHLAllLeaderBoardsTitles", langCode); }
		public static void SignInHLCloud(string identity) { hlIdentity = identity; Log("SignInHLCloud", identity); }
		public static void FeedbackHLCloud(int type, string tag, string content) { Log("FeedbackHLCloud", type, tag, content); }
		public static void RequestHLMail(int s, int e) { Log("RequestHLMail", s, e); }
		public static void RequestHLHasNewMail() { Log("RequestHLHasNewMail"); }
		public static void VerifyHLMail(int mailId) { Log("VerifyHLMail", mailId); }
		public static void RequestHLNotice() { Log("RequestHLNotice"); }
		public static void RequestHLSales(int idx, bool autoShow) { Log("RequestHLSales", idx, autoShow); }
		public static void RequestHLSales(int idx, int langCode, bool autoShow) { Log("RequestHLSales", idx, langCode, autoShow); }
		public static void RequestHLMSecTime() { Log("RequestHLMSecTime"); }
		public static void RequestHLExtra(int version) { Log("RequestHLExtra", version); }
		public static void RequestHLExtra(int version, string key) { Log("RequestHLExtra", version, key); }
		public static void VerifyHLCode(string code) { Log("VerifyHLCode", code); }
		public static void GotoGooglePlay() { Log("GotoGooglePlay"); }
	}
}
