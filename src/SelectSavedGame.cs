/*
 * On click, passes its Session and transform to TikiLoadGameManager when Session is set.
 */
using UnityEngine;

public class SelectSavedGame : MonoBehaviour
{
	public GameSession Session;

	void OnMouseDown()
	{
		if (Session != null)
		{
			TikiLoadGameManager.SetSession(Session, transform);
		}
	}
}
