/*
 * After a confirmed yes/no dialog, ends any running session by finishing play and its current
 * level and clearing it, then loads the TitleScreen scene.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
	public Transform DialogTransform;

	protected YesNoDialog Dialog
	{
		get
		{
			return DialogTransform.GetComponent(typeof(YesNoDialog)) as YesNoDialog;
		}
	}

	void Start()
	{
		if (Dialog != null)
		{
			Dialog.OnDialogResult += DoEndGame;
		}
	}

	void OnMouseUp()
	{
		if (Dialog != null)
		{
			Dialog.ShowDialog();
		}
	}

	protected void DoEndGame(object sender, bool confirmed)
	{
		if (confirmed)
		{
			GameManager manager = GameManager.Instance;
			if (manager.CurrentSession != null)
			{
				if (manager.LoadedGamePlayManager != null)
				{
					manager.LoadedGamePlayManager.Finish();
					manager.LoadedGamePlayManager.StopPlay();
				}
				
				manager.LoadedLevelManager.Finish(manager.CurrentSession.CurrentLevel);
				
				manager.ClearSession();
			}

			// Runs even without a session, so confirming still returns to the title.
			Application.LoadLevel("TitleScreen");
		}
	}
}
