/*
 * A click on the object's collider changes the player count by the numeric value of the chosen
 * IncrementTypes.
 */
using UnityEngine;

public class SetNumberOfPlayers : MonoBehaviour
{
	public IncrementTypes IncrementType;
	
	void OnMouseDown()
	{
		NumberOfPlayersManager.IncrementPlayers((int)IncrementType);
	}
}
