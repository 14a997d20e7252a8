/*
 * Keeps the camera behind and above the kart in kart space, pulls it in when a backward ray hits
 * an obstacle, and eases position and rotation toward their targets on each physics step. Awake
 * finds the kart and makes the camera its child before the first FixedUpdate runs.
 */
using UnityEngine;

public class SmoothFollow2cscurrent3 : MonoBehaviour
{

    [SerializeField]
    public Transform objectToFollow;

    [SerializeField]
    private Vector3 targetLookAtOffset;

    [SerializeField]
    private Vector3 bumperRayOffset;

    [SerializeField]
    private float distance = 6.0f;
    [SerializeField]
    private float height = 2.0f;
    [SerializeField]
    private float damping = 5.0f;
    [SerializeField]
    private bool smoothRotation = true;
    [SerializeField]
    private float rotationDamping = 10.0f;
    [SerializeField]
    private float bumperDistanceCheck = 2.5f;
    [SerializeField]
    private float bumperCameraHeight = 1.0f;

    void Awake()
    {
        objectToFollow = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number).transform;
        camera.transform.parent = objectToFollow;
    }

    void FixedUpdate()
    {

        Vector3 wantedPosition = objectToFollow.TransformPoint(0, height, -distance);

        //handle bumpers
        {

            RaycastHit hit;
            Vector3 back = objectToFollow.transform.TransformDirection(-1 * Vector3.forward);

            // The ray starts at bumperRayOffset in kart space and reaches bumperDistanceCheck
            // units backward. Only a hit on the kart's own transform is ignored, so a collider on
            // one of its children counts as an obstacle.
            if (Physics.Raycast(objectToFollow.TransformPoint(bumperRayOffset), back, out hit, bumperDistanceCheck))
                if (hit.transform != objectToFollow) // Don't want to consider target as obstacle
                {

                    // There's an obstacle ; bring the camera forward so there's a clear view
                    wantedPosition.x = hit.point.x;
                    wantedPosition.z = hit.point.z;
                    // With a 0.02 s fixed step and damping 5, t is 0.1, so the height lands a
                    // tenth of the way from bumperCameraHeight above the hit toward the normal
                    // height.
                    wantedPosition.y = Mathf.Lerp(hit.point.y + bumperCameraHeight, wantedPosition.y, Time.deltaTime * damping);
                }
        }

        // Damp the position
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        // Set look at point
        Vector3 wantedLookAtPosition = objectToFollow.TransformPoint(targetLookAtOffset);

        // Set the rotation to look at
        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(wantedLookAtPosition - transform.position, objectToFollow.up);
            // With a 0.02 s step, t is 0.2, so each physics step closes a fifth of the remaining
            // angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.rotation = Quaternion.LookRotation(wantedLookAtPosition - transform.position, objectToFollow.up);
    }
}
