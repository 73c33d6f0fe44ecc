/*
 * Through a static property, exposes the text of the last awakened dialog's Game Name child,
 * falling back to New Game.
 */
using UnityEngine;

public class SaveGameDialog : MonoBehaviour
{
	protected static SaveGameDialog instance;

	public static string SaveGameName {
		get
		{
			if (instance != null && instance.transform.Find("Game Name") != null && instance.transform.Find("Game Name").guiText != null)
			{
				return instance.transform.Find("Game Name").guiText.text;
			}
			return "New Game";
		}
	}

	void Awake()
	{
		instance = this;
	}
}
