/*
 * Counts frame time in a coroutine and switches to the named state once TriggerTime seconds have
 * passed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This class triggers a timed state change.
/// It may be used in the splash screen to
/// automatically transit to the main menu.
/// </summary>
public class StateTimer : MonoBehaviour
{
	/// <summary>
	/// The name of the state to trigger.  The name
	/// should correlate to the targeted state's
	/// Name attribute.
	/// </summary>
	public string StateName;
	public float TriggerTime = 1f;
	
	/// <summary>
	/// Keeps track of time until it reaches
	/// the TriggerTime value.
	/// </summary>
	protected float time = 0f;
		
	// Use this for initialization
	void Start ()
	{
		// Started by name, so StopCoroutine("StartTimer") can cancel the switch.
		StartCoroutine("StartTimer");
	}
	
	//Start the timer
	protected IEnumerator StartTimer()
	{
		while(time < TriggerTime)
		{
			time += Time.deltaTime;
			// Waits one frame; with TriggerTime 1 at 60 frames per second the loop runs about 60
			// times.
			yield return 0;
		}
		
		//Transition to next state.
		StateManager.SetState(StateName);
	}
}
