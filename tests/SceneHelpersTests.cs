/*
 * The tests build parents with single-triangle mesh children, run CombineChildren and SoundScript
 * for one frame, and inspect the merged meshes, renderer flags, created children and static clip
 * fields.
 */
using UnityEngine;
using Xunit;

/// <summary>CombineChildren and SoundScript.</summary>
public class SceneHelpersTests : GameTest
{
	/// <summary>
	/// Each child gets a fresh one-triangle mesh at 0, right and up, plus a renderer using the
	/// given material.
	/// </summary>
	static GameObject Child(Transform parent, string name, Vector3 at, Material m)
	{
		GameObject c = Place(name, at);
		c.transform.parent = parent;
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
		mesh.triangles = new[] { 0, 1, 2 };
		c.AddComponent<MeshFilter>().sharedMesh = mesh;
		c.AddComponent<MeshRenderer>().material = m;
		return c;
	}

	[Fact]
	public void CombineChildrenMergesPerMaterialInTheParentsSpace()
	{
		Material stone = new Material(Shader.Find("Diffuse")), wood = new Material(Shader.Find("Diffuse"));
		GameObject one = Place("one", new Vector3(10, 0, 0));
		// Both children share stone, so they merge into one mesh on the parent rather than into
		// separate objects.
		GameObject a = Child(one.transform, "a", new Vector3(11, 0, 0), stone), b = Child(one.transform, "b", new Vector3(15, 0, 0), stone);
		one.AddComponent<CombineChildren>();
		GameObject two = Place("two", Vector3.zero);
		Child(two.transform, "c", Vector3.zero, stone);
		Child(two.transform, "d", Vector3.zero, wood);
		two.AddComponent<CombineChildren>();
		Frames(1);

		Mesh merged = one.GetComponent<MeshFilter>().mesh;
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, merged.triangles);
		// Vertices are moved into the parent's space: child a sits at 11 under a parent at 10, so
		// its first vertex lands at x 1.
		Assert.Equal(1f, merged.vertices[0].x);
		// Index 4 is b's second vertex, the right corner, which lands at 15 - 10 + 1 = 6.
		Assert.Equal(6f, merged.vertices[4].x);
		Assert.False(a.renderer.enabled || b.renderer.enabled);
		Assert.True(one.renderer.enabled);
		Assert.Same(stone, one.renderer.material);

		// Counting two, c and d leaves 2 new transforms, one named "Combined mesh", because the
		// two materials cannot share one mesh.
		Assert.Equal(2, two.GetComponentsInChildren<Transform>().Length - 3);
		Assert.NotNull(two.transform.FindChild("Combined mesh"));
	}

	[Fact]
	public void SoundScriptTakesItsClipsInSourceOrder()
	{
		GameObject sounds = Place("Sounds", Vector3.zero);
		// The twelve sources are added in this order, and the static fields are checked by
		// position: wood third, crunch eighth, rat_death last.
		string[] names = { "doorslam", "doorslam_low", "wood", "metal", "brick", "stair", "wall", "crunch", "main", "boost", "mine", "rat_death" };
		foreach (string n in names)
			sounds.AddComponent<AudioSource>().clip = new AudioClip(n);
		sounds.AddComponent<SoundScript>();
		Frames(1);
		Assert.Same(sounds, SoundScript.soundObject);
		Assert.Equal("wood", SoundScript.wood.name);
		Assert.Equal("crunch", SoundScript.crunch.name);
		Assert.Equal("rat_death", SoundScript.rat_death.name);
	}
}
