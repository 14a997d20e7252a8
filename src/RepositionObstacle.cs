using UnityEngine;

/// <summary>
/// Brings back what was exploded (an obstacle a rat kart hit, a mine and the kart's body): once a
/// crash or a mine raises MainController.ObstacleReposition, its renderers show again and this
/// component goes.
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
