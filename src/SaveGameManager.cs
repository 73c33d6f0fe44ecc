/*
 * Handles saving the current session. SaveGame opens the new-save dialog state or the update
 * dialog state, depending on whether the session is new. At Start, the component hooks the replace
 * dialog so that a yes answer saves the game data. Awake stores the static instance, which the
 * static members use to reach the dialog transform, so ReplaceGameDialog needs Awake to have run
 * first.
 */
using UnityEngine;

public class SaveGameManager : MonoBehaviour
{
	public Transform ReplaceGameTransform;

	protected static SaveGameManager instance;

    public static YesNoDialog ReplaceGameDialog
	{
		get
		{		
			if (instance.ReplaceGameTransform != null && instance.ReplaceGameTransform.GetComponent(typeof(YesNoDialog)) != null)
			{
				return (YesNoDialog) instance.ReplaceGameTransform.GetComponent(typeof(YesNoDialog));
			} 

			return null;
		}
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		if (ReplaceGameDialog != null && GameManager.Instance.CurrentSession != null)
		{
			ReplaceGameDialog.OnDialogResult += ConfirmReplace;

			ReplaceGameDialog.DialogMessage = string.Format("Update saved game\n'{0}'?", GameManager.Instance.CurrentSession.Name);
			ReplaceGameDialog.UpdateText();
		}
	}

	protected static void ConfirmReplace(object sender, bool confirmed)
	{
		if (confirmed)
		{
			GameManager.Instance.SaveGameData();
		}
	}

	public static void SaveGame()
	{
		GameSession session = GameManager.Instance.CurrentSession;
		
		if (session != null)
		{
			if (session.IsNew)
			{
				StateManager.EnableState("NewSaveGameDialog");
			}
			else
			{
				StateManager.EnableState("UpdateGameDialog");
			}
		}
	}
}
