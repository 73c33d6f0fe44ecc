/*
 * Turns its object by AppliedRotation on each physics step through a coroutine started by name, so
 * StopRotation can halt it by that same name. VelocityX and VelocityY edit the x and y parts of
 * the rotation, and the running loop picks up the change on its next step.
 */
using UnityEngine;
using System.Collections;

public class Rotater : MonoBehaviour 
{
	public bool RotateOnStart = true;
	public Vector3 AppliedRotation;
	
	public float VelocityX
	{
		get { return AppliedRotation.x; }
		set { AppliedRotation.x = value; }
	}
	
	public float VelocityY
	{
		get { return AppliedRotation.y; }
		set { AppliedRotation.y = value; }
	}
	
	// Use this for initialization
	void Start() 
	{
		if (RotateOnStart)
		{
			StartRotation();
		}
	}

	public void StartRotation()
	{
		StartCoroutine("Rotate");
	}

	public void StopRotation()
	{
		StopCoroutine("Rotate");
	}
	
	IEnumerator Rotate()
	{
		while (true)
		{
			transform.Rotate(AppliedRotation);
			yield return new WaitForFixedUpdate();
		}
	}
}
