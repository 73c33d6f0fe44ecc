/*
 * Replaces the velocity of anything entering this trigger with ForceDirection times
 * ForceMagnitude, turned from this object's local axes to world axes.
 */
using UnityEngine;

public class PushBall : MonoBehaviour
{
    public Vector3 ForceDirection;
    public float ForceMagnitude;

    void OnTriggerEnter(Collider collider)
    {
        collider.gameObject.rigidbody.velocity = this.transform.TransformDirection(ForceDirection * ForceMagnitude);
    }
}
