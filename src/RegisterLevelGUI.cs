/*
 * On Start, registers this object as the gameplay manager's LevelGUI, and the GUIText of its Game
 * Play/HUD/Par Value child as the level manager's ParValue.
 */
using UnityEngine;

public class RegisterLevelGUI : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		if (TikiGamePlayManager.Instance != null)
		{
			TikiGamePlayManager.Instance.LevelGUI = transform.gameObject;
		}

		if (TikiLevelManager.Instance != null)
		{
			TikiLevelManager.Instance.ParValue = transform.Find("Game Play").Find("HUD").Find("Par Value").gameObject.guiText;
		}
	}
}
