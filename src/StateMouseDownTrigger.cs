/*
 * A click on the object's collider switches to the state named in StateName; an empty or null name
 * does nothing, and an unregistered name is ignored by StateManager.
 */
using UnityEngine;

/// <summary>
/// This class is used to trigger a state change
/// when a OnMouseDown event occurs on a collider.
/// Using this component with your state buttons, for
/// example, can simply navigation between levels
/// without the need of writing additional code.
/// </summary>
public class StateMouseDownTrigger : MonoBehaviour
{
	/// <summary>
	/// The name of the state to trigger.  The name
	/// should correlate to the targeted state's
	/// Name attribute.
	/// </summary>
	public string StateName;
	
	void OnMouseDown()
	{
		if(StateName != null && StateName.Length > 0)
		{
			StateManager.SetState(StateName);
		}
	}
}
