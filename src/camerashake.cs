using UnityEngine;

public class camerashake : MonoBehaviour {
    public static Transform cam = null;
    public static Transform cam2;
    public static float shake;
    // Use this for initialization
    void Start () {
        cam = Camera.mainCamera.transform;
        cam2 = Camera.mainCamera.transform;
    }
	
	// Update is called once per frame
	void Update () {
        // The check is != 0, not > 0, so a negative or fractional shake never reaches zero and
        // keeps decrementing.
        if (shake != 0)
        {
            shake--;
            // Random.Range with ints excludes the max, giving tilts of -5 to 4.
            Camera.mainCamera.transform.eulerAngles = new Vector3(cam.localEulerAngles.x + Random.Range(-5, 5), cam.localEulerAngles.y, cam.localEulerAngles.z + Random.Range(0, 0));
        }
        else
        {
            Camera.mainCamera.transform.eulerAngles = new Vector3(4.895f, 0, 0);
        }
    }
}
