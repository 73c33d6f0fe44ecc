/*
 * Turns its object by AppliedRotation on each physics step while a single flag is on. Running,
 * StartRotation and StopRotation all set that flag, and Start switches it on when RotateOnStart is
 * set.
 */
using UnityEngine;

public class PhysicsRotater : MonoBehaviour
{
    public bool RotateOnStart = true;
    public Vector3 AppliedRotation;

    private bool isRotating;

    public bool Running
    {
        get
        {
            return isRotating;
        }

        set
        {
            isRotating = value;
        }
    }

    public void StartRotation()
    {
        isRotating = true;
    }

    public void StopRotation()
    {
        isRotating = false;
    }

    void Start()
    {
        if (RotateOnStart)
        {
            StartRotation();
        }
    }

    void FixedUpdate()
    {
        if (isRotating)
        {
            transform.Rotate(AppliedRotation);
        }
    }
}
