// Stands in for com.unity3d.player.UnityPlayer, the Android side of Unity: the current activity and
// the message path from Java back to a GameObject.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static readonly UnityPlayer currentActivity = new UnityPlayer();

		/// <summary>
		/// Sends the message to the active GameObject of that name.
		/// </summary>
		public static void UnitySendMessage(string gameObject, string method, string message)
		{
			GameObject g = GameObject.Find(gameObject);
			if (g == null)
				Debug.LogWarning("UnitySendMessage: no GameObject " + gameObject);
			else
				g.SendMessage(method, message);
		}
	}
}
