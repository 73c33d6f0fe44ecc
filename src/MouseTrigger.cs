/*
 * On click, sends MethodName by name to TargetScript, doing nothing if either is unset or the name
 * is empty.
 */
using UnityEngine;

public class MouseTrigger : MonoBehaviour {
	
	public MonoBehaviour  TargetScript;
	public string MethodName;
	
	void OnMouseDown()
	{		
		if (TargetScript != null)
		{
			if (MethodName != null && MethodName.Length > 0)
			{
				TargetScript.SendMessage(MethodName);
			}
		}
	}
}
