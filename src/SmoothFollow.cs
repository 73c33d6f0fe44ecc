/*
 * The camera behaviour that trails the active ball: each LateUpdate it turns its own bearing about
 * the Y axis smoothly toward the target's facing, moves smoothly towards a point distance behind
 * its target on that bearing and height above it, and looks at the target. Whatever else turns the
 * camera (a Rotater on the same object) turns that bearing too. With no target it stays where it is.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	#region Fields
	
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	
	/// <summary>
	/// The largest distance and height, the overview SetMax uses behind the score sheet.
	/// </summary>
	public float maxDistance = 20.0f;
	public float maxHeight = 15.0f;
	
	public float damping = 3.0f;
	public float rotationDamping = 3.0f;
	
	#endregion
	
	#region Methods
	
	void LateUpdate()
	{
		if (target != null)
		{
			float bearing = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position, WantedPosition(bearing), damping * Time.deltaTime);
			transform.LookAt(target);
		}
	}
	
	/// <summary>
	/// Puts the camera at once where it follows its target from.
	/// </summary>
	public void ResetShot()
	{
		if (target != null)
		{
			transform.position = WantedPosition(target.eulerAngles.y);
			transform.LookAt(target);
		}
	}
	
	public void SetMax()
	{
		distance = maxDistance;
		height = maxHeight;
	}
	
	protected Vector3 WantedPosition(float bearing)
	{
		Quaternion facing = Quaternion.Euler(0, bearing, 0);
		return target.position - facing * Vector3.forward * distance + Vector3.up * height;
	}
	
	#endregion
}
