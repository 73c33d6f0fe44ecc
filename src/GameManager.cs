/*
 * Ties the game together: it holds inspector-assigned behaviours, reaches them as interfaces
 * through the Loaded properties, and falls back to plain defaults when the session or player
 * manager is missing or returns null. Awake loads saved data if no document is current, checks the
 * behaviours, clears old states and, once per run, lets the initializer start the game; later
 * Awakes stop play and resume the stored session's current level. The session and flags are static
 * so they outlive scene loads. Saving and loading go through DocumentManager, with the game data
 * manager filling or reading the document.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

public class GameTypeAttribute : System.Attribute { }

public class IgnoreGameTypeAttribute : System.Attribute { }

public class IgnoreChildGameTypesAttribute : System.Attribute { }

/// <summary>
/// Use this class to keep track of game logic.  This class
/// will serialize the provided game data and methods for
/// saving/loading the game are carried over from
/// DocumentManager (only not static).
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager instance;	
	
	/// <summary>
	/// The game name.
	/// </summary>
	public string GameName = "My Game";
	
	/// <summary>
	/// The game version.
	/// </summary>
	public string GameVersion = "1.0.0.0";
	
	/// <summary>
	/// The name of the game data folder.
	/// </summary>
	public string GameDataFolderName = "GameData";

	/// <summary>
	/// The name of the game data file.
	/// </summary>
	public string GameDataFileName = "com.dralebex.tikimagicminigolf.plist";
	
	/// <summary>
	/// The game data manager.  This class specifies all the logic
	/// behind the serialiable classes and the logic behind saving
	/// and loading the data.
	/// </summary>
	public MonoBehaviour GameDataManager;
	
	/// <summary>
	/// The Loaded properties cast these fields with as, so a behaviour that lacks the interface
	/// yields null; Awake turns that into an exception for the initializer, level manager and game
	/// play manager.
	/// </summary>
	public MonoBehaviour GameInitializer;
	
	public MonoBehaviour LevelManager;
	
	public MonoBehaviour GamePlayManager;
	
	public MonoBehaviour GameSessionManager;
	
	public MonoBehaviour PlayerManager;
	
	public bool TestMode;
	
	public static GameManager Instance
	{
		get { return instance; }
	}
	
	public IGameDataManager LoadedGameDataManager
	{
		get
		{
			return GameDataManager as IGameDataManager;
		}
	}
	
	public IGameInitializer LoadedGameInitializer
	{
		get
		{
			return GameInitializer as IGameInitializer;
		}
	}
	
	public ILevelManager LoadedLevelManager
	{
		get
		{
			return LevelManager as ILevelManager;
		}
	}
	
	public IGamePlayManager LoadedGamePlayManager
	{
		get
		{
			return GamePlayManager as IGamePlayManager;
		}
	}
	
	public IGameSessionManager LoadedGameSessionManager
	{
		get
		{
			return GameSessionManager as IGameSessionManager;
		}
	}
	
	public IPlayerManager LoadedPlayerManager
	{
		get
		{
			return PlayerManager as IPlayerManager;
		}
	}
	
	/// <summary>
	/// Gets the game data path.
	/// This is the path used for mobile devices
	/// so the game data file can be saved.
	/// </summary>
	/// <value>
	/// The game data path.
	/// </value>
	public string GameDataPath
	{
		get
		{
			// The Personal folder with "/Library/Preferences" appended using forward slashes.
			string prefsFolder =
			Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			prefsFolder += "/Library/Preferences";
			
			return prefsFolder;
		}
	}
	
	/// <summary>
	/// Gets the game data file.
	/// This is the full file path used for mobile devices
	/// </summary>
	/// <value>
	/// The game data file.
	/// </value>
	public string GameDataFile
	{
		get
		{
			// Joins GameDataPath and GameDataFileName with the platform's separator character;
			// SaveGameData and LoadGameData both use this path.
			return GameDataPath + Path.DirectorySeparatorChar +
			GameDataFileName;
		}
	}
	
	private string gameDataPath;
	
	private static bool isInitialized = false;
	
	public static bool IsInitialized
	{
		get { return isInitialized; }
	}
	
	/// <summary>
	/// Static, so the session survives scene loads and is shared by every GameManager; ClearSession
	/// and OnApplicationQuit set it back to null.
	/// </summary>
	private static GameSession currentSession;
	
	/// <summary>
	/// Gets the current session.  If LoadGame was used
	/// to load a session and current session will be
	/// represent the loaded session.  Otherwise,
	/// if no saved games or the game was completed,
	/// the current session will equal the new game
	/// session.
	/// </summary>
	/// <value>
	/// The current session.
	/// </value>
	public GameSession CurrentSession
	{
		get
		{
			return currentSession;
		}
	}
	
	private static bool isLoadedGame = false;
	
	/// <summary>
	/// Gets a value that indicates whether the session
	/// object is ready for play.  For example, if the game session is
	/// was loaded from a saved data file then the session does not
	/// need to be set (it already has the values loaded from the file).
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is loaded game; otherwise, <c>false</c>.
	/// </value>
	public bool IsLoadedGame
	{
		get { return isLoadedGame; }
		set { isLoadedGame = value; }
	}
	
	/// <summary>
	/// Creates a new game session that's ready for play.
	/// </summary>
	/// <returns>
	/// The session.
	/// </returns>
	/// <param name='numPlayers'>
	/// The number of players.
	/// </param>
	/// <param name='sessionId'>
	/// The session id.
	/// </param>
	public GameSession CreateGameSession(int numPlayers, string sessionId)
	{
		GameSession session = null;
		
		// A session manager may return null, which falls through to the default session below.
		if(LoadedGameSessionManager != null)
		{			
			session = LoadedGameSessionManager.CreateGameSession(
			numPlayers, sessionId);
		}
		
		//CreateGameSession defaults to a full version
		//without using a game session manager.
		if(session == null)
		{
			session = new GameSession();

		    // With numPlayers 2 this adds "Player 1" numbered 1 and "Player 2" numbered 2; zero or
		    // less adds none.
		    for(int x = 0; x < numPlayers; x++)
			{
				int playerNum = x+1;
		        session.Players.Add(CreatePlayer("Player " + playerNum,
				playerNum));
			}
		}
		
		// Levels are appended on both paths, on top of any the session manager already added, so a
		// level manager must be assigned or this line throws a NullReferenceException.
		session.Levels.AddRange(LoadedLevelManager.CreateLevels(sessionId));
		
		return session;
	}
	
	public void ClearSession()
	{
		currentSession = null;
	}
	
	/// <summary>
	/// Sets to a newly created or loaded game session.
	/// </summary>
	public void SetGameSession(GameSession session)
	{
		currentSession = session;
	}
	
	/// <summary>
	/// Starts the game session.
	/// </summary>
	public void StartGameSession()
	{
		if(currentSession != null)
		{
			// Stamped before the hand-off, so the session manager already sees the new play time.
			currentSession.LastPlayedDate = DateTime.Now;
			
			if(LoadedGameSessionManager != null)
			{
				LoadedGameSessionManager.StartGameSession(currentSession);
			}
			else
			{
				// Without a session manager the scene named by the current level's UnityName is
				// loaded, and Awake in that scene can resume the level.
				Application.LoadLevel(currentSession.CurrentLevel.UnityName);
			}
		}
	}
	
	/// <summary>
	/// Loads the specified level.  This is different from starting
	/// the session in that this method allows you to set content
	/// to allow the user to load a level on demand (useful for
	/// level select screens).
	/// </summary>
	/// <param name='level'>
	/// Level.
	/// </param>
	public void LoadLevel(Level level)
	{
		if(currentSession != null && LoadedLevelManager != null)
		{
			
			if(LoadedGamePlayManager != null)
			{
				// Play is finished and stopped before the level changes, and the old level is
				// finished while CurrentLevelIndex still points at it; moving the index first
				// would finish the new level instead.
				LoadedGamePlayManager.Finish();
				LoadedGamePlayManager.StopPlay();
			}
			
			LoadedLevelManager.Finish(currentSession.CurrentLevel);

			currentSession.CurrentLevelIndex =
			currentSession.GetLevelIndex(level);
			
			LoadedLevelManager.LoadLevel(level);
		}
	}
	
	/// <summary>
	/// Loads the next level.
	/// </summary>
	public void LoadNextLevel()
	{
		if(currentSession != null)
		{
			// With three levels and the current one at index 2, nextIndex is 3, which is not below
			// Count, so at the last level nothing happens.
			int nextIndex = currentSession.GetLevelIndex(
			currentSession.CurrentLevel) + 1;
			
			if(nextIndex < currentSession.Levels.Count)
			{
				LoadLevel((Level) currentSession.Levels[nextIndex]);
			}
		}
	}
	
	/// <summary>
	/// Creates a new Player instance and initializes it as
	/// necessary.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='number'>
	/// Player number (which is based on player count)
	/// </param>
	public Player CreatePlayer(string name, int number)
	{
		Player player = null;
		
		// Same fallback as sessions: a missing manager or a null result gives a plain Player with
		// the given name and number.
		if(LoadedPlayerManager != null)
		{
			player = LoadedPlayerManager.CreatePlayer(name, number);
		}
		
		//Default player type if loaded behaviour is null or returned null value
		if(player == null)
		{
			player = new Player(name, number);
		}
		
		return player;
	}
	
	void Awake ()
	{		
		instance = this;

		//Load game if a document is not already set
		//(the game initializer may have done this already).
		if(DocumentManager.CurrentDocument == null)
		{
			// Runs before the behaviour checks, so data is loaded even when one of them then
			// throws; LoadGameData first writes the file if it is missing.
			LoadGameData();
		}
		
		//Check for game initializer behaviour, if provided..
		if(GameInitializer != null)
		{
			// A behaviour of the wrong type stops start-up with an exception, while an unassigned
			// level or game play manager only logs a warning.
			if(LoadedGameInitializer == null)
			{	
				throw new ApplicationException(
				"Behavior assigned to Game Initializer Paramter does not " +
				"implement the IGameInitializer interface.");
			}
		}
		
		//Check for level initializer behaviour, if provided..
		if(LevelManager != null)
		{
			if(LoadedLevelManager == null)
			{	
				throw new ApplicationException(
				"Behavior assigned to Level Manager Paramter does not " +
				"implement the ILevelManager interface.");
			}
		}
		else
		{
			Debug.Log("Warning: No ILevelManager behaviour detected - " +
			"runtime will not function properly!");
		}
		
		//Check for level play manager behaviour, if provided..
		if(GamePlayManager != null)
		{
			if(LoadedGamePlayManager == null)
			{	
				throw new ApplicationException(
				"Behavior assigned to Level Manager Paramter does not " +
				"implement the ILevelManager interface.");
			}
		}
		else
		{
			Debug.Log("Warning: No IGamePlayerManager behaviour detected - " +
			"runtime will not function properly!");
		}
		
		//Need to explicitly clear the states or they will
		//stick around between application loads.
		StateManager.Clear();
		
		// isInitialized is static, so the initializer runs once per application run; every later
		// Awake, such as one after a scene load, calls StopPlay instead when there is a game play
		// manager.
		if(LoadedGameInitializer != null)
		{
			if(!isInitialized)
			{
				LoadedGameInitializer.Initialize();
				isInitialized = true;
				
				if(TestMode)
				{
					LoadedGameInitializer.BeginTestMode();
				}
				else
				{
					LoadedGameInitializer.BeginGame();
				}
				
				Debug.Log("Initialized Game");
			}
			else if(LoadedGamePlayManager != null)
			{
				LoadedGamePlayManager.StopPlay();
			}
			
			//Continue loading for a session if necessary.
			if(isInitialized && Application.loadedLevel != 0 &&
			CurrentSession != null	&& CurrentSession.CurrentLevel != null)
			{
				Debug.Log("Continuing session...");
				LoadedLevelManager.InitializeLevel(CurrentSession.CurrentLevel);
				
				if(CurrentSession.CurrentLevel.IsPlayable && LoadedGamePlayManager != null)
				{
					LoadedGamePlayManager.BeginPlay();
				}
			}
		}
		else
		{
			Debug.Log("Warning: No IGameInitializer behaviour detected!");
		}
	}
	
	void OnApplicationQuit()
	{
		// Resetting the static flag lets the next Awake run the initializer again.
		isInitialized = false;
		
		if(currentSession != null)
		{
			currentSession = null;
			// Goes through the DocumentManager setter, so the SaveCurrentGameDocument delegate is
			// asked whether to save the outgoing document; this happens only when a session
			// exists.
			DocumentManager.CurrentDocument = null;
		}
	}
	
	/// <summary>
	/// Gets a new game document.
	/// </summary>
	/// <returns>
	/// The new game document.
	/// </returns>
	public GameDocument GetNewGameDocument()
	{
		GameDocument document = null;
		
		// Without a game data manager this returns null, which turns SaveGameData into a logged
		// no-op.
		if(LoadedGameDataManager != null)
		{
			document = LoadedGameDataManager.CreateGameDocument();
		}
		else
		{
			Debug.Log("IGameDataManager not provided - " +
			"load/save game data will be disabled.");
		}
		
		return document;
	}
	
	/// <summary>
	/// Saves the game data.  This method uses a descendant of
	/// IGameDataManager to handle storing game data and
	/// saves the game data to a file.
	/// </summary>
	/// <returns>
	/// The game data.  If an exception occured, this will be
	/// the exception that was thrown, null otherwise.
	/// </returns>
	public System.Exception SaveGameData()
	{
		//Save the document if it wasn't already...
		//(user may have used LoadGameData() prior to this).
		GameDocument document = (DocumentManager.CurrentDocument == null)
		? GetNewGameDocument() : DocumentManager.CurrentDocument;
		
		if(document != null)
		{
			if(LoadedGameDataManager != null)
			{
				//Clear the serializable types from the document
				document.ClearTypes();
				
				//Repopulate the types before save
				foreach(Type type in LoadedGameDataManager.GetSerializableTypes())
				{
					// The types are rebuilt from the game data manager on every save, so the
					// document passed to DocumentManager carries the current list.
					document.AddType(type);
				}
				
				Debug.Log("Saving...");
				// The manager writes game state into the document, which is then serialized to
				// GameDataFile; the document is not made current here, so a newly created one is
				// not kept.
				LoadedGameDataManager.SaveGameData(document);
				
				//Save the game file again in case any changes were made
				//by the game data manager.
				DocumentManager.Save(document, GameDataFile);
				Debug.Log("Saved!");
			}
			else
			{
				Debug.Log("IGameDataManager not provided - save ignored.");
			}
			
			if(DocumentManager.LastSaveException != null)
			{
				Debug.Log(DocumentManager.LastSaveException.Message + "\n\n" +
				DocumentManager.LastSaveException.StackTrace);
			}
		}
				
		return DocumentManager.LastSaveException;
	}
	
	/// <summary>
	/// Loads the game data.  This method uses a descendant of
	/// IGameDataManager to handle storing game data and
	/// loads the game data from a file.
	/// 
	/// Executes SaveGameData if the game data file does not exist.
	/// </summary>
	/// <returns>
	/// The exception that was thrown, or null if not errors occurred.
	/// </returns>
	public System.Exception LoadGameData()
	{
		// A missing file is first written by SaveGameData from a new document, so a first run
		// loads freshly saved defaults.
		if(!File.Exists(GameDataFile))
		{
			SaveGameData();
		}
		
		if(LoadedGameDataManager != null)
		{
			//Open the game document (deserializes the XML to their prospective
			//object format)
			DocumentManager.Load(GameDataFile,
			LoadedGameDataManager.GetSerializableTypes());
			
			//LoadGameData the document (logic for converting xml to objects).
			if(DocumentManager.CurrentDocument != null)
			{
				// DocumentManager.Load has already made the opened document current without the
				// save prompt; the manager then reads the game state from it.
				LoadedGameDataManager.LoadGameData(
				DocumentManager.CurrentDocument);
				
				Debug.Log("Game data successfully loaded!");
			}
			else
			{
				Debug.Log("No data?");
			}
			
			if(DocumentManager.LastLoadException != null)
			{
				Debug.Log(DocumentManager.LastLoadException.Message +
				"\n\n" + DocumentManager.LastLoadException.StackTrace);
			}
		}
		else
		{
			Debug.Log("IGameDataManager not provided - load ignored.");
		}
		
		return DocumentManager.LastLoadException;
	}
}
