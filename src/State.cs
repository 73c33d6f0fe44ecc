/*
 * Base component for a screen or mode: on Start it registers itself by Name with StateManager,
 * which hides it at once, and StateManager later shows or hides it through Activate and
 * Deactivate. StateManager sets the stateEnabled flag itself, separately from these methods, so a
 * subclass overriding Activate or Deactivate need not touch it.
 */
using UnityEngine;

/// <summary>
/// This is used as the base class for all states.
/// This should be extended to create custom states.
/// </summary>
public class State : MonoBehaviour
{
	/// <summary>
	/// The name of the state so it can be found in the
	/// state manager.
	/// </summary>
	public string Name;

	public bool StateEnabled
	{
		get { return stateEnabled; }
		set { stateEnabled = value; }
	}
	
	/// <summary>
	/// Specifies whether or not this state is
	/// currently enabled.
	/// </summary>
	protected bool stateEnabled = false;
	
	// Use this for initialization
	void Start ()
	{
		StateManager.RegisterState(this);
	}

	/// <summary>
	/// Called to activate the state
	/// and its children
	/// </summary>
	public virtual void Activate()
	{
		if(transform != null)
		{
			transform.gameObject.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Called to disable the state
	/// and its children
	/// </summary>
	public virtual void Deactivate()
	{
		if(transform != null)
		{
			transform.gameObject.SetActiveRecursively(false);
		}
	}
}
