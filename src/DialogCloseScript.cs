/*
 * On click, deactivates the dialog texture and its Select, Quit and Resume objects, closing the
 * in-game menu.
 */
using UnityEngine;

public class DialogCloseScript : MonoBehaviour {

	public GameObject DialogTexture;
	public GameObject Select;
	public GameObject Quit;
	public GameObject Resume;
	
	void OnMouseDown() {
		DialogTexture.active = false;
		Select.active = false;
		Quit.active = false;
		Resume.active = false;
	}
}
