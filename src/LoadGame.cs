using UnityEngine;

/// <summary>
/// Simple mouse trigger listener that starts the game session once clicked from the title screen.
/// </summary>
public class LoadGame : MonoBehaviour
{
	/// <summary>
	/// Called when the game object is clicked.  Confirms a game is in memory before it fires up the game session
	/// </summary>
	void OnMouseDown()
	{
		if (GameManager.Instance != null)
		{
			GameSessionCollection sessions = (GameSessionCollection) DocumentManager.CurrentDocument.Data;
			GameSession session = (GameSession) sessions.Sessions[sessions.Sessions.Count-1];
			
			GameManager.Instance.IsLoadedGame = true;
			
			GameManager.Instance.SetGameSession(session);
			GameManager.Instance.StartGameSession();
		}
	}
}
