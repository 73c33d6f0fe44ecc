/*
 * Checks saving and loading of game sessions: the in-game save button and its dialogs,
 * DocumentManager reading and writing the data file, and the title screen's saved games board with
 * paging, choosing, deleting and loading. Most tests either play a hole and save, or boot and
 * write sessions through GameManager. They then reopen the title screen with OpenSavedGames, which
 * drops the in-memory session and document so the board is filled from the file. Results are
 * checked in the file's text, in sessions read back with DocumentManager.Open, and in the rows of
 * TikiLoadGameManager.Table.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveGameTests : GameTest
{
	/// <summary>
	/// The sessions of the save file, read back from it.
	/// </summary>
	static ArrayList SavedSessions()
	{
		// Opens a separate document from the file on each call, so it shows what was written, not
		// the current in-memory document.
		GameDocument document = DocumentManager.Open(GameManager.Instance.GameDataFile, GameManager.Instance.LoadedGameDataManager.GetSerializableTypes());
		return ((GameSessionCollection)document.Data).Sessions;
	}

	/// <summary>
	/// Leaves play for the title screen as a new run would find it, the save file read again, and
	/// shows its saved games board.
	/// </summary>
	static void OpenSavedGames()
	{
		// With no session and no current document, the title screen has to read the save file
		// again.
		GameManager.Instance.ClearSession();
		DocumentManager.CurrentDocument = null;
		EngineLoop.AddScene("TitleScreen", Scenes.Title);
		Application.LoadLevel("TitleScreen");
		EngineLoop.Step();
		EngineLoop.Step();
		StateManager.SetState("Load Games");
	}

	/// <summary>
	/// Boots, saves a session of each course ("Game 1" with one player at its first hole, "Game 2"
	/// with two at its second...), then opens the saved games board.
	/// </summary>
	static void ShowSavedGames(params string[] courses)
	{
		Scenes.AddBoot();
		EngineLoop.LoadScene("Boot");
		for (int i = 0; i < courses.Length; i++)
		{
			// Game n has n players and level index n-1. With three courses that gives Game 1 (one
			// player, index 0), Game 2 (two, index 1) and Game 3 (three, index 2). The board's
			// Hole cell shows the index plus one.
			GameSession session = GameManager.Instance.CreateGameSession(i + 1, courses[i]);
			session.Name = "Game " + (i + 1);
			session.Description = courses[i];
			session.CurrentLevelIndex = i;
			GameManager.Instance.SetGameSession(session);
			// Saving after each session puts every one of them in the file.
			GameManager.Instance.SaveGameData();
		}
		OpenSavedGames();
	}

	/// <summary>
	/// Rows are the table's children in order. ElementAt throws when the page holds fewer rows.
	/// </summary>
	static Transform Row(int index)
	{
		return TikiLoadGameManager.Table.Cast<Transform>().ElementAt(index);
	}

	/// <summary>
	/// Returns one text per row of the current page, read from the child with the given name.
	/// </summary>
	static string[] Cells(string cell)
	{
		return TikiLoadGameManager.Table.Cast<Transform>().Select(row => row.Find(cell).guiText.text).ToArray();
	}

	/// <summary>
	/// Runs one frame after the click so the board has updated before the caller reads it.
	/// </summary>
	static void Click(string name)
	{
		Scenes.Click(name);
		EngineLoop.Step();
	}

	/// <summary>
	/// Cancel closes the name dialog and writes no session. Save after typing writes the typed name
	/// and marks the session as not new. A third press, now for a saved session, opens the update
	/// dialog instead.
	/// </summary>
	[Fact]
	public void TheSaveButtonShowsWhileAimingSavesANewGameUnderItsTypedNameThenUpdatesIt()
	{
		GameSession session = Scenes.PlayHole(1);
		Scenes.SaveDialogs();
		EngineLoop.Step();
		GameObject button = GameObject.Find("Save Game");
		State named = StateManager.GetStateByName("NewSaveGameDialog");
		string file = GameManager.Instance.GameDataFile;

		button.SendMessage("OnMouseUp");
		Assert.True(named.gameObject.active);
		named.transform.Find("Cancel").SendMessage("OnMouseUp");
		Assert.False(named.gameObject.active);
		Assert.DoesNotContain("<Sessions>", File.ReadAllText(file));

		button.SendMessage("OnMouseUp");
		Input.Type("Bob's game");
		EngineLoop.Run(0.3f);
		named.transform.Find("Save").SendMessage("OnMouseUp");
		Assert.False(named.gameObject.active);
		Assert.False(session.IsNew);
		Assert.Contains("<Name>Bob's game</Name>", File.ReadAllText(file));

		button.SendMessage("OnMouseUp");
		State update = StateManager.GetStateByName("UpdateGameDialog");
		Assert.True(update.gameObject.active);
		// While the shot is moving the button is hidden, and Yes writes the score value 1.
		Scenes.Fire();
		EngineLoop.Step();
		Assert.False(button.guiTexture.enabled);
		update.transform.Find("Yes").SendMessage("OnMouseUp");
		Assert.False(update.gameObject.active);
		Assert.Contains("<Value>1</Value>", File.ReadAllText(file));

		// Moving the ball to y -11 brings the button back within 0.04 s.
		Player(0).Ball.Model.transform.position = new Vector3(0, -11, 0);
		EngineLoop.Run(0.04f);
		Assert.True(button.guiTexture.enabled);
	}

	/// <summary>
	/// Save then Load builds a new document object, read from the file, that holds "First".
	/// </summary>
	[Fact]
	public void DocumentManagerSavesAndReloadsTheFileLastLoadedAndSavesTheDocumentItReplaces()
	{
		Scenes.AddBoot();
		EngineLoop.LoadScene("Boot");
		GameDocument first = DocumentManager.CurrentDocument;
		((GameSessionCollection)first.Data).Sessions.Add(new GameSession("First"));

		DocumentManager.Save();
		DocumentManager.Load(GameManager.Instance.LoadedGameDataManager.GetSerializableTypes());
		GameDocument loaded = DocumentManager.CurrentDocument;
		Assert.NotSame(first, loaded);
		Assert.Equal("First", ((GameSession)Assert.Single(((GameSessionCollection)loaded.Data).Sessions)).Name);

		((GameSessionCollection)loaded.Data).Sessions.Add(new GameSession("Second"));
		// The handler agrees to save only the loaded document. Replacing it with null then leaves
		// both sessions in the file, so the replaced document was saved on the way out.
		DocumentManager.SaveCurrentGameDocument = (sender, e) => e.Document == loaded;
		DocumentManager.CurrentDocument = null;
		Assert.Equal(2, SavedSessions().Count);
	}

	/// <summary>
	/// Sets fields on the session and on its second player, saves, reads back with Open and
	/// compares. Level index 2 is named "3", Lost Temple gives 20 levels, the level at index 3 has
	/// par 5 and the last is not playable. TotalStrokesOff of 1 comes from the one score with
	/// StrokesOff 1.
	/// </summary>
	[Fact]
	public void ASavedSessionComesBackFromTheFileWithEverySavedField()
	{
		Scenes.AddBoot();
		EngineLoop.LoadScene("Boot");
		GameSession session = GameManager.Instance.CreateGameSession(2, "Lost Temple");
		session.Name = "Temple run";
		session.Description = "Lost Temple";
		session.IsNew = false;
		session.CurrentPlayerIndex = 1;
		session.CurrentLevelIndex = 2;
		TikiPlayer player = (TikiPlayer)session.Players[1];
		player.MaskId = 5;
		player.TotalGems = 3;
		player.GemsToGo = 7;
		player.Finished = true;
		player.ScoreList.Add(new TikiScore("1", 4, 2) { StrokesOff = 1 });
		player.PickUpItems.Add(PickUpTypes.DrinkZombie);
		player.Strokes.Add(new Stroke { StartPosition = new GameVector3(1, 2, 3), EndRotation = new GameVector3(0, 90, 0), StrokePower = 0.5f, CourseOut = true });
		GameManager.Instance.SetGameSession(session);
		GameManager.Instance.SaveGameData();
		string file = File.ReadAllText(GameManager.Instance.GameDataFile);

		GameDocument document = DocumentManager.Open(GameManager.Instance.GameDataFile, GameManager.Instance.LoadedGameDataManager.GetSerializableTypes());
		GameSession back = (GameSession)Assert.Single(((GameSessionCollection)document.Data).Sessions);
		Assert.Equal(new object[] { "Temple run", "Lost Temple", false, 1, "3" },
			new object[] { back.Name, back.Description, back.IsNew, back.CurrentPlayerIndex, back.CurrentLevel.Name });
		Assert.Equal(20, back.Levels.Count);
		Assert.Equal(5, ((Hole)back.Levels[3]).Par);
		Assert.False(((Level)back.Levels[19]).IsPlayable);
		TikiPlayer saved = (TikiPlayer)back.Players[1];
		Assert.Equal(new object[] { "Player 2", 2, 5, 3, 7, true, 1, PickUpTypes.DrinkZombie },
			new object[] { saved.Name, saved.PlayerNumber, saved.MaskId, saved.TotalGems, saved.GemsToGo, saved.Finished, saved.TotalStrokesOff, saved.PickUpItems[0] });
		TikiScore score = (TikiScore)Assert.Single(saved.ScoreList);
		Assert.Equal(new[] { 4, 2 }, new[] { score.Value, score.Gems });
		Assert.Equal(3, saved.CurrentStroke.StartPosition.Z);
		Assert.Equal(90, saved.CurrentStroke.EndRotation.Y);
		Assert.True(saved.CurrentStroke.CourseOut);

		// Saving the read-back document writes the same text as before, so a load and save round
		// trip changes nothing in the file.
		DocumentManager.Save(document, GameManager.Instance.GameDataFile);
		Assert.Equal(file, File.ReadAllText(GameManager.Instance.GameDataFile));
	}

	/// <summary>
	/// Open on a missing path returns null and records FileNotFoundException, and an empty path
	/// records ArgumentNullException. Save with an empty path records ArgumentNullException. Saving
	/// to the missing path then succeeds and sets LastSaveException back to null.
	/// </summary>
	[Fact]
	public void DocumentManagerRecordsWhyAFileCouldNotBeOpenedOrSaved()
	{
		string missing = Path.Combine(Home, "missing.plist");
		Assert.Null(DocumentManager.Open(missing, new Type[0]));
		Assert.IsType<FileNotFoundException>(DocumentManager.LastLoadException);
		Assert.Null(DocumentManager.Open("", new Type[0]));
		Assert.IsType<ArgumentNullException>(DocumentManager.LastLoadException);

		DocumentManager.Save(new GameDocument(), "");
		Assert.IsType<ArgumentNullException>(DocumentManager.LastSaveException);
		DocumentManager.Save(new GameDocument(), missing);
		Assert.Null(DocumentManager.LastSaveException);
	}

	/// <summary>
	/// A page holds two rows, the second drawn below the first. Next moves by one row, not a page,
	/// so Games 1–2 become 2–3. Choosing a row's hotspot makes its session current and marks it
	/// with alpha 0.5, against 0 on the other row.
	/// </summary>
	[Fact]
	public void TheSavedGamesBoardShowsRowsFromTheFilePagesAndHighlightsTheChosenOne()
	{
		ShowSavedGames("Lono's Lagoon", "Lost Temple", "Fire Mountain");
		Assert.Equal(new[] { "Game 1", "Game 2" }, Cells("Name"));
		Assert.Equal("Lono's Lagoon", Row(0).Find("Course").guiTexture.texture.name);
		Assert.True(Row(1).position.y < Row(0).position.y);

		Click("Next");
		Assert.Equal(new[] { "Game 2", "Game 3" }, Cells("Name"));
		Assert.Equal(new[] { "2", "3" }, Cells("Players"));
		Assert.Equal(new[] { "2", "3" }, Cells("Hole"));
		Assert.Equal("Fire Mountain", Row(1).Find("Course").guiTexture.texture.name);

		Row(1).Find("Hotspot").SendMessage("OnMouseDown");
		Assert.Equal("Game 3", TikiLoadGameManager.CurrentSession.Name);
		Assert.Equal(new[] { 0f, 0.5f }, TikiLoadGameManager.Table.Cast<Transform>().Select(row => row.Find("Hotspot").guiTexture.color.a));
	}

	/// <summary>
	/// Previous on the first page stays put. Three Nexts from 1–2 give 2–3, then 3 alone, then 3
	/// again. Previous from there returns to 2–3.
	/// </summary>
	[Fact]
	public void PagingStopsAtTheFirstAndTheLastSavedGame()
	{
		ShowSavedGames("Lono's Lagoon", "Lost Temple", "Fire Mountain");
		Click("Previous");
		Assert.Equal(new[] { "Game 1", "Game 2" }, Cells("Name"));
		Click("Next");
		Click("Next");
		Click("Next");
		Assert.Equal(new[] { "Game 3" }, Cells("Name"));
		Click("Previous");
		Assert.Equal(new[] { "Game 2", "Game 3" }, Cells("Name"));
	}

	/// <summary>
	/// Game 2 is chosen, and deleting Game 1 keeps Game 2 chosen. Deleting Game 2, the chosen one,
	/// leaves nothing chosen, so Load stays on the title screen with no session.
	/// </summary>
	[Fact]
	public void DeletingTheChosenGameLeavesNoneToLoadButDeletingAnotherKeepsTheChoice()
	{
		ShowSavedGames("Lono's Lagoon", "Lost Temple");
		Transform dialog = StateManager.GetStateByName("YesNoDialog").transform;
		Row(1).Find("Hotspot").SendMessage("OnMouseDown");

		Row(0).Find("Delete").SendMessage("OnMouseUp");
		dialog.Find("Yes").SendMessage("OnMouseUp");
		EngineLoop.Step();
		Assert.Equal("Game 2", TikiLoadGameManager.CurrentSession.Name);

		Row(0).Find("Delete").SendMessage("OnMouseUp");
		dialog.Find("Yes").SendMessage("OnMouseUp");
		EngineLoop.Step();
		Click("Load");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Null(GameManager.Instance.CurrentSession);
	}

	/// <summary>
	/// No closes the dialog and keeps both saves in the file and on the board. Yes removes the
	/// first save from both.
	/// </summary>
	[Fact]
	public void DeletingASavedGameAsksThenRemovesItFromTheFileAndTheBoard()
	{
		ShowSavedGames("Lono's Lagoon", "Lost Temple");
		Transform dialog = StateManager.GetStateByName("YesNoDialog").transform;

		Row(0).Find("Delete").SendMessage("OnMouseUp");
		Assert.True(dialog.gameObject.active);
		dialog.Find("No").SendMessage("OnMouseUp");
		EngineLoop.Step();
		Assert.False(dialog.gameObject.active);
		Assert.Equal(2, SavedSessions().Count);
		Assert.Equal(new[] { "Game 1", "Game 2" }, Cells("Name"));

		Row(0).Find("Delete").SendMessage("OnMouseUp");
		dialog.Find("Yes").SendMessage("OnMouseUp");
		EngineLoop.Step();
		Assert.Equal("Game 2", ((GameSession)Assert.Single(SavedSessions())).Name);
		Assert.Equal(new[] { "Game 2" }, Cells("Name"));
	}

	/// <summary>
	/// After the shot the ball is slowed to 0.1 forward and given 15 frames of ground contact, so
	/// it rests away from the point 10 behind the flag on z. Load needs a row chosen first, and
	/// Continue works without one. Either way, the loaded session is a new object with the saved
	/// name, the ball where it rested and one score of 1.
	/// </summary>
	[Theory]
	[InlineData("Load")]
	[InlineData("Continue")]
	public void ALoadedGameStartsAtItsSavedHoleWithTheBallWhereItLayAndTheScoreKept(string button)
	{
		GameSession played = Scenes.PlayHole(1);
		GameObject ball = ((TikiPlayer)played.Players[0]).Ball.Model;
		Scenes.Fire();
		EngineLoop.Run(0.5f);
		ball.rigidbody.velocity = ball.transform.forward * 0.1f;
		GameObject ground = Scenes.Make("Ground", null);
		for (int i = 0; i < 15; i++)
		{
			ball.SendMessage("OnCollisionStay", new Collision(ground, Vector3.zero));
			EngineLoop.Step();
		}
		Vector3 rest = ball.transform.position;
		played.Name = "Saved";
		GameManager.Instance.SaveGameData();
		TikiGamePlayManager.Instance.StopPlay();
		OpenSavedGames();

		if (button == "Load")
		{
			Row(0).Find("Hotspot").SendMessage("OnMouseDown");
		}
		Click(button);

		Assert.Equal("Course1Hole7", Application.loadedLevelName);
		GameSession session = GameManager.Instance.CurrentSession;
		Assert.NotSame(played, session);
		Assert.Equal("Saved", session.Name);
		TikiPlayer player = (TikiPlayer)session.Players[0];
		Assert.NotEqual(Scenes.FlagPosition + new Vector3(0, 0, -10), rest);
		Assert.Equal(rest, player.Ball.Model.transform.position);
		Assert.Equal(1, ((Score)Assert.Single(player.ScoreList)).Value);
	}

	/// <summary>
	/// Neither player has shot. After loading, each ball is back at its own starting point, and the
	/// two points differ.
	/// </summary>
	[Fact]
	public void ALoadedGamePutsPlayersWhoHaveNotShotOnTheHoleSideBySideOnItsTee()
	{
		GameSession played = Scenes.PlayHole(2);
		Vector3[] tee = { Player(0).Ball.Model.transform.position, Player(1).Ball.Model.transform.position };
		played.Name = "Saved";
		GameManager.Instance.SaveGameData();
		TikiGamePlayManager.Instance.StopPlay();
		OpenSavedGames();

		Row(0).Find("Hotspot").SendMessage("OnMouseDown");
		Click("Load");

		Assert.Equal("Course1Hole7", Application.loadedLevelName);
		Assert.NotEqual(tee[0], tee[1]);
		Assert.Equal(tee, new[] { Player(0).Ball.Model.transform.position, Player(1).Ball.Model.transform.position });
	}

	/// <summary>
	/// With IsLoadedGame true, StartGameSession loads the level at index 1, Course1Hole1. Otherwise
	/// it loads PlayerConfig.
	/// </summary>
	[Theory]
	[InlineData(true, "Course1Hole1")]
	[InlineData(false, "PlayerConfig")]
	public void StartingASessionLoadsTheCurrentHoleOfALoadedGameAndThePlayerSetUpOtherwise(bool loaded, string scene)
	{
		Scenes.AddBoot();
		EngineLoop.LoadScene("Boot");
		GameSession session = GameManager.Instance.CreateGameSession(1, "Lono's Lagoon");
		session.CurrentLevelIndex = 1;
		GameManager.Instance.SetGameSession(session);
		GameManager.Instance.IsLoadedGame = loaded;
		GameManager.Instance.StartGameSession();
		EngineLoop.Step();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	/// <summary>
	/// With no row chosen, Load leaves the title screen up with no session and IsLoadedGame false.
	/// </summary>
	[Fact]
	public void LoadWithNoSavedGameChosenDoesNothing()
	{
		ShowSavedGames("Lono's Lagoon");
		Click("Load");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Null(GameManager.Instance.CurrentSession);
		Assert.False(GameManager.Instance.IsLoadedGame);
	}

	/// <summary>
	/// No closes the dialog and play goes on with the same session. Yes stops play and removes the
	/// ball model at once, and the next frame loads the title screen with no session.
	/// </summary>
	[Fact]
	public void EndGameAsksThenFinishesTheHoleClearsTheSessionAndShowsTheTitle()
	{
		GameSession session = Scenes.PlayHole(1);
		TikiPlayer player = (TikiPlayer)session.Players[0];
		Transform dialog = Scenes.Dialog("EndGameDialog", null).transform;
		GameObject end = Scenes.Make("End Game", null, typeof(EndGame));
		end.GetComponent<EndGame>().DialogTransform = dialog;
		EngineLoop.Step();

		end.SendMessage("OnMouseUp");
		Assert.True(dialog.gameObject.active);
		dialog.Find("No").SendMessage("OnMouseUp");
		EngineLoop.Step();
		Assert.False(dialog.gameObject.active);
		Assert.True(TikiGamePlayManager.Instance.IsPlaying);
		Assert.Same(session, GameManager.Instance.CurrentSession);

		end.SendMessage("OnMouseUp");
		dialog.Find("Yes").SendMessage("OnMouseUp");
		Assert.False(TikiGamePlayManager.Instance.IsPlaying);
		Assert.Null(player.Ball.Model);
		EngineLoop.Step();
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Null(GameManager.Instance.CurrentSession);
	}
}
