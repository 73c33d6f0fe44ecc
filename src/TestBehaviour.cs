/*
 * At startup, spawns a copy of Target at its position and rotation and points the camera's
 * SmoothFollow at the copy. It then launches the copy at 20 units per second along its own forward
 * axis.
 */
using UnityEngine;

public class TestBehaviour : MonoBehaviour {

	public Camera MainCamera;

	public GameObject Target;

	private GameObject clone;
	
	// Use this for initialization
	void Start () {
		clone = (GameObject)Instantiate(Target, Target.transform.position, Target.transform.rotation);

		SmoothFollow script = (SmoothFollow)MainCamera.GetComponent(typeof(SmoothFollow));
		script.target = clone.transform;

		clone.rigidbody.velocity = clone.transform.TransformDirection(new Vector3(0, 0, 20));
	}
}
