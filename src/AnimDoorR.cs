/*
 * Slides a door toward its parent's forward by 0.18 per frame while the kart is within 54 units,
 * and back otherwise, over at most 8.4 units.
 */
using UnityEngine;

public class AnimDoorR : MonoBehaviour
{


    public static GameObject chassis;
    int state;
    float lim = 8.4f;
    // Use this for initialization
    void Start()
    {


        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
    }

    // Update is called once per frame
    void Update()
    {
        // Distance is rechecked every frame, so this door can reverse mid-stroke, and the state 0
        // set below is always overwritten here.
        if (Vector3.Distance(chassis.transform.position, transform.position) < 54f)
        {
            state = 1;
        }
        else
        {
            state = 2;
        }
        if (state == 1)
        {
            if (lim > 0f)
            {
              
                lim -= 0.18f;
                transform.Translate(transform.parent.forward*0.18f);

            }
            else
            {
                state = 0;
            }

        }
        else if (state == 2)
        {
            if (lim < 8.4f)
            {
               
                lim += 0.18f;
                transform.Translate(-transform.parent.forward *0.18f);

            }
            else
            {
                state = 0;
            }

        }
    }
}
