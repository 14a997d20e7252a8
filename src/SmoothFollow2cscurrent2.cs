using UnityEngine;

public class SmoothFollow2cscurrent2 : MonoBehaviour {
    // A simple follow camera script that locks on to a target but makes no attempt
    // to avoid obstacles.
    //
    // Locates the target object then positions the camera a certain distance away.
    // If smoothRotation is checked it will interpolate over time between the camera's
    // current rotation and the desired rotation. This avoids jerky rotational changes.
    // Otherwise, if smoothRotation is unchecked the camera will be rigidly locked into place.

    // The target we are following
    public Transform objectToFollow;
    // The distance in the x-z plane to the target
    public float distance = 7.0f;
    // the height we want the camera to be above the target
    public float height = 2.0f;
    public float damping = 15.0f;
    // Place the script on the camera
    public bool smoothRotation = true;
    /// <summary>
    /// When false, the camera sits in front of the kart instead of behind it.
    /// </summary>
    public bool followBehind = true;
    public float rotationDamping = 30.0f;



    // Use this for initialization
    void Start()
    {
        objectToFollow = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number).transform;


    }

    // Update is called once per frame
    void Update()
    {
        Vector3 wantedPosition = Vector3.zero;
        if (followBehind == true)
        {
            wantedPosition = objectToFollow.TransformPoint(0, height, -distance);
        }
        else wantedPosition = objectToFollow.TransformPoint(0, height, distance);

        // Lerp clamps its factor. At 60 fps, damping 15 closes a quarter of the gap per frame; at
        // 1/15 s per frame or slower it snaps.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(objectToFollow.position - transform.position, objectToFollow.up);
            // Rolls with the kart because the kart's up is used. At 60 fps, rotationDamping 30
            // covers half the remaining turn per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(objectToFollow, objectToFollow.up);
    }
}
