// Stands in for MeshExploder, which blows a mesh apart. The blast itself is the renderer's; what
// is left is the object with its renderers hidden.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public void Explode()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].enabled = false;
	}
}
