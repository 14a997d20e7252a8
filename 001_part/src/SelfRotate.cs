using UnityEngine;

public class SelfRotate : MonoBehaviour {


    /*
     *Attached to the 3d coin model in the game,to rotate it as a self rotation.
     * */

    Ray r;
    RaycastHit hitinfo;

    // Use this for initialization
    void Start () {
	  
	}
	
	// Update is called once per frame
	void Update ()
    {
        // 2 × 90 gives 180 degrees per second about the negative up axis, at any frame rate.
        transform.Rotate(-transform.up * 2f*Time.deltaTime*90f);
    }
}
