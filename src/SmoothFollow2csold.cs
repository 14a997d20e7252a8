/*
 * Follows the kart with a camera set distance units behind it along a slerped copy of the kart's
 * heading, distanceY above it in world up, and always looking at it. Touching a trigger whose name
 * contains "tunnel" (case-sensitive) shortens distance and then lengthens it again, with one
 * coroutine chaining into the other.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class SmoothFollow2csold : MonoBehaviour {
    /*
* follow the player's car with some delay
* camera follower look
* Created own follow camera
* 
* */


    // The target we are following
    public Transform objectToFollow;
    bool collide;
    public float smooth = 24;
    public float distance = 6;
    public float distanceY = 1.2f;
    float lerpfloat;
    Camera cam;
    Vector3 campos;
    Quaternion lastRotation = Quaternion.identity;


    // Use this for initialization
    void Start()
    {
        objectToFollow = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number).transform;
        lastRotation = transform.rotation;
        cam = gameObject.camera;

    }

    // Update is called once per frame
    void Update()
    {
        Quaternion newRotation = Quaternion.LookRotation(objectToFollow.transform.forward);
        // With smooth 24 the factor is 0.4 at 60 fps and passes 1 below 24 fps, where Slerp clamps
        // and the heading snaps into place.
        lastRotation = Quaternion.Slerp(lastRotation, newRotation, Time.deltaTime * smooth);
        Vector3 targetPosition = lastRotation * (Vector3.back * distance) + objectToFollow.transform.position;
        transform.position=new Vector3(targetPosition.x, targetPosition.y + distanceY, targetPosition.z);
        transform.rotation = newRotation;
        transform.LookAt(objectToFollow);       
    }
    void OnTriggerEnter(Collider coll)
    {
        if (Regex.IsMatch(coll.gameObject.name, "tunnel"))
        {
            StopCoroutine("Distincrease");
            StartCoroutine(DistReduce());
        }
    }
    IEnumerator DistReduce()
    {
        // Starting from 6, eight steps of 0.42 end at 2.64, and Distincrease then takes twelve
        // steps of 0.3 to about 6.24.
        while (distance >= 3f)
        {
            distance -= 0.42f;
            yield return null;
        }
        StartCoroutine("Distincrease");
    }
    IEnumerator Distincrease()
    {
        while (distance <= 6f)
        {
            distance += 0.3f;
            yield return null;
        }
    }
}
