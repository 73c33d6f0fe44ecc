/*
 * Declares the contracts for game setup and flow: creating, saving and loading game documents,
 * starting sessions and play, creating and loading levels, and creating players. The session and
 * level managers both take a session id string when creating their objects.
 */
using UnityEngine;
using System;

public interface IGameDataManager
{
	System.Type[] GetSerializableTypes();
        GameDocument CreateGameDocument();
	void SaveGameData(GameDocument gameDocument);
	void LoadGameData(GameDocument gameDocument);
}

public interface IGameInitializer
{
	void Initialize();
	void BeginGame();
	
	void BeginTestMode();
}

public interface IGamePlayManager
{
	void BeginPlay();
	void StopPlay();
	void Finish();
}

public interface IGameSessionManager
{
	GameSession CreateGameSession(int numPlayers, string sessionId);
	void StartGameSession(GameSession session);
}

public interface ILevelManager
{
	Level[] CreateLevels(string sessionId);
	void InitializeLevel(Level level);
	void Finish(Level level);
	void LoadLevel(Level level);
}

public interface IPlayerManager
{
	Player CreatePlayer(string name, int number);
}
