using UnityEngine;
using System.Collections;

public class SmoothFollow2cscurrent : MonoBehaviour {


    /*
   * Original Follow script attached on Camera 
   * When the kart goes through tunnel the camera gets closer to the chassis and dont look at the chassis
   * at the tunnel ends it comes back to previous position and begins to look at chassis
   * camera follower look
   * Created own follow camera
   * Script attached on camera
   * */


    public Transform objectToFollow;
    float distance = 7.0f;
    float height = 2f;
    float heightDamping = 200f;
    float rotationDamping = 300f;

	void Start () {
        objectToFollow = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number).transform;

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // LateUpdate runs after the kart has moved this frame. Nothing happens without a target.
        if (!objectToFollow)
            return;

        // Calculate the current rotation angles
        var wantedRotationAngle = objectToFollow.eulerAngles.y;
        // Only yaw and height are followed; the kart's pitch and roll are ignored.
        var wantedHeight = objectToFollow.position.y + height;

        var currentRotationAngle = transform.eulerAngles.y;
        // Both lerps clamp t to 1. With dampings of 300 and 200, the camera snaps whenever a frame
        // takes 1/200 s or longer.
        var currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime); 

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the objectToFollow
        transform.position = objectToFollow.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        // Always look at the objectToFollow
       transform.LookAt(objectToFollow); 
    }

    void OnTriggerEnter(Collider coll)
    {
        // Any name containing "tunnel" matches, with case counting. Each entry starts the pull-in
        // again.
        if (coll.gameObject.name.Contains("tunnel"))
        {
            StopCoroutine("Distincrease");
            StartCoroutine(DistReduce());
        }
    }
    IEnumerator DistReduce()
    {
        // From 7, steps of 0.42 stop at 3.64 after 8 frames. Steps of 0.3 then climb to 7.24 in 12
        // frames, and it stays there.
        while (distance >= 4f)
        {
            distance -= 0.42f;
            yield return null;
        }
        StartCoroutine("Distincrease");
    }
    IEnumerator Distincrease()
    {
        while (distance <= 7f)
        {
            distance += 0.3f;
            yield return null;
        }
    }
}
