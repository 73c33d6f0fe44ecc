/*
 * When this object is clicked, asks GameManager.Instance, if one exists, to load the next level.
 */
using UnityEngine;

public class SkipLevel : MonoBehaviour {
	
	void OnMouseDown()
	{
		//passa de fase devido ao bug de nova fase
		if(GameManager.Instance != null){
			GameManager.Instance.LoadNextLevel();
		}
	}
	
}
