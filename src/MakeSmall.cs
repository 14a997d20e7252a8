/*
 * Plays the pickup effect on a cheese model: each frame it shrinks the model, glides it toward the
 * HUD plane's screen spot, and pulses that plane up and then down. Whichever ends first, the
 * shrink, the glide or the pulse, triggers the cleanup. Cleanup restores plane and cheese to their
 * starting scale and position, hides every child mesh, re-enables the collider and removes this
 * component, so the object can be used again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MakeSmall : MonoBehaviour
{


    /*
     *In the game when ever we have to show the cheesecores we use this
     *to reduce the 3dmodel to nothing and increasing the cheesecores
     *in the game
     * */


    bool destroycheese; Vector3 pos1;
    Vector3 pos2, pos3;
    public Transform coinpos;
    float lerpfloat;
    /// <summary>
    /// Per-frame steps, set from each frame's time. The factor 30 makes them 0.12 and 0.1 when a
    /// frame takes 1/30 s.
    /// </summary>
    float scalefactor_plane;
    float scalefactor_cheese;
    int coinpos_state = 1;
    Vector3 coinpos_scale, cheese_original_scale, cheese_original_pos;
    int coinpos_int;
    void Start()
    {
        coinpos = GameObject.Find("HudCam").transform.FindChild("Plane");
        cheese_original_scale = transform.localScale;
        cheese_original_pos = transform.position;
        pos1 = transform.position;
        pos2 = GameObject.Find("HudCam").camera.WorldToScreenPoint(coinpos.position);
        pos3 = Camera.main.ScreenToWorldPoint(pos2);
        // The target is where the main camera maps the plane's screen position, moved 18 up and
        // 606 along negative z.
        pos3 = new Vector3(pos3.x, pos3.y+18f, pos3.z - 606f);
        coinpos_scale = coinpos.transform.localScale;
        collider.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        scalefactor_plane = 0.12f * Time.deltaTime * 30f;
        scalefactor_cheese = 0.1f * Time.deltaTime * 30f;
        transform.localScale = new Vector3(transform.localScale.x - scalefactor_cheese, transform.localScale.y - scalefactor_cheese, transform.localScale.z - scalefactor_cheese);
        if (transform.localScale.x <= 0f)
        {
            destroycheese = true;
        }

        if (lerpfloat < 1f)
        {
            transform.position = Vector3.Lerp(pos1, pos3, lerpfloat);
            lerpfloat += 0.01f;
        }
        else
        {
            destroycheese = true;
        }

        // The pulse sets the timing: 16 frames of growth, one frame switching state, 17 frames
        // shrinking the counter to -1 and one frame raising the flag. Cleanup therefore runs on
        // frame 36 unless the cheese reaches zero scale first, and the glide's 100 steps never
        // complete.
        if (destroycheese)
        {
            coinpos.transform.localScale = coinpos_scale;
            transform.localScale = cheese_original_scale;
            transform.position = cheese_original_pos;
            MeshRenderer[] temp = GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i].enabled = false;
            }
            collider.enabled = true;
            // Destroy takes effect only at the end of the frame, so the return keeps the pulse
            // code below from changing the restored plane.
            Destroy(GetComponent<MakeSmall>());
            return;
        }
        if (coinpos_state == 1)
        {
            if (coinpos_int <= 15)
            {
                coinpos_int++;
                coinpos.transform.localScale = new Vector3(coinpos.transform.localScale.x + scalefactor_plane, coinpos.transform.localScale.y + scalefactor_plane, coinpos.transform.localScale.z + scalefactor_plane);
            }
            else
            {
                coinpos_state = 2;
            }
        }
        else if (coinpos_state == 2)
        {
            if (coinpos_int >= 0)
            {
                coinpos_int--;
                coinpos.transform.localScale = new Vector3(coinpos.transform.localScale.x - scalefactor_plane, coinpos.transform.localScale.y - scalefactor_plane, coinpos.transform.localScale.z - scalefactor_plane);
            }
            else
            {
                destroycheese = true;
            }
        }
    }
}
