/*
 * Bridges Unity game code to a static Java class on Android through JNI, behind a lazily created
 * singleton. Init must run first: it subscribes to the SDK-init event, creates the Java class
 * handle and passes the current activity to OnCreate; if any step throws, the handle is left null.
 * The other wrapper methods test that handle and, when it is null, do nothing or return a fixed
 * fallback. Results that arrive later come through FacadeListener events, and LoadAchievements,
 * LoadFromCloud, SignIn and SignOut subscribe one-shot handlers before calling into Java.
 */
using UnityEngine;
using System;
using System.Collections;

public sealed class TaltetixFacade
{
	#region _instance, Instance
	private TaltetixFacade () { }

	/// <summary>
	/// Created on the first read of Instance and kept for the life of the process; the private
	/// constructor stops other instances.
	/// </summary>
	private static TaltetixFacade _instance = null;
	public static TaltetixFacade Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new TaltetixFacade ();
			}
			return _instance;
		}
	}
	#endregion
	
	/// <summary>
	/// Handle to the Java facade class. It is null until Init succeeds and is reset to null if Init
	/// throws, and that null is what every wrapper checks before calling into Java.
	/// </summary>
	private AndroidJavaClass _class;
	
	
	/// <summary>
	/// Returns at once once the handle exists. After a failed Init the handle is null again, so a
	/// second call passes the guard and adds another OnSdkInitSuccessEvent handler.
	/// </summary>
	public void Init()
	{
		if(_class != null)
			return;
		
		try
		{
			// Subscribed before OnCreate runs, so an init result raised during or after start-up
			// finds the handler. GetConfData works inside it because _class is assigned before
			// OnCreate is called.
			FacadeListener.OnSdkInitSuccessEvent += delegate(string data)
			{
				TaltetixConf.Init(GetConfData());
			};
			
			FacadeListener.Instance.enabled = true;
			_class = new AndroidJavaClass ("com.h.a.z.u.Facade4Unity");
			if(_class != null)
			{
				// Turns on Unity's JNI helper logging.
				AndroidJNIHelper.debug = true;
				// UnityPlayer's static currentActivity field supplies the running activity for
				// OnCreate; the using blocks dispose both Java references once the call returns.
				using (AndroidJavaClass activityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{							
						_class.CallStatic("OnCreate",activityObject);
					}
				}
			}
		}
		catch (Exception e)
		{
			// Any exception from the JNI calls above ends here: only the stack trace is logged,
			// and nulling the handle makes every wrapper fall back to its default.
			Debug.LogWarning(e.StackTrace);
			_class = null;
		}
	}

	
	/// <summary>
	/// Passes 0 as the argument to the Java method and also returns 0 when there is no handle.
	/// </summary>
	public int GetAppId ()
	{
		return _class != null ? _class.CallStatic<int>("GetAppId", 0) : 0;
	}
	
	public string GetProperty(string key)
	{
		return _class != null ? _class.CallStatic<string>("GetProperty", key) : null;
	}
	
	#region [ Ad Controls ]
	public void CloseBanner ()
	{
		if(_class != null)
			_class.CallStatic ("CloseBanner");
	}
	
	public void SetAdEnabled(bool value)
	{
		if(_class != null)
			_class.CallStatic("SetAdEnabled",value);
	}
	
	/// <summary>
	/// Falls back to true without the Java class, while most other bool queries fall back to false.
	/// </summary>
	public bool GetAdEnabled()
	{
		return _class == null || _class.CallStatic<bool>("GetAdEnabled");
	}
	
	/// <summary>
	/// The enum is sent as its int value, so the Java side depends on the numeric values of
	/// AD_MODE, and ShowAd likewise on those of AD_POS.
	/// </summary>
	public void HideAd(AD_MODE mode)
	{
		if(_class != null)
			_class.CallStatic ("HideAd",(int)mode);
	}
	
	public void ShowAd(AD_MODE mode, AD_POS pos)
	{
		if(_class != null)
			_class.CallStatic("ShowAd",(int)mode,(int)pos);
	}
	
	#endregion
	
	#region [ AppInfo Controls ]
	public bool IsMusicOn()
	{
		return _class != null && _class.CallStatic<bool> ("IsMusicOn");
	}
	
	public void ShowMoreGame(bool useWebview = true)
	{
		if(_class != null)
			_class.CallStatic("ShowMoreGame",useWebview);
	}
	
	public void ShowInWebView (string url)
	{
		if (_class != null)
			_class.CallStatic ("ShowInWebView", url);
	}
	
	public bool IsHasMoreGame ()
	{
		return _class != null ? _class.CallStatic<bool> ("IsHasMoreGame") : false;
	}
	
	public string GetMoreUrl ()
	{
		// Without the Java class a fixed URL string is returned, never null.
		return _class != null ? _class.CallStatic<string> ("GetMoreUrl") : "http://moregames.example/mobile/more";
	}
	
	public string GetLangCode ()
	{
		return _class != null ? _class.CallStatic<string> ("GetLangCode") : "en";
	}
	
	/// <summary>
	/// Returns "CN" when there is no Java class; otherwise it returns whatever the Java side
	/// reports.
	/// </summary>
	public string GetCountryCode ()
	{
		return _class == null ? "CN" : (_class != null ? _class.CallStatic<string> ("GetCountryCode") : "US");
	}
	
	/// <summary>
	/// Without the Java class this is the MD5 of Unity's deviceUniqueIdentifier, for example 32
	/// uppercase hex characters; otherwise it is the Java side's identifier.
	/// </summary>
	public string GetUniqueIdentifier ()
	{
		return _class == null ? MCryptUtil.Md5(SystemInfo.deviceUniqueIdentifier) : (_class != null ? _class.CallStatic<string> ("GetUniqueIdentifier") : MCryptUtil.Md5(SystemInfo.deviceUniqueIdentifier));
	}
	#endregion
	
	#region [ FreeCoin ]
	public bool HasFreeCoin ()
	{
		return _class != null && _class.CallStatic<bool>("HasFreeCoin");
	}

	public void ShowFreeCoin ()
	{
		if (_class != null)
			_class.CallStatic ("ShowFreeCoin");
	}
	#endregion


	#region [ Activity Life cycle ]
	public void OnResume ()
	{
		if (_class != null)
			_class.CallStatic ("OnResume");
	}
	
	public void OnPause ()
	{
		if (_class != null)
			_class.CallStatic ("OnPause");
	}
	
	public void OnStart ()
	{
		if (_class != null)
			_class.CallStatic ("OnStart");
	}
	
	public void OnStop ()
	{
		if (_class != null)
			_class.CallStatic ("OnStop");
	}
	
	public void OnDestroy ()
	{
		if (_class != null)
			_class.CallStatic ("OnDestroy");
	}
	
	public void OnQuit ()
	{
		// The bool returned by the Java OnQuit is read and then discarded.
		if (_class != null)
			_class.CallStatic<bool> ("OnQuit");
	}
	#endregion
	
	
	#region [ Rank ]
	public void SetRank (string tag, string name, int value)
	{
		if (_class != null)
			_class.CallStatic ("SetRank", tag, name, value);
	}

	public void SetLevelRank (string tag, string name, int value, int level)
	{
		if (_class != null)
			_class.CallStatic ("SetLevelRank", tag, name, value, level);
	}
	
	public void GetRank (string tag, int start, int end, bool weekly)
	{
		if (_class != null)
			_class.CallStatic ("GetRank", tag, start, end, weekly);
	}
	
	public void GetLevelRank (string tag, int start, int end, int level, bool weekly)
	{
		if (_class != null)
			_class.CallStatic ("GetLevelRank", tag, start, end, level, weekly);
	}
	
	public void GetMyselfRank(string tag, string name, bool weekly)
	{
		if(_class != null)
			_class.CallStatic("GetMyselfRank",tag, name, weekly);
	}
	
	/// <summary>
	/// Returns 0 without the Java class; the unit of the value is set by the Java side.
	/// </summary>
	public long GetWeeklyRankLeftTime (string tag)
	{
		return _class != null ? _class.CallStatic<long>("GetWeeklyRankLeftTime",tag) : 0;
	}
	
	public string GetRankTags ()
	{
		// Empty string rather than null when there is no Java class, so callers can parse the
		// result without a null check.
		return _class != null ? _class.CallStatic<string>("GetRankTags") : string.Empty;
	}
	
	public string GetRankTagTitle (string tag)
	{
		return _class != null ? _class.CallStatic<string>("GetRankTagTitle", tag) : string.Empty;
	}

	public void ShowRanklist ()
	{
		if (_class != null)
			_class.CallStatic ("ShowRanklist");
	}

	#endregion

	#region [ Billing ]
	
	public bool IsBillingPurchased (int billingId)
	{
		return _class != null ? _class.CallStatic<bool> ("IsBillingPurchased", billingId) : false;
	}

	public bool IsBillingSupported ()
	{
		return _class != null ? _class.CallStatic<bool> ("IsBillingSupported") : false;
	}
	
	public void DoBilling (int billingId)
	{
		if (_class != null)
			_class.CallStatic ("DoBilling", billingId);
	}
	
	public string PaymentJson ()
	{
		return _class != null ? _class.CallStatic<string> ("PaymentJson") : null;
	}
	
	/// <summary>
	/// Returns null when there is no Java class, when the Java side gives no JSON, or when
	/// MiniJSON's result is not a Hashtable, because the as cast yields null.
	/// </summary>
	public Hashtable PaymentInfo ()
	{
		string json = PaymentJson ();
		return json != null ? MiniJSON.jsonDecode (json) as Hashtable : null;
	}
	#endregion

	#region [ Alert Dialog ]
	/// <summary>
	/// The left and right buttons default to empty strings, which are sent to Java as they are.
	/// </summary>
	public void ShowAlertDialog (string title, string msg, string centerBtn, string leftBtn = "", string rightBtn = "", bool cancelable = true)
	{
		if (_class != null)
			_class.CallStatic ("ShowAlertDialog", title, msg, centerBtn, leftBtn, rightBtn, cancelable);
	}
	#endregion
	
	#region [ Toast ]
	public void Toast (string msg, bool isLong = true)
	{
		if (_class != null)
			_class.CallStatic ("Toast", msg, isLong);
	}
	#endregion
	#region [Google Game Services]
	
	public bool HasAuthorised()
	{
		return _class != null && _class.CallStatic<bool>("HasAuthorised");
	}

	public void ShowLeaderBoards (string leaderBoardId)
	{
		if (_class != null)
			_class.CallStatic ("ShowLeaderBoards", leaderBoardId);
	}
	
	public void ShowAllLeaderBoards ()
	{
		if (_class != null)
			_class.CallStatic ("ShowAllLeaderBoards");
	}
	
	public void SubmitScore (string leaderboardId, long score)
	{
		if (_class != null)
			_class.CallStatic ("SubmitScore", leaderboardId, score);
	}
	
	public void ShowAchievements ()
	{
		if (_class != null)
			_class.CallStatic ("ShowAchievements");
	}
	
	public void UnlockAchievement (string achievementId)
	{
		if (_class != null)
			_class.CallStatic ("UnlockAchievement", achievementId);
	}
	
	public void RevealAchievement (string achievementId)
	{
		if (_class != null)
			_class.CallStatic ("RevealAchievement", achievementId);
	}
	
	public void IncrementAchievement (string achievementId, int numSteps)
	{
		if (_class != null)
			_class.CallStatic ("IncrementAchievement", achievementId, numSteps);
	}
	
	/// <summary>
	/// Without the Java class, onComplete is never called. Without onComplete, the load still runs
	/// and no handler is added. The handler is added before the Java call so an immediate result is
	/// not missed.
	/// </summary>
	public void LoadAchievements (Action<string> onComplete = null)
	{
		if (_class != null)
		{
			if (onComplete != null)
			{
				// The handler removes itself after the first result, so callbacks of earlier calls
				// do not pile up and fire again.
				Action<string> onResult = null;
				onResult = delegate (string data)
				{
					FacadeListener.OnLoadAchievementsCompleteEvent -= onResult;
					onComplete (data);
				};
				FacadeListener.OnLoadAchievementsCompleteEvent += onResult;
			}
			_class.CallStatic ("LoadAchievements");
		}
	}
	
	public void SaveToCloud(int keyNum, string bytes)
	{
		if(_class != null)
			_class.CallStatic("SaveToCloud",keyNum,bytes);
	}
	
	/// <summary>
	/// Does nothing, and calls neither callback, when there is no Java class.
	/// </summary>
	public void LoadFromCloud(int keyNum, Action<string> onSuccess, Action<string> onFail = null)
	{
		if (_class == null)
			return;
			
		if (onSuccess != null || onFail != null)
		{
			Action<bool, string> onResult = null;
			// Takes the next cloud load result without checking keyNum, so overlapping loads for
			// different keys each take whichever result comes first. A null payload calls neither
			// callback but still unsubscribes.
			onResult = delegate (bool success, string data)
			{
				if (data != null)
				{
					if(success)
					{
						if (onSuccess != null)
							onSuccess (data);
					} else {
						if (onFail != null)
							onFail(data);
					}
				}
				FacadeListener.OnGoogleCloudLoadResultEvent -= onResult;
			};
			FacadeListener.OnGoogleCloudLoadResultEvent += onResult;
		}
		_class.CallStatic("LoadFromCloud",keyNum);
	}

	public void SignOut(Action onSuccess, Action<string> onFail = null)
	{
		if (_class == null)
			return;

		if (onSuccess != null || onFail != null)
		{
			Action<string> onResult = null;
			// A null payload unsubscribes without calling back, like an unrecognised one.
			onResult = delegate(string data) {
				// SignIn and SignOut share GoogleAuthResultEvent: SignIn's result is left to its
				// own handler.
				if (data != null && data.StartsWith ("success"))
					return;
				if (data != null) {
					// Results are matched on their prefix. A payload that starts with neither
					// "signedout" nor "error" still unsubscribes without calling back.
					if (data.StartsWith ("signedout")) {
						if (onSuccess != null)
							onSuccess ();
					}
					else {
						if (data.StartsWith ("error") && onFail != null)
							onFail (data);
					}
				}
				FacadeListener.GoogleAuthResultEvent -= onResult;
			};
			FacadeListener.GoogleAuthResultEvent += onResult;
		}
		_class.CallStatic ("SignOut");
	}
	
	public void SignIn(Action onSuccess = null, Action<string> onFail = null)
	{
		if (_class == null)
			return;
		
		if (onSuccess != null || onFail != null)
		{
			Action<string> onResult = null;
			// Mirrors SignOut: "success" calls onSuccess, "error" calls onFail with the whole
			// payload, and other or null payloads unsubscribe silently.
			onResult = delegate(string data) {
				// SignOut's result is left to its own handler.
				if (data != null && data.StartsWith ("signedout"))
					return;
				if (data != null) {
					if (data.StartsWith ("success")) {
						if (onSuccess != null)
							onSuccess ();
					}
					else {
						if (data.StartsWith ("error") && onFail != null)
							onFail (data);
					}
				}
				FacadeListener.GoogleAuthResultEvent -= onResult;
			};
			FacadeListener.GoogleAuthResultEvent += onResult;
		}
		_class.CallStatic ("SignIn");
	}
	#endregion

	#region [ Share ]
	/// <summary>
	/// Both overloads call the same Java method name and differ only in their arguments; nothing is
	/// returned, so any result must come from outside this method.
	/// </summary>
	public void Share (string title, string text, bool capture)
	{
		if (_class == null)
			return;
		_class.CallStatic("Share",title, text, capture);
	}
	
	public void Share(bool capture)
	{
		if (_class == null)
			return;
		_class.CallStatic("Share",capture);
	}
	#endregion
	
	#region [ Appsflyer ]
	
	public string GetXData (string appid = null)
	{
		if (_class == null)
			return null;
		// Chooses between the one-argument and the no-argument Java overloads by whether appid is
		// null; returns null without the Java class.
		return (appid != null) ? _class.CallStatic<string>("GetXData",appid) : _class.CallStatic<string>("GetXData");
	}
	#endregion
	#region [ GA ]
	public void TrackView (string appScreen)
	{
		if (_class == null)
			return;
		_class.CallStatic("TrackView",appScreen);
	}
	
	public void TrackEvent (string action, string label, long value)
	{
		if (_class == null)
			return;
		_class.CallStatic("TrackEvent",action, label, value);
	}
	/// <summary>
	/// Overloads the three-argument TrackEvent by adding a category; the Java side is picked by
	/// argument count and types.
	/// </summary>
	public void TrackEvent (string category, string action, string label, long value)
	{
		if (_class == null)
			return;
		_class.CallStatic("TrackEvent",category, action, label, value);
	}

	public void TrackException (string description, string fatal)
	{
		if (_class == null)
			return;
		// fatal is passed as a string, not a bool, so the Java method must accept a string there.
		_class.CallStatic("TrackException",description, fatal);
	}

	public void TrackSocial (string network, string action, string target)
	{
		if (_class == null)
			return;
		_class.CallStatic("TrackSocial",network, action, target);
	}
	
	public void TrackTiming (string category, long intervalInMilliseconds, string name, string label)
	{
		if (_class == null)
			return;
		_class.CallStatic("TrackTiming",category, intervalInMilliseconds, name, label);
	}
	
	public void SendTJEvent (string eventName)
	{
		if (_class == null)
			return;
		_class.CallStatic("SendTJEvent",eventName);
	}
		
	/// <summary>
	/// Read by the SDK-init handler set up in Init, which passes the string to TaltetixConf.Init;
	/// it returns null without the Java class.
	/// </summary>
	public string GetConfData()
	{
		if(_class == null)
			return null;
		return _class.CallStatic<string>("GetConfData");
	}

	#endregion


	
	#region [ ALIENSTRIKE ]
	/// <summary>
	/// Trigger a boost
	/// </summary>
	public void Boost ()
	{
		if (_class == null)
			return;
		_class.CallStatic ("Boost");
	}
	#endregion
	
	#region [ Leaderboards ]
	/// <summary>
	/// Get the user's account id
	/// </summary>
	/// <returns>HLUID</returns>
	public string GetHLUID ()
	{
		if (_class == null)
			return null;
		return _class.CallStatic<string> ("GetHLUID");
	}
	
	/// <summary>
	/// Show LeaderBoards
	/// </summary>
	public void ShowHLLeaderBoards ()
	{
		if (_class == null)
			return;
		_class.CallStatic ("ShowHLLeaderBoards");
	}
	
	/// <summary>
	/// Show All LeaderBoards
	/// </summary>
	public void ShowHLAllLeaderBoards ()
	{
		if (_class == null)
			return;
		_class.CallStatic ("ShowHLAllLeaderBoards");
	}
	
	/// <summary>
	/// Submit the score to the specific leaderBoard
	/// </summary>
	/// <param name="leaderboardId">The leaderBoard id</param>
	/// <param name="score">The score</param>
	/// <param name="data">The optional data</param>
	public void SubmitHLScore (string leaderboardId, long score, string data = "")
	{
		if (_class == null)
			return;
		// The optional data defaults to an empty string, so Java always receives three arguments.
		_class.CallStatic ("SubmitHLScore", leaderboardId, score, data);
	}
	
	/// <summary>
	/// Request the leaderBoard records
	/// </summary>
	/// <param name="leaderBoardId">The leaderBoard id</param>
	/// <param name="start">The start ranking</param>
	/// <param name="end">The End ranking</param>
	public void RequestHLLeaderBoardsData (string leaderBoardId, int start, int end)
	{
		// Like the other Request methods, this returns nothing and registers no callback here, so
		// any answer must arrive through other code.
		if (_class == null)
			return;

		_class.CallStatic ("RequestHLLeaderBoardsData", leaderBoardId, start, end);
	}
	
	/// <summary>
	/// Request all LeaderBoards records
	/// </summary>
	/// <param name="start">Start rank</param>
	/// <param name="end">End rank</param>
	public void RequestHLAllLeaderBoardsData (int start, int end)
	{
		if (_class == null)
			return;
		
		_class.CallStatic ("RequestHLAllLeaderBoardsData", start, end);
	}
	
	/// <summary>
	/// Request the LeaderBoard counts
	/// </summary>
	/// <param name="leaderBoardId">LeaderBoard id</param>
	public void RequestHLLeaderBoardsCount (string leaderBoardId)
	{
		if (_class == null)
			return;
		
		_class.CallStatic ("RequestHLLeaderBoardsCount", leaderBoardId);
	}
	
	/// <summary>
	/// Request the specific LeaderBoards title
	/// </summary>
	/// <param name="leaderBoardId">LeaderBoards Id</param>
	public void RequestHLLeaderBoardsTitle (string leaderBoardId, string langCode)
	{
		if (_class == null)
			return;
		
		// The language code is sent as the caller's string; RequestHLSales instead sends its
		// LANG_CODE as an int.
		_class.CallStatic ("RequestHLLeaderBoardsTitle", leaderBoardId, langCode);
	}
	
	/// <summary>
	/// Request All LeaderBoards titles
	/// </summary>
	public void RequestHLAllLeaderBoardsTitles (string langCode)
	{
		if (_class == null)
			return;
		
		_class.CallStatic ("RequestHLAllLeaderBoardsTitles", langCode);
	}
	#endregion
	
	#region [ Cloud ]
	
	/// <summary>
	/// Sign in to the cloud
	/// </summary>
	public void SignInHLCloud (string identity)
	{
		if (_class == null)
			return;

		_class.CallStatic ("SignInHLCloud", identity);
	}

	public void FeedbackHLCloud (int type, string tag, string content)
	{
		if (_class == null)
			return;
		_class.CallStatic ("FeedbackHLCloud", type, tag, content);
	}
	
	public void RequestHLMail (int s, int e)
	{
		if (_class == null)
			return;
		// s and e are sent unchanged as ints; no range or order check happens here.
		_class.CallStatic ("RequestHLMail", s, e);
	}
	
	public void RequestHLHasNewMail ()
	{
		if (_class == null)
			return;
		_class.CallStatic ("RequestHLHasNewMail");
	}
	
	public void VerifyHLMail (int mailId)
	{
		if (_class == null)
			return;
		_class.CallStatic ("VerifyHLMail", mailId);
	}

	public void RequestHLNotice ()
	{
		if (_class == null)
			return;
		_class.CallStatic ("RequestHLNotice");
	}
	
	public void RequestHLSales (int idx, bool autoShow)
	{
		if (_class == null)
			return;
		_class.CallStatic ("RequestHLSales", idx, autoShow);
	}
	
	public void RequestHLSales (int idx, LANG_CODE langCode, bool autoShow)
	{
		if (_class == null)
			return;
		// The LANG_CODE enum is sent as its int value, so the Java side depends on its numbering;
		// the other overload sends no language.
		_class.CallStatic ("RequestHLSales", idx, (int)langCode, autoShow);
	}
	
	public void RequestHLMSecTime ()
	{
		if (_class == null)
			return;
		_class.CallStatic ("RequestHLMSecTime");
	}
	
	public void RequestHLExtra (int version)
	{
		if (_class == null)
			return;
		// One overload sends only the version; the other adds a key, giving a different Java call
		// signature.
		_class.CallStatic ("RequestHLExtra", version);
	}
	
	public void RequestHLExtra (int version, string key)
	{
		if (_class == null)
			return;
		_class.CallStatic ("RequestHLExtra", version, key);
	}
	
	public void VerifyHLCode (string code)
	{
		if (_class == null)
			return;
		_class.CallStatic ("VerifyHLCode", code);
	}
	
	#endregion
	
	#region [ Google Play Android App ]
	
	public void GotoGooglePlay ()
	{
		if (_class == null)
			return;
		// Does nothing when there is no Java class, like the other void wrappers.
		_class.CallStatic ("GotoGooglePlay");
	}
	#endregion
	
}
