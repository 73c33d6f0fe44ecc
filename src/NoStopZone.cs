/*
 * Declares a component with no members, so adding it contributes only its type.
 */
using UnityEngine;

public class NoStopZone : MonoBehaviour {
}
