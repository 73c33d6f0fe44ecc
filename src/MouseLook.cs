/*
 * Turns the ball about the Y axis with the mouse while Running: Mouse X times Sensitivity, added
 * to the base rotation taken when running starts or when Reset is called, so a turn made with the
 * arrow keys stays.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	#region Fields
	
	public bool Running;
	public float Sensitivity = 15.0f;
	
	protected Quaternion baseRotation;
	protected float turn;
	protected bool wasRunning;
	
	#endregion
	
	#region Methods
	
	void Update()
	{
		if (!Running)
		{
			wasRunning = false;
			return;
		}
		
		if (!wasRunning)
		{
			Reset();
			wasRunning = true;
		}
		
		turn += Input.GetAxis("Mouse X") * Sensitivity;
		transform.localRotation = baseRotation * Quaternion.AngleAxis(turn, Vector3.up);
	}
	
	/// <summary>
	/// Takes the ball's present rotation as the new base.
	/// </summary>
	public void Reset()
	{
		baseRotation = transform.localRotation;
		turn = 0;
	}
	
	#endregion
}
