/*
 * Plays the "testing" hole with two players after adding a second hole to the session, then sinks
 * each player's putt. It checks the score sheet's data texts, bottom totals and row count. Last it
 * clicks Next Hole and checks the added level loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreSheetTests : GameTest
{
	/// <summary>
	/// The names, or the texts where they have one, of the objects under that path of the sheet.
	/// </summary>
	private static string[] Under(string path, bool texts)
	{
		return GameObject.Find("Score Sheet").transform.Find(path).Cast<Transform>()
			.Select(child => texts ? child.guiText.text : child.gameObject.name).ToArray();
	}

	[Fact]
	public void WhenAllAreInTheSheetShowsEachHoleAndPlayerThenNextHoleLoadsTheNextLevel()
	{
		GameSession session = Scenes.PlayHole(2);
		// Without this second level, Next Hole would have no level to load; its scene name is the
		// one checked after the click.
		session.Levels.Add(new Hole("2", "Course1Hole8", 3));
		for (int i = 0; i < 2; i++)
		{
			// Player i gets 3 - i gems, so 3 then 2, as the data row texts show.
			TikiPlayer player = (TikiPlayer)session.Players[i];
			((TikiScore)player.CurrentScore).Gems = player.TotalGems = 3 - i;
			Scenes.SinkPutt(player.Ball.Model);
			EngineLoop.Run(30f);
		}

		Assert.Equal("Score Sheet", StateManager.GetCurrentState().Name);
		Assert.Equal(new[] { "", "1", "2", "Player 1", "1", "3", "1", "3", "Player 2", "1", "2", "1", "2" }, Under("Data", true));
		Assert.Equal(new[] { "7", "4", "3" }, Under("Objects/Score Sheet Bottom", true));
		Assert.Equal(2, Under("Objects", false).Count(name => name.StartsWith("Score Sheet Row")));

		GameObject.Find("Next Hole").SendMessage("OnMouseDown");
		EngineLoop.Run(2.1f);
		Assert.Equal("Course1Hole8", Application.loadedLevelName);
		// Index 1 is the added hole, as the session advanced past the first.
		Assert.Equal(1, session.CurrentLevelIndex);
	}
}
