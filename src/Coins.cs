using UnityEngine;

public class Coins : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// One degree per frame about -Y; spin rate follows frame rate.
		transform.Rotate(-Vector3.up);
	}
}
