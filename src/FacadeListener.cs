using UnityEngine;
using System;

/// <summary>
/// Hears the SDK's results, which the Android side sends by UnitySendMessage to the GameObject
/// named "FacadeListener", and raises them as events for TaltetixFacade.
/// </summary>
public class FacadeListener : MonoBehaviour
{
	public static event Action<string> OnSdkInitSuccessEvent;
	public static event Action<string> OnLoadAchievementsCompleteEvent;
	public static event Action<bool, string> OnGoogleCloudLoadResultEvent;
	public static event Action<string> GoogleAuthResultEvent;

	private static FacadeListener _instance;
	/// <summary>
	/// Made on first use and kept across scene loads.
	/// </summary>
	public static FacadeListener Instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject g = new GameObject("FacadeListener");
				_instance = g.AddComponent<FacadeListener>();
				DontDestroyOnLoad(g);
			}
			return _instance;
		}
	}

	void OnSdkInitSuccess(string data)
	{
		if(OnSdkInitSuccessEvent != null)
			OnSdkInitSuccessEvent(data);
	}

	void OnLoadAchievementsComplete(string data)
	{
		if(OnLoadAchievementsCompleteEvent != null)
			OnLoadAchievementsCompleteEvent(data);
	}

	void OnGoogleCloudLoadSuccess(string data)
	{
		if(OnGoogleCloudLoadResultEvent != null)
			OnGoogleCloudLoadResultEvent(true, data);
	}

	void OnGoogleCloudLoadFail(string data)
	{
		if(OnGoogleCloudLoadResultEvent != null)
			OnGoogleCloudLoadResultEvent(false, data);
	}

	void GoogleAuthResult(string data)
	{
		if(GoogleAuthResultEvent != null)
			GoogleAuthResultEvent(data);
	}
}
