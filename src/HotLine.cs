using UnityEngine;

/// <summary>
/// Marks an animated obstacle; CarMoveS picks its crash sound by this type.
/// </summary>
public class HotLine : MonoBehaviour
{
}
