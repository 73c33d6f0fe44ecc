using UnityEngine;

public class SpinBall : MonoBehaviour
{
	public float Factor = 2.0f;
	public bool Running = true;

	// Update is called once per frame
	void Update () {
		if (Running)
		{
			Vector3 oldPos = new Vector3(0,0,0);
			if (transform.parent.rigidbody != null)
			{
				oldPos = transform.parent.rigidbody.velocity;
			}

			float speed = oldPos.magnitude * Factor; 
	
			if ( speed > 0.0001f )
			{
				Vector3 rotationAxis = Vector3.Cross(oldPos, Vector3.up);
				transform.Rotate(rotationAxis, -speed, Space.World);
			}
		}
	}
}
