/*
 * At startup, sets the text to the game name followed by " v" and the version, both read from
 * GameManager.Instance.
 */
using UnityEngine;

public class DisplayGameTitle : MonoBehaviour {
	
	public GUIText Text;
	
	// Use this for initialization
	void Start () {
		
		Text.text = GameManager.Instance.GameName + " v" + GameManager.Instance.GameVersion;
	}
}
