/*
 * Drives the player set-up scene through the GameTest helpers (Scenes, Input, EngineLoop) and
 * checks the game state and on-screen text after each click, key or frame. Most tests call
 * Scenes.OpenPlayerConfig and then click "Players Next" to reach the per-player config state, and
 * they read the session only after that click. Results come back through static managers
 * (StateManager, MaskManager, TextInput.Instance, GameManager.Instance.CurrentSession) and through
 * the guiText or guiTexture of objects found by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player set-up scene: the number of players, each player's name and mask, the course.
/// </summary>
public class PlayerSetupTests : GameTest
{
	/// <summary>
	/// GameObject.Find returns null when no object has that name, so a wrong name fails the test
	/// with a null reference rather than an assertion message.
	/// </summary>
	private static string Shown(string name)
	{
		return GameObject.Find(name).guiText.text;
	}

	/// <summary>
	/// The count starts at 1, and four Up clicks still show 4, so the count is capped at 4; an
	/// uncapped count would show 5. One Down sets the stored count to 3. Three more Downs would
	/// reach 0, but the label stays at 1, so the count cannot go below 1.
	/// </summary>
	[Fact]
	public void PlayerButtonsCountUpAndDownWithinTheBoundsAndShowTheCount()
	{
		Scenes.OpenPlayerConfig();
		Assert.Equal("1", Shown("Player Count"));
		for (int i = 0; i < 4; i++)
		{
			Scenes.Click("Players Up");
		}
		Assert.Equal("4", Shown("Player Count"));
		Scenes.Click("Players Down");
		Assert.Equal(3, NumberOfPlayersManager.NumberOfPlayers);
		for (int i = 0; i < 3; i++)
		{
			Scenes.Click("Players Down");
		}
		Assert.Equal("1", Shown("Player Count"));
	}

	[Fact]
	public void NextAndBackWalkThePlayersSavingEachNameAndMask()
	{
		Scenes.OpenPlayerConfig();
		Scenes.Click("Players Up");
		Scenes.Click("Players Next");
		// Back from the first player returns to the count state. Going Next again must still give
		// exactly two players, so entering the per-player state a second time does not add players
		// twice.
		Scenes.Click("Config Back");
		Assert.Equal("Number of Players", StateManager.GetCurrentState().Name);
		Scenes.Click("Players Next");
		GameSession session = GameManager.Instance.CurrentSession;
		Assert.Equal(2, session.Players.OfType<TikiPlayer>().Count());
		Assert.Equal("Player Config", StateManager.GetCurrentState().Name);
		// With two players the first one is not the last, so the button reads "Next".
		Assert.Equal("Next", Shown("Config Next"));

		// One frame turns the typed "x" into text, giving "Player 1x" from the default "Player 1".
		// Mask Next then moves the choice from mask 0 to 1.
		Input.Type("x");
		EngineLoop.Step();
		Scenes.Click("Mask Next");
		// This Next stores player 1's name and mask, then loads player 2's defaults ("Player 2",
		// mask 0). The label becomes "Finish" because player 2 is the last.
		Scenes.Click("Config Next");
		TikiPlayer first = (TikiPlayer)session.Players[0];
		Assert.Equal(new object[] { "Player 1x", 1 }, new object[] { first.Name, first.MaskId });
		Assert.Equal(new object[] { "Player 2", 0, "Finish" }, new object[] { TextInput.Instance.TextValue, MaskManager.CurrentMaskId, Shown("Config Next") });

		// Back stores player 2's mask 0 and puts player 1's saved name and mask back into the
		// field and the chooser, and the label returns to "Next".
		Scenes.Click("Config Back");
		Assert.Equal(0, ((TikiPlayer)session.Players[1]).MaskId);
		Assert.Equal(new object[] { "Player 1x", 1, "Next" }, new object[] { TextInput.Instance.TextValue, MaskManager.CurrentMaskId, Shown("Config Next") });
		// The first Next passes player 1. The second is Finish on player 2 and leads to course
		// selection.
		Scenes.Click("Config Next");
		Scenes.Click("Config Next");
		Assert.Equal("Course Select", StateManager.GetCurrentState().Name);
	}

	/// <summary>
	/// Typed characters are appended, and backspace and delete both remove the last character. A
	/// held key repeats, and the shown name blinks a trailing "_" that the stored value never
	/// holds.
	/// </summary>
	[Fact]
	public void TypingAppendsDeleteKeysRemoveRepeatingWhileHeldAndTheCursorBlinks()
	{
		Scenes.OpenPlayerConfig();
		Scenes.Click("Players Next");
		List<string> heard = new List<string>();
		// Records every value the field reports, so that the first and the last change can both be
		// checked.
		TextInput.OnTextValueChanged += (sender, value) => heard.Add(value);
		Input.Type("ab");
		EngineLoop.Step();
		Assert.Equal("Player 1ab", heard[0]);

		// Pressing backspace removes one character in the first frame ("Player 1ab" to "Player
		// 1a"). Holding it 0.25 s more repeats once, down to "Player 1".
		Input.SetKey("backspace", true);
		EngineLoop.Step();
		Assert.Equal("Player 1a", TextInput.Instance.TextValue);
		EngineLoop.Run(0.25f);
		Assert.Equal("Player 1", TextInput.Instance.TextValue);
		Input.SetKey("backspace", false);
		Input.SetKey("delete", true);
		EngineLoop.Step();
		Assert.Equal("Player ", TextInput.Instance.TextValue);
		Input.SetKey("delete", false);

		// Over 20 frames the shown text takes exactly two forms, with and without "_", while
		// TextValue stays "Player ".
		HashSet<string> shown = new HashSet<string>();
		for (int i = 0; i < 20; i++)
		{
			EngineLoop.Step();
			shown.Add(Shown("Player Name"));
		}
		Assert.Equal(new[] { "Player ", "Player _" }, shown.OrderBy(s => s));
		Assert.Equal("Player ", heard.Last());
	}

	/// <summary>
	/// Icon texture names begin with the mask id. Next, Next, Back from mask 0 ends on mask 1.
	/// </summary>
	[Fact]
	public void MaskButtonsStepThroughTheMasksAndTheIconShowsTheChosenOne()
	{
		Scenes.OpenPlayerConfig();
		Scenes.Click("Players Next");
		GUITexture icon = GameObject.Find("Mask Icon").guiTexture;
		Assert.Equal("0 normal", icon.texture.name);
		Scenes.Click("Mask Next");
		Scenes.Click("Mask Next");
		Scenes.Click("Mask Back");
		Assert.Equal("1 normal", icon.texture.name);

		// Every emotion and sound of mask 1 maps to an asset named by the id and a word. Sleepy
		// maps to "sleep" and Snore to "snore".
		MaskData mask = MaskManager.GetMaskDataById(1);
		MaskEmotions[] emotions = { MaskEmotions.Normal, MaskEmotions.Hit, MaskEmotions.Frown, MaskEmotions.Smile, MaskEmotions.Sleepy };
		Assert.Equal(new[] { "1 normal", "1 hit", "1 frown", "1 smile", "1 sleep" }, emotions.Select(e => mask.GetTextureByEmotion(e).name));
		MaskSounds[] sounds = { MaskSounds.Hit, MaskSounds.Happy, MaskSounds.Snore };
		Assert.Equal(new[] { "1 hit", "1 happy", "1 snore" }, sounds.Select(s => mask.GetAudioByType(s).name));
	}

	/// <summary>
	/// The click puts the course name into the session description and appends the course's levels
	/// after one level the session already holds. Index 1 is therefore the course's first level,
	/// which the next frame loads. For "testing", the levels are TitleScreen then Course1Hole7, and
	/// index 1 loads Course1Hole7. lastTwo reads the final two level names.
	/// </summary>
	[Theory]
	[InlineData("Lono's Lagoon", 18, "Course1Hole16", "Course1Finish TitleScreen")]
	[InlineData("Lost Temple", 18, "Course2Hole2", "Course2Finish TitleScreen")]
	[InlineData("Fire Mountain", 18, "Course3Hole2", "Course3Finish TitleScreen")]
	[InlineData("testing", 1, "Course1Hole7", "TitleScreen Course1Hole7")]
	[InlineData("new", 0, "TitleScreen", "TitleScreen TitleScreen")]
	public void ACourseButtonAddsTheCourseAndLoadsItsFirstLevel(string course, int holes, string first, string lastTwo)
	{
		Scenes.OpenPlayerConfig();
		Scenes.Click("Players Next");
		Scenes.Click("Config Next");
		Scenes.Click(course);
		GameSession session = GameManager.Instance.CurrentSession;
		Assert.Equal(course, session.Description);
		Assert.Equal(holes, session.Levels.OfType<Hole>().Count());
		Assert.Equal(lastTwo, string.Join(" ", session.Levels.Cast<Level>().Skip(session.Levels.Count - 2).Select(l => l.UnityName)));
		Assert.Equal(1, session.CurrentLevelIndex);
		EngineLoop.Step();
		Assert.Equal(first, Application.loadedLevelName);
	}

	/// <summary>
	/// Each "|" separates one frame of typing. "&gt;" is dropped with the list "&lt;,&gt;", and "z"
	/// with "q,,z". "Q" passes the list "q" unless case is ignored, and a tab adds nothing. With
	/// Limit 3.9, "abc" fits and d, e and f are all dropped, so three characters are the most the
	/// field holds.
	/// </summary>
	[Theory]
	[InlineData("<,>", false, ">", "")]
	[InlineData("q,,z", false, "z", "")]
	[InlineData("q", false, "Q", "Q")]
	[InlineData("q", true, "Q", "")]
	[InlineData("", false, "\t", "")]
	[InlineData("", false, "abc|d|e|f", "abc")]
	public void TheNameFieldSkipsIgnoredInputAndStopsAtItsLimit(string ignored, bool ignoreCase, string frames, string expected)
	{
		TextInput input = Scenes.NameInput(null);
		input.CharacterIgnoreList = ignored;
		input.IgnoreCharacterFilterCase = ignoreCase;
		input.Limit = 3.9f;
		EngineLoop.Step();
		foreach (string typed in frames.Split('|'))
		{
			Input.Type(typed);
			EngineLoop.Step();
		}
		Assert.Equal(expected, input.TextValue);
	}

	/// <summary>
	/// Back from mask 0 wraps to 8 and Next from 8 wraps to 0, so the ids run 0 to 8. Setting 12
	/// clamps to 8, as the icon shows, and -3 clamps to 0. AssignMask takes 4 but ignores 9 and -1,
	/// so the player keeps 4.
	/// </summary>
	[Fact]
	public void MaskChoiceWrapsAtBothEndsClampsItsIdAndAssignIgnoresAnIdOutOfRange()
	{
		Scenes.OpenPlayerConfig();
		Scenes.Click("Players Next");
		Scenes.Click("Mask Back");
		Assert.Equal(8, MaskManager.CurrentMaskId);
		Scenes.Click("Mask Next");
		Assert.Equal(0, MaskManager.CurrentMaskId);
		MaskManager.CurrentMaskId = 12;
		Assert.Equal("8 normal", GameObject.Find("Mask Icon").guiTexture.texture.name);
		MaskManager.CurrentMaskId = -3;
		Assert.Equal(0, MaskManager.CurrentMaskId);

		TikiPlayer player = (TikiPlayer)GameManager.Instance.CurrentSession.CurrentPlayer;
		MaskManager.AssignMask(player, 4);
		MaskManager.AssignMask(player, 9);
		MaskManager.AssignMask(player, -1);
		Assert.Equal(4, player.MaskId);
	}

	/// <summary>
	/// With "Nowhere" no level is added: the session keeps its single level, and the scene stays
	/// PlayerConfig because nothing loads.
	/// </summary>
	[Fact]
	public void AnUnknownCourseAddsNothingAnEmptyOneOnlyMovesOnAndTheLastLevelLoadsNothing()
	{
		Scenes.OpenPlayerConfig();
		Scenes.Click("Players Next");
		Scenes.Click("Config Next");
		GameSession session = GameManager.Instance.CurrentSession;
		GameObject.Find("new").GetComponent<MouseLoadNextLevel>().CourseName = "Nowhere";
		Scenes.Click("new");
		EngineLoop.Step();
		Assert.Single(session.Levels);
		Assert.Equal("PlayerConfig", Application.loadedLevelName);

		// The test appends the "testing" levels itself, making two, and gives player 1 a ball
		// model.
		session.Levels.AddRange(GameManager.Instance.LoadedLevelManager.CreateLevels("testing"));
		TikiPlayer player = (TikiPlayer)session.Players[0];
		player.Ball.Model = Scenes.Make("Ball", null, typeof(GolfBallReplayTarget));
		// With an empty name nothing is appended and the count stays 2. The click still clears the
		// ball model and moves the index to 1, so the next frame loads Course1Hole7.
		GameObject.Find("new").GetComponent<MouseLoadNextLevel>().CourseName = "";
		Scenes.Click("new");
		Assert.Equal(2, session.Levels.Count);
		Assert.Null(player.Ball.Model);
		Assert.Equal(1, session.CurrentLevelIndex);
		EngineLoop.Step();
		Assert.Equal("Course1Hole7", Application.loadedLevelName);
	}
}
