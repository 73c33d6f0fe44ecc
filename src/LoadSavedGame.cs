/*
 * Starts play from the session chosen on the load screen, marking it as loaded, then clears the
 * load screen state.
 */
using UnityEngine;

public class LoadSavedGame : MonoBehaviour
{
	void OnMouseDown()
	{
		if (TikiLoadGameManager.CurrentSession != null && GameManager.Instance != null)
		{
			GameManager.Instance.IsLoadedGame = true;
			
			GameManager.Instance.SetGameSession(TikiLoadGameManager.CurrentSession);
			GameManager.Instance.StartGameSession();
			
			TikiLoadGameManager.Clear();
		}
	}
}
