/*
 * Implements the game data interface by building documents whose Data is a GameSessionCollection
 * and saving the current session into that collection. CreateGameDocument and SaveGameData both do
 * nothing without a GameManager instance. Both replace Data with a fresh collection whenever it
 * holds anything else, which discards the old value. GetSerializableTypes fills its type list only
 * on the first call and returns a new array each time.
 */
using UnityEngine;
using System;
using System.Collections;

public class TikiGameDataManager : MonoBehaviour, IGameDataManager
{
	protected ArrayList typeList;

	public TikiGameDataManager()
	{
		typeList = new ArrayList();
	}

	public GameDocument CreateGameDocument()
	{
		GameDocument gameDocument = null;

		if (GameManager.Instance != null)
		{
			GameManager gm = GameManager.Instance;
			
			gameDocument = new GameDocument(gm.GameVersion, gm.GameName, null);
			
			EnsureGameSessionCollection(gameDocument);
		}
		
		return gameDocument;
	}

	protected void EnsureGameSessionCollection(GameDocument gameDocument)
	{
		if (!(gameDocument.Data is GameSessionCollection))
		{
			gameDocument.Data = new GameSessionCollection();
		}
	}

	public void SaveGameData(GameDocument gameDocument)
	{
		if (GameManager.Instance != null)
		{
			GameManager gm = GameManager.Instance;
			EnsureGameSessionCollection(gameDocument);
			GameSessionCollection gsc = (GameSessionCollection) gameDocument.Data;
			// The Contains check keeps a session that is saved again and again from being added
			// twice.
			if (gm.CurrentSession != null && !gsc.Sessions.Contains(gm.CurrentSession)) {
				gsc.Sessions.Add(gm.CurrentSession);
			}
		}
	}

	public Type[] GetSerializableTypes()
	{
		if (typeList.Count == 0)
		{
			typeList.Add(typeof(GameDocument));
			typeList.Add(typeof(GameSessionCollection));
			typeList.Add(typeof(GameSession));
			typeList.Add(typeof(GameSession));
			typeList.Add(typeof(TikiPlayer));
			typeList.Add(typeof(PickUpTypes));
			typeList.Add(typeof(GolfBall));
			typeList.Add(typeof(GolfBallStates));
			typeList.Add(typeof(GameVector3));
			typeList.Add(typeof(TikiScore));
			typeList.Add(typeof(Stroke));
			typeList.Add(typeof(Level));
			typeList.Add(typeof(Hole));
		}


		return (Type[]) typeList.ToArray(typeof(Type));
	}

	public void LoadGameData(GameDocument gameDocument)
	{
	}
}
