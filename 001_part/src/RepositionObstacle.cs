using UnityEngine;

/// <summary>
/// Brings back an obstacle that a rat kart exploded: once a crash raises
/// MainController.ObstacleReposition, its renderers show again and this component goes.
/// </summary>
public class RepositionObstacle : MonoBehaviour
{
	void Update()
	{
		if (MainController.ObstacleReposition)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = true;
			}
			Destroy(this);
		}
	}
}
