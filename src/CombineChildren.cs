/*
 * Merges the meshes of this object and all its children into one mesh per shared material, so they
 * draw as combined meshes. Start walks every MeshFilter that has an enabled renderer and a mesh,
 * and turns each submesh-material pair into a MeshCombineUtility.MeshInstance. It groups these
 * instances by material in a Hashtable, then hides the source renderer. Each group is combined by
 * MeshCombineUtility.Combine. A single group goes onto this object itself; with several groups,
 * each one gets its own child object.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
    public bool generateTriangleStrips = true;

    void Start() {
        Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
        // Taken once here so that every combined vertex lands in this object's local space, not
        // world space.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        Hashtable materialToMesh = new Hashtable();

        for (int i = 0; i < filters.Length; i++) {
            MeshFilter filter = (MeshFilter)filters[i];
            Renderer curRenderer = filters[i].renderer;
            MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
            instance.mesh = filter.sharedMesh;
            if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
                // Maps child-local to world to this object's local space, so the combined mesh
                // lines up when attached here or to an identity child.
                instance.transform = myTransform * filter.transform.localToWorldMatrix;

                Material[] materials = curRenderer.sharedMaterials;
                for (int m = 0; m < materials.Length; m++) {
                    // Clamps the submesh index when a renderer lists more materials than the mesh
                    // has submeshes; with 3 materials and 2 submeshes, m=2 gives Min(2,1)=1, so
                    // the last submesh is reused.
                    instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);


                    // Keyed by the Material object itself, so renderers sharing the same material
                    // instance fall into one list.
                    ArrayList objects = (ArrayList)materialToMesh[materials[m]];
                    if (objects != null) {
                        objects.Add(instance);
                    }
                    else {
                        objects = new ArrayList ();
                        objects.Add(instance);
                        materialToMesh.Add(materials[m], objects);
                    }
                }

                // The source renderer is switched off so its geometry does not draw twice
                // alongside the combined mesh.
                curRenderer.enabled = false;
            }
        }

        foreach (DictionaryEntry de in materialToMesh) {
            ArrayList elements = (ArrayList)de.Value;
            MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

            // If flattened the renderer & meshfilter needs to be added
            if (materialToMesh.Count == 1) {
                if (GetComponent(typeof(MeshFilter)) == null) {
                    gameObject.AddComponent(typeof(MeshFilter)); 
                }
                if (!GetComponent ("MeshRenderer")) { 
                    gameObject.AddComponent("MeshRenderer"); 
                }
                MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));

                // The combined mesh replaces whatever mesh this object's own filter held.
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                renderer.material = (Material)de.Key;
                renderer.enabled = true;
            } else {
                GameObject go = new GameObject("Combined mesh");
                // Identity local position, rotation and scale make the child's space equal to this
                // object's, matching the matrix from worldToLocalMatrix.
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter)); 
                go.AddComponent("MeshRenderer");
                go.renderer.material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
