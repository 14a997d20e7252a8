// Stands in for MotionBlur, an image effect of the renderer: here a component that is only
// switched on and off.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
