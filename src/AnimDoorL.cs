/*
 * Slides a door along its parent's backward axis when the kart found by
 * VehicleSelection.vehicle_number comes within 54 units, and back again otherwise, with a creak
 * when an opening stroke starts. A three-state machine moves it 0.18 per frame, not scaled by
 * frame time. State 0 picks the direction, and distance is checked only between strokes, so a
 * started stroke runs to its end.
 */
using UnityEngine;
using System.Collections;

public class AnimDoorL : MonoBehaviour
{


    public static GameObject chassis;
    int state;
    AudioSource a;
    public AudioClip creak;
    bool play = false;
    /// <summary>
    /// Travel left to open: 8.4 is closed and 0 is open, so each stroke takes about 47 steps of
    /// 0.18.
    /// </summary>
    float lim = 8.4f;
    // Use this for initialization
    void Start()
    {
        a = GetComponent<AudioSource>();
        creak = a.clip;
        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            if (Vector3.Distance(chassis.transform.position, transform.position) < 54f)
            {
                state = 1;
            }
            else
            {
                audio.Stop();
                state = 2;
            }
        }
        if (state == 1)
        {
            if (!play && lim > 0f)
            {
                // The creak plays only while the door moves; the play flag stops it from
                // restarting during its 3 second window.
                StartCoroutine(audioplay());
            }
            if (lim > 0f)
            {
                lim -= 0.18f;
                transform.Translate(-transform.parent.forward * 0.18f);

            }
            else
            {
                // While the kart stays near, states 0 and 1 alternate with no movement or sound,
                // since lim is already spent.
                state = 0;
            }

        }
        else if (state == 2)
        {
            if (lim < 8.4f)
            {

                lim += 0.18f;
                transform.Translate(transform.parent.forward * 0.18f);

            }
            else
            {
                state = 0;
            }

        }
    }

    IEnumerator audioplay()
    {
        play = true;
        audio.PlayOneShot(creak);
        yield return new WaitForSeconds(3f);
        play = false;
    }
}
