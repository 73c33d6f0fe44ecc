/*
 * Clicking this object's collider quits the application.
 */
using UnityEngine;

public class QuitScript : MonoBehaviour {

	void OnMouseDown() 
	{
		Application.Quit();
	}
}
