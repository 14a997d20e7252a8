/*
 * Spins an object about its local x axis at 5, 4, 3, 2 or 1 degrees per frame as the kart comes
 * nearer, in bands ending at 100, 150, 250, 300 and 500 units. Beyond 500 units it stays still.
 */
using UnityEngine;

public class SpiraxRotate : MonoBehaviour {


    public static GameObject chassis;
    /// <summary>
    /// Sets the sign of the spin: -1 reverses it and 0 stops it.
    /// </summary>
    public int direction = 1;

    // Use this for initialization
    void Start ()
    {
        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
    }

    // Update is called once per frame
    void Update ()
    {
        float dist = Vector3.Distance(chassis.transform.position, transform.position);
        if (dist < 100f)
        {
            transform.Rotate(Vector3.right * direction * 5f);
        }
        else if (dist < 150f)
        {
            transform.Rotate(Vector3.right * direction * 4f);
        }
        else if (dist < 250f)
        {
            transform.Rotate(Vector3.right * direction * 3f);
        }
        else if (dist < 300f)
        {
            transform.Rotate(Vector3.right * direction * 2f);
        }
        else if (dist < 500f)
        {
            transform.Rotate(Vector3.right * direction);
        }
    }
}
