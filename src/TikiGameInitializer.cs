/*
 * Starts play in one of two ways. Normal mode loads a fixed scene by name. Test mode builds a
 * one-hole session whose level is the scene named in TestLevel, then sets and starts that session
 * through GameManager.
 */
using UnityEngine;

public class TikiGameInitializer : MonoBehaviour, IGameInitializer
{
	public string TestLevel;

	public void Initialize()
	{
	}

	public void BeginGame()
	{
		Application.LoadLevel("Dralebex");
		Debug.Log("Game Initialized - normal mode");
	}

	public void BeginTestMode()
	{
		GameSession session = GameManager.Instance.CreateGameSession(1, "Test Mode");

		// add test levels here...
		Hole testLevel = new Hole(3,
								new GameVector3(-54.13756f, 16.376064f, 32.62039f),
								new GameVector3(0f, 0f, 0f));
		testLevel.Name = "Test Mode";
		testLevel.UnityName = TestLevel;

		session.Levels.Clear();
		session.Levels.Add(testLevel);

		GameManager.Instance.SetGameSession(session);
		GameManager.Instance.StartGameSession();
	}
}
