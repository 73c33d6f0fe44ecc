using UnityEngine;

public class PlayerConfigManager : MonoBehaviour {
	
	public GUIText NextText;
	
	protected static PlayerConfigManager instance;
	
	protected void Awake() {
		instance = this;	
	}
		
	public static void StartConfiguration() {
		GameManager mgr = GameManager.Instance;
		if (mgr != null && mgr.CurrentSession != null && mgr.CurrentSession.Players.Count > 0) {
			// Reset masks
			foreach (TikiPlayer player in mgr.CurrentSession.Players) {
				// Assign -1 to indicate player has not had a mask yet
				player.MaskId = -1;
			}
			
			// Reset player index
			mgr.CurrentSession.CurrentPlayerIndex = 0;
			InitPlayer();	
		}
	}
	
	public static Player GetCurrentPlayer() {
		return GameManager.Instance.CurrentSession.CurrentPlayer;	
	}
	
	public static void ConfigureNextPlayer() {
		// Save values
		SavePlayerValues();
				
		// If we have more players to customize, configure next player
		GameManager gameManager = GameManager.Instance;
		if (gameManager.CurrentSession.CurrentPlayerIndex + 1  < gameManager.CurrentSession.Players.Count) {
			// Increase index
			gameManager.CurrentSession.CurrentPlayerIndex++;
		
			// Load initial customizations
			InitPlayer();
		}
		// Else move to browse course
		else {
			StateManager.SetState("Course Select");
		}
	}
	
	public static void ConfigurePreviousPlayer() {
		// Save values
		SavePlayerValues();		
		
		// If there is a previous player, configure previous player
		GameManager gameManager = GameManager.Instance;
		if (gameManager.CurrentSession.CurrentPlayerIndex - 1 >= 0) {
			// Decrease index
			gameManager.CurrentSession.CurrentPlayerIndex--;
		
			// Load initial customizations
			InitPlayer();
		}
		// Else move to number of players
		else {
			StateManager.SetState("Number of Players");
		}
	
	}
	
	protected static void SavePlayerValues() {
		// Get current player
		Player player = GetCurrentPlayer();
		
		// Save name
		player.Name = TextInput.Instance.TextValue;
		
		// Save mask
		MaskManager.AssignMask((TikiPlayer)player, MaskManager.CurrentMaskId);
	}
	
	protected static void InitPlayer() {
		// Get current player
		Player player = GetCurrentPlayer();
		
		// Init name
		TextInput.Instance.TextValue = player.Name;		
		
		// Init mask
		TikiPlayer tikiPlayer = (TikiPlayer)player;
		if (tikiPlayer.MaskId > -1) {
			MaskManager.CurrentMaskId = tikiPlayer.MaskId;
		}
		// Player has not selected a mask yet, default to the first one.
		else {
			MaskManager.CurrentMaskId = 0;
		}
		
		// Set next text
		GameManager mgr = GameManager.Instance;
		if (mgr.CurrentSession.CurrentPlayerIndex == mgr.CurrentSession.Players.Count - 1) {
			if (instance.NextText != null) {
				instance.NextText.text = "Finish";
			}
		}
		else {
			if (instance.NextText != null) {
				instance.NextText.text = "Next";
			}	
		}
	}
}
