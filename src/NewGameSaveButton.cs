/*
 * Names the current session from the dialog text with underscores removed, so "My_Game" becomes
 * "MyGame", marks it not new, saves, then hides the dialog.
 */
using UnityEngine;

public class NewGameSaveButton : MonoBehaviour
{
	void OnMouseUp()
	{
		if (GameManager.Instance != null && GameManager.Instance.CurrentSession != null)
		{
			GameManager.Instance.CurrentSession.IsNew = false;
			GameManager.Instance.CurrentSession.Name = SaveGameDialog.SaveGameName.Replace("_", "");
			GameManager.Instance.SaveGameData();
				
			StateManager.DisableState("NewSaveGameDialog");
		}
	}
}
