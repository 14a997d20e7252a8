// Stands in for CFX_AutoDestructShuriken, the particle effect helper that removes an effect once
// it has played. The particles are the renderer's; the effect lasts 'duration' seconds.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public float duration = 1f;
	float played;

	void Update()
	{
		played += Time.deltaTime;
		if (played >= duration)
			Destroy(gameObject);
	}
}
