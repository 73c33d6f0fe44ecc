/*
 * Releasing the mouse hides the NewSaveGameDialog state without saving.
 */
using UnityEngine;

public class NewGameCancelButton : MonoBehaviour
{
	void OnMouseUp()
	{
		StateManager.DisableState("NewSaveGameDialog");
	}
}
