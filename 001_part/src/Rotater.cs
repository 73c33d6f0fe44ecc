using UnityEngine;
using System.Collections;

public class Rotater : MonoBehaviour 
{
	public bool RotateOnStart = true;
	public Vector3 AppliedRotation;
	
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
