/*
 * Releasing the mouse over this object quits the application.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
	void OnMouseUp()
	{
		Application.Quit();
	}
}
