/*
 * Each frame, rolls this object about the horizontal axis across its parent rigidbody's motion, by
 * an angle growing with that speed.
 */
using UnityEngine;

public class SpinBall : MonoBehaviour
{
	public float Factor = 2.0f;
	public bool Running = true;

	// Update is called once per frame
	void Update () {
		if (Running)
		{
			Vector3 velocity = new Vector3(0,0,0);
			if (transform.parent.rigidbody != null)
			{
				velocity = transform.parent.rigidbody.velocity;
			}

			// E.g. speed 3 with Factor 2 turns 6 degrees this frame.
			float speed = velocity.magnitude * Factor; 
	
			// Skips near-zero speeds, where the cross-product axis would be degenerate.
			if ( speed > 0.0001f )
			{
				Vector3 rotationAxis = Vector3.Cross(velocity, Vector3.up);
				transform.Rotate(rotationAxis, -speed, Space.World);
			}
		}
	}
}
