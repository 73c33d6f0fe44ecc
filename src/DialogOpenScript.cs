/*
 * Hides the menu objects at startup and activates them on every frame the M key is held.
 * DialogCloseScript hides them again.
 */
using UnityEngine;

public class DialogOpenScript : MonoBehaviour {
	
	public GameObject DialogTexture;
	public GameObject Select;
	public GameObject Quit;
	public GameObject Resume;
	
	void Start()
	{
		DialogTexture.active = false;
		Select.active = false;
		Quit.active = false;
		Resume.active = false;
	}
	
	
	void Update()
	{
		if (Input.GetKey("m"))
		{
			DialogTexture.active = true;
			Select.active = true;
			Quit.active = true;
			Resume.active = true;
		}
	}
}
