/*
 * Loads the Boot scene through EngineLoop and checks start-up: GameManager writes a save file
 * under Home, loads it and becomes initialized, and its initializer loads the next level one step
 * later. Later scenes build the same boot objects, so the tests also check resuming a session, a
 * missing GamePlayManager, test mode and a wrong initializer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void FirstStartWritesAndLoadsTheSaveFileThenTheInitializerLoadsItsScene()
	{
		Scenes.AddBoot();
		EngineLoop.LoadScene("Boot");

		Assert.True(File.Exists(GameManager.Instance.GameDataFile));
		Assert.StartsWith(Home, GameManager.Instance.GameDataFile);
		GameSessionCollection sessions = Assert.IsType<GameSessionCollection>(DocumentManager.CurrentDocument.Data);
		// A fresh save holds an empty GameSessionCollection.
		Assert.Empty(sessions.Sessions);
		Assert.True(GameManager.IsInitialized);

		EngineLoop.Step();
		Assert.Equal("Dralebex", Application.loadedLevelName);
	}

	[Fact]
	public void ALaterSceneResumesTheCurrentLevelWithoutInitializingAgain()
	{
		Scenes.AddBoot();
		// The hole scene builds the same boot objects, so loading it runs start-up against a
		// manager that is already set up.
		EngineLoop.AddScene("Course1Hole16", () => Scenes.Boot());
		EngineLoop.LoadScene("Boot");
		GameSession session = GameManager.Instance.CreateGameSession(2, "Lono's Lagoon");
		GameManager.Instance.SetGameSession(session);

		Application.LoadLevel("Course1Hole16");
		EngineLoop.Step();
		EngineLoop.Step();

		Assert.Equal("Course1Hole16", Application.loadedLevelName);
		foreach (TikiPlayer player in session.Players)
		{
			// One score each shows that every player of the two-player session entered the hole
			// once.
			Assert.Single(player.ScoreList);
		}
		Assert.False(Screen.showCursor);
	}

	[Fact]
	public void WithoutAGamePlayManagerALaterSceneStillLoads()
	{
		Scenes.AddBoot(manager => manager.GamePlayManager = null);
		EngineLoop.AddScene("Course1Hole16", () => Scenes.Boot().GamePlayManager = null);
		EngineLoop.LoadScene("Boot");

		Application.LoadLevel("Course1Hole16");
		EngineLoop.Step();
		Assert.Equal("Course1Hole16", Application.loadedLevelName);
		Assert.True(GameManager.IsInitialized);
	}

	[Fact]
	public void TestModeStartsAOnePlayerSessionWithOnlyTheTestHole()
	{
		EngineLoop.AddScene("Boot", () => Scenes.Boot(true).GetComponent<TikiGameInitializer>().TestLevel = "TestHole");
		EngineLoop.LoadScene("Boot");

		GameSession session = GameManager.Instance.CurrentSession;
		Assert.IsType<TikiPlayer>(Assert.Single(session.Players));
		Hole hole = Assert.IsType<Hole>(Assert.Single(session.Levels));
		Assert.Equal("TestHole", hole.UnityName);
		EngineLoop.Step();
		Assert.Equal("PlayerConfig", Application.loadedLevelName);
	}

	[Fact]
	public void AWrongBehaviourInTheInitializerFieldStopsStartUp()
	{
		Scenes.AddBoot(manager => manager.GameInitializer = manager.GetComponent<TikiPlayerManager>());

		// A TikiPlayerManager is not accepted as the initializer, so start-up throws and
		// GameManager stays uninitialized.
		Assert.Throws<ApplicationException>(() => EngineLoop.LoadScene("Boot"));
		Assert.False(GameManager.IsInitialized);
	}
}
