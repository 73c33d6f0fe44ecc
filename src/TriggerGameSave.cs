using UnityEngine;

public class TriggerGameSave : MonoBehaviour
{
	/// <summary>
	/// Triggered when a mouse up event is sent out (when the user lets go of the mouse)
	/// </summary>
	void OnMouseUp()
	{
		SaveGameManager.SaveGame();
	}
	
	void Update()
	{
		if (TikiGamePlayManager.Instance != null)
		{
			// Only the texture hides, so Update goes on and shows it again at the next aim.
			guiTexture.enabled = TikiGamePlayManager.Instance.ShotState == ShotStates.Aiming;
		}
	}
}
