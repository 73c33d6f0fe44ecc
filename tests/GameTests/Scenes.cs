using System;
using UnityEngine;

/// <summary>
/// The objects the game's scenes would hold, built in code as the host's part.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The boot object: GameManager with the six managers set in its fields.
	/// </summary>
	public static GameManager Boot(bool testMode = false)
	{
		GameObject boot = new GameObject("Game Manager");
		GameManager manager = boot.AddComponent<GameManager>();
		manager.TestMode = testMode;
		manager.GameDataManager = boot.AddComponent<TikiGameDataManager>();
		manager.GameInitializer = boot.AddComponent<TikiGameInitializer>();
		manager.LevelManager = boot.AddComponent<TikiLevelManager>();
		manager.GamePlayManager = boot.AddComponent<TikiGamePlayManager>();
		manager.GameSessionManager = boot.AddComponent<TikiGameSessionManager>();
		manager.PlayerManager = boot.AddComponent<TikiPlayerManager>();
		return manager;
	}

	/// <summary>
	/// Registers the boot scene first (index 0), as the build settings list it.
	/// </summary>
	public static void AddBoot(Action<GameManager> configure = null)
	{
		EngineLoop.AddScene("Boot", () =>
		{
			GameManager manager = Boot();
			if (configure != null)
			{
				configure(manager);
			}
		});
	}
}
