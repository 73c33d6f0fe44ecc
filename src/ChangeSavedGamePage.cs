/*
 * A click pages the saved-game list forward for Increment, back for Decrement; any other value
 * does nothing.
 */
using UnityEngine;

public class ChangeSavedGamePage : MonoBehaviour
{
	public IncrementTypes PageDirection;

	void OnMouseDown()
	{
		if (PageDirection == IncrementTypes.Increment)
		{
			TikiLoadGameManager.NextPage();
		}
		else if (PageDirection == IncrementTypes.Decrement)
		{
			TikiLoadGameManager.PreviousPage();
		}
	}
}
