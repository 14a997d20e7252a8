using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class SmoothFollow2cs : MonoBehaviour {

    /*Main Follow script attached on Camera
   * When the kart goes through tunnel the camera gets closer to the chassis and dont look at the chassis
   * at the tunnel ends it comes back to previous position and begins to look at chassis
   * camera follower look
   * Created own follow camera
   * Script attached on camera
   * */

    public Transform objectToFollow;
    bool collide;
    public float smooth = 10f;
    public float distance = 7f;
    public float distanceY = 3f;
    public float ht_dist_ratio = 1f;
    float lerpfloat;
    Camera cam;
    int constY = 3;
    Vector3 campos;

    Quaternion newRotation;
    Quaternion lastRotation=Quaternion.identity;
    // Use this for initialization
    void Start()
    {
        distanceY = 3f;
        objectToFollow= GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number).transform;
        lastRotation = transform.rotation;
        cam = gameObject.camera;
        ht_dist_ratio = distanceY/distance;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("" + Mathf.Abs(transform.eulerAngles.z - objectToFollow.eulerAngles.z));
        // A roll difference between 110 and 250 degrees means the kart is about upside down
        // relative to the camera, as in a loop. The camera then drops below it.
        if (Mathf.Abs(transform.eulerAngles.z-objectToFollow.eulerAngles.z)>=110f && Mathf.Abs(transform.eulerAngles.z - objectToFollow.eulerAngles.z) <= 250f)
        {
            Debug.Log("e1");
            if (distanceY>-3f)
            {
                // 0.2 per frame takes 30 frames to go from 3 to -3.
                distanceY -= 0.2f;
            }
        }
        else
        {
            if (distanceY < 3f)//back to normal after loopon good gameplay
            {
                distanceY += 0.2f;
            }
        }
        newRotation = Quaternion.LookRotation(objectToFollow.transform.forward);
        lastRotation = Quaternion.Slerp(lastRotation, newRotation, Time.deltaTime * smooth);
        // Puts the camera distance units behind the kart along the smoothed heading, then lifts it
        // by distanceY in world up.
        Vector3 targetPosition = lastRotation * (Vector3.back * distance) + objectToFollow.transform.position;
        transform.position = new Vector3(targetPosition.x, targetPosition.y + distanceY, targetPosition.z);
        transform.rotation = newRotation;
        transform.LookAt(objectToFollow);
    }
    void OnTriggerStay(Collider coll)
    {
        // OnTriggerStay fires on every physics step inside the tunnel, so the one pull-in is
        // restarted there each time, and the way back begins 1 s after the tunnel ends. Any name
        // containing "tunnel" matches, with case counting.
        if (Regex.IsMatch(coll.gameObject.name, "tunnel"))
        {
            StopCoroutine("Distincrease");
            StopCoroutine("DistReduce");
            StartCoroutine("DistReduce");
        }
    }

    IEnumerator DistReduce()
    {
        // From 7, steps of 0.015 get below 5 in about 134 frames. After a 1 second pause, steps of
        // 0.007 bring it back over about 290 frames.
        while (distance >= 5f)
        {
            distance -= 0.015f;
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine("Distincrease");
    }
    IEnumerator Distincrease()
    {
        while (distance <= 7f)
        {
            distance += 0.007f;
            yield return null;
        }
        // Snaps to exactly 7, because the last step overshoots.
        distance = 7f;
    }
    /// <summary>
    /// Maps value linearly from one range to another: Remap(5, 0, 10, 100, 200) is 150. Equal from1
    /// and to1 divide by zero.
    /// </summary>
    public static float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
