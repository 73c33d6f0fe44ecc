/*
 * Releasing the mouse hides the in-game menu, if a gameplay manager exists.
 */
using UnityEngine;

public class ReturnToGame : MonoBehaviour {

	void OnMouseUp()
	{
		if (TikiGamePlayManager.Instance != null)
		{
			TikiGamePlayManager.Instance.HideGameMenu();
		}
	}
}
