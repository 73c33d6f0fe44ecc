/*
 * Loads the level named LevelName when this object's collider is clicked; a null or empty name
 * does nothing.
 */
using UnityEngine;

public class CSLoadLevel : MonoBehaviour {

	public string LevelName; /*!< Name of the level which is loaded.								*/
	
	/*! Loads level on mouse click. */
	private void OnMouseDown() 
	{
		if(LevelName != null && LevelName.Length > 0){

			Application.LoadLevel(LevelName);

		}
	}
	
}
