/*
 * Asks the yes/no dialog before deleting the session shown by the sibling Hotspot's
 * SelectSavedGame, then saves the collection and rebuilds the load-game list.
 */
using UnityEngine;

public class DeleteSavedGame : MonoBehaviour
{
	public Transform DialogTransform;
	
	protected YesNoDialog Dialog
	{
		get
		{
			return DialogTransform.GetComponent(typeof(YesNoDialog)) as YesNoDialog;
		}
	}
	
	protected GameSession Session
	{
		get
		{
			return ((SelectSavedGame) transform.parent.Find("Hotspot").GetComponentInChildren(typeof(SelectSavedGame))).Session;
		}
	}
	
	void Start()
	{
		
	}

	void OnMouseUp()
	{
		if (Dialog != null)
		{
			if (Dialog != null)
			{
				Dialog.OnDialogResult += DeleteGame;
			}
			Dialog.ShowDialog();
		}
	}
	
	protected void DeleteGame(object sender, bool confirmed)
	{
		// Detached first so a later dialog answer does not run this delete again.
		Dialog.OnDialogResult -= DeleteGame;
		
		if (confirmed)
		{
			GameManager manager = GameManager.Instance;
			GameSessionCollection sessions = (GameSessionCollection) DocumentManager.CurrentDocument.Data;
			
			foreach (GameSession session in sessions.Sessions)
			{
				if (session == Session)
				{
					// Clears the load screen's selection so it never points at a removed session.
					if (TikiLoadGameManager.CurrentSession == session)
					{
						TikiLoadGameManager.CurrentSession = null;
					}
					sessions.Sessions.Remove(session);
					// Stops here because removing from the list while enumerating it would break
					// the foreach.
					break;
				}
			}
			
			manager.SaveGameData();
			
			TikiLoadGameManager.LoadGameData();
		}
	}
}
