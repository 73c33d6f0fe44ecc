/*
 * The start: plays the host's part for the boot scene, as Unity would load it. One GameObject
 * holds GameManager and the six managers set in its fields; the platform's preferences folder is
 * made, about a second of frames runs, and the level loaded and the save file are printed.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		EngineLoop.AddScene("Boot", () =>
		{
			GameObject boot = new GameObject("Game Manager");
			GameManager manager = boot.AddComponent<GameManager>();
			manager.GameDataManager = boot.AddComponent<TikiGameDataManager>();
			manager.GameInitializer = boot.AddComponent<TikiGameInitializer>();
			manager.LevelManager = boot.AddComponent<TikiLevelManager>();
			manager.GamePlayManager = boot.AddComponent<TikiGamePlayManager>();
			manager.GameSessionManager = boot.AddComponent<TikiGameSessionManager>();
			manager.PlayerManager = boot.AddComponent<TikiPlayerManager>();
		});
		Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify) + "/Library/Preferences");

		EngineLoop.LoadScene("Boot");
		EngineLoop.Run(1);

		Console.WriteLine("Level loaded: " + Application.loadedLevelName + " (index " + Application.loadedLevel + ")");
		Console.WriteLine("Save file: " + GameManager.Instance.GameDataFile);
	}
}
