/*
 * Keeps one static table of states keyed by Name and tracks which one is current. SetState hides
 * the current state and shows the named one, while EnableState and DisableState show or hide a
 * state beside it without changing which one is current. Unknown names are ignored by all three,
 * whereas bad registrations throw.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Use this class to manager all states within your application.
/// The state class can be extended to created different types
/// of states for your game. Each state correlates to a
/// UnityGameObject and its children in the hierarchy,
/// therefore they can be activated or hidden from view by
/// the state.
/// </summary>
public class StateManager : MonoBehaviour
{
	/// <summary>
	/// The currently active state.
	/// </summary>
	protected static State currentState;
	
	/// <summary>
	/// Keeps track of states for the game.
	/// </summary>
	protected static Hashtable stateList = new Hashtable();
	
	/// <summary>
	/// Empties the table but leaves currentState as it was; GameManager calls it in Awake so states
	/// in a newly loaded scene can register their names again without clashing with the old
	/// entries.
	/// </summary>
	public static void Clear()
	{
		stateList.Clear();
	}
	
	public static void RegisterState(State state)
	{
		//Make sure the state is valid
		if(state == null)
		{
			throw new System.ArgumentNullException("state",
			"Cannot be null");
		}
		
		//Make sure the name is valid
		if(state.Name == null || state.Name.Length == 0)
		{
			throw new System.InvalidOperationException(
			"State name cannot be null or empty");
		}
		
		//Make sure the state is not already in the list.
		if(stateList.ContainsValue(state)) {
			// The check compares instances, so a different state reusing a registered name passes
			// it and is then rejected by Hashtable.Add with its own ArgumentException.
			throw new System.ArgumentException(
			string.Format(
			"A state with the name '{0}' has already been registered.",
			state.Name));
		}
		
		//Register the state.
		stateList.Add(state.Name, state);
		// Every registered state starts hidden, so only states later chosen through SetState or
		// EnableState are visible.
		state.Deactivate();
	}
	
	/// <summary>
	/// Unregisters (and removes) the state from the stateList
	/// </summary>
	/// <param name="state"></param>
	public static void UnregisterState(State state)
	{
		//Make sure the state is valid
		if(state == null)
		{
			throw new System.ArgumentNullException("state",
			"Cannot be null");
		}
		
		//Make sure the name is valid
		if(state.Name == null || state.Name.Length == 0)
		{
			throw new System.InvalidOperationException(
			"State name cannot be null or empty");
		}
		
		//Make sure the state is in the list.
		if(!stateList.ContainsValue(state)) {
			throw new System.ArgumentException(
			string.Format(
			"A state with the name '{0}' has not been registered.",
			state.Name));
		}
		
		//Unregister the state.
		stateList.Remove(state.Name);
	}
	
	/// <summary>
	/// Sets the state based on the state name.
	/// The state name can be accessed from the State
	/// class' Name propert. Setting a state will
	/// deactivate (and disable, if it doesn't persist
	/// the level) all other states and activate the
	/// targeted state.
	/// </summary>
	/// <param name="name">Name of the state to activate.</param>
	public static void SetState( string name )
	{
		// A name that is not in the table changes nothing, not even the current state.
		if(stateList.ContainsKey(name))
		{
			//Remove the current state information
			if(currentState != null)
			{
				// Only the current state is hidden here; states shown through EnableState stay
				// visible. Calling SetState with the current name hides and then shows the same
				// state again.
				if(currentState.StateEnabled)
				{
					currentState.Deactivate();
					currentState.StateEnabled = false;
				}
			}
			
			//Setup the new state
			State newState = (State) stateList[name];
			
			currentState = newState;
			
			newState.Activate();
			newState.StateEnabled = true;
		}
	}
	
	/// <summary>
	/// Activates the state.  This state will be activated
	/// along side the current state until it is deactivated
	/// by another state or through DisableState().
	/// </summary>
	/// <param name="name">Name.</param>
	public static void EnableState( string name )
	{
		if(stateList.ContainsKey(name))
		{
			State state = (State) stateList[name];
			
			// The flag check means repeated calls run Activate only the first time.
			if(!state.StateEnabled)
			{
				state.Activate();
				state.StateEnabled = true;
			}
		}
	}
	
	/// <summary>
	/// Deactivates the passed state.
	/// </summary>
	/// <param name="name">Name.</param>
	public static void DisableState( string name )
	{
		if(stateList.ContainsKey(name))
		{
			State state = (State) stateList[name];
			
			if(state.StateEnabled)
			{
				state.Deactivate();
				state.StateEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// Gets the current state.
	/// </summary>
	/// <returns></returns>
	public static State GetCurrentState()
	{
		return currentState;
	}
	
	/// <summary>
	/// Gets the state by name.
	/// </summary>
	/// <returns>The state by name.</returns>
	/// <param name="name">Name.</param>
	public static State GetStateByName( string name )
	{
		if(stateList.ContainsKey(name))
		{
			return (State) stateList[name];
		}
		
		return null;
	}
}
