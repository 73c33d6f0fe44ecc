/*
 * On entering a trigger, zeroes the Target rigidbody's velocity, then sends MethodName by name to
 * TargetScript when both are set.
 */
using UnityEngine;

public class CollideLoadLevel : MonoBehaviour {
	
	public GameObject Target;
	public MonoBehaviour TargetScript;
	public string MethodName;
	
	void OnTriggerEnter()
	{
		
		if (Target != null)
		{
			Target.rigidbody.velocity = new Vector3(0, 0, 0);
			
		}

		
		if (TargetScript != null)
		{
			if (MethodName != null && MethodName.Length > 0)
			{
				TargetScript.SendMessage(MethodName);
			}
		}
	}
}
