using UnityEngine;

public class NextCreatePlayers : MonoBehaviour {
	public string StateName;
	
	void OnMouseDown() {						
		GameManager gameManager = GameManager.Instance;	
		if (gameManager != null) {
			// Create the game session
			GameSession session = gameManager.CreateGameSession(NumberOfPlayersManager.NumberOfPlayers, "new");
			
			// Set the session as current
			gameManager.SetGameSession(session);

			
			// Change states
			if (StateName != null && StateName.Length > 0) {
				// Start configuration
				PlayerConfigManager.StartConfiguration();	
				
				// Change state
				StateManager.SetState(StateName);
			}
		}
	}
}
