/*
 * On click, moves player configuration forward or back by the chosen direction; any other
 * direction value does nothing.
 */
using UnityEngine;

public class ConfigurePlayer : MonoBehaviour {
	public StateDirections ConfigureDirection = StateDirections.Next;
	
	void OnMouseDown() {	
		if (ConfigureDirection == StateDirections.Next) {
			PlayerConfigManager.ConfigureNextPlayer();
		}
		else if (ConfigureDirection == StateDirections.Back) {
			PlayerConfigManager.ConfigurePreviousPlayer();
		}
	}
}
