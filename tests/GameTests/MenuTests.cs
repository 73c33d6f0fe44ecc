/*
 * Checks the menu-side pieces. Scenes.Load and Scenes.Menu build objects through a factory and
 * hand back the one the test needs. The tests cover the scene fader, textures that fade in colour
 * and sound, the state manager and its timer and click triggers, title and splash states, buttons
 * and click scripts, the title text and aspect scaling, starting and quitting a game, and the
 * tween curves. Each test advances the engine with Step or Run and reads alpha, volume, active
 * flags, the current state and the loaded level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TheSceneFadesInWithItsAudioThenFadesOutAndLoadsTheNextLevel()
	{
		AudioSource music = null;
		SceneFader fader = Scenes.Load(() =>
		{
			music = Scenes.Audio("Music");
			SceneFader built = Scenes.Fader();
			built.FadeOnStart = built.DisableCoverOnFinish = built.FadeSceneAudio = true;
			built.FadeType = TweeningTypes.EaseInQuadratic;
			// Nothing changes for the first 0.5 seconds, so the cover is still fully opaque and
			// the music at half volume.
			built.FadeDelay = 0.5f;
			built.EndVolume = 1;
			built.FadeAudioList = "Music";
			built.gameObject.AddComponent<FadeOutNextLevel>().NextLevelName = "Menu";
			return built;
		});
		List<string> events = new List<string>();
		fader.SceneFadeBegin += (sender, time) => events.Add("begin");
		fader.SceneFadeEnd += (sender, time) => events.Add("end");
		GUITexture cover = fader.TargetGUITexture;

		EngineLoop.Run(0.5f);
		Assert.True(cover.enabled);
		Assert.Equal(1, cover.color.a);
		Assert.Equal(0.5f, music.volume, 0.05f);
		EngineLoop.Run(0.5f);
		// Half a second into the fade EaseInQuadratic has covered 0.5² = 0.25 of the change,
		// leaving alpha at 0.75.
		Assert.Equal(0.75f, cover.color.a, 0.03f);
		EngineLoop.Run(0.6f);
		// Once the fade in ends, the cover is disabled, begin and end have fired once each and the
		// music is at its end volume of 1.
		Assert.False(cover.enabled);
		Assert.Equal(new[] { "begin", "end" }, events);
		Assert.Equal(1, music.volume);

		// The fade out runs in the other direction: at its halfway point alpha is back up to 0.25.
		// When it ends the music is silent, the events have doubled and "Menu" is loaded.
		EngineLoop.Run(3.96f);
		Assert.True(cover.enabled);
		Assert.Equal(0.25f, cover.color.a, 0.03f);
		EngineLoop.Run(0.6f);
		Assert.Equal(0, music.volume);
		Assert.Equal(new[] { "begin", "end", "begin", "end" }, events);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void AFadeOfNoDurationEndsAtOnceOnItsEndColour()
	{
		SceneFader fader = Scenes.Load(() => Scenes.Fader());
		int ended = 0;
		fader.SceneFadeEnd += (sender, time) => ended++;
		// With a duration of 0 the fade must end within one step, on its end colour and with one
		// end event.
		fader.FadeDuration = 0;
		EngineLoop.Step();

		fader.Fade(FadeDirections.Forward);
		EngineLoop.Step();
		Assert.Equal(1, ended);
		Assert.Equal(Color.clear, fader.TargetGUITexture.color);
	}

	[Theory]
	[InlineData(FadeTexture.FadeModes.ToOpaque, FadeTexture.AudioFadeModes.FadeIn, 0, 0.5f, false)]
	[InlineData(FadeTexture.FadeModes.ToOpaque, FadeTexture.AudioFadeModes.FadeIn, 0, 0.5f, true)]
	[InlineData(FadeTexture.FadeModes.ToTransparent, FadeTexture.AudioFadeModes.FadeOut, 0.5f, 0, false)]
	public void ATextureFadesInItsColourThenHidesAndLoadsItsLevel(FadeTexture.FadeModes mode, FadeTexture.AudioFadeModes audio, float from, float to, bool playing)
	{
		FadeTexture fade = Scenes.Load(() =>
		{
			TestScript test = new GameObject("Test").AddComponent<TestScript>();
			FadeTexture built = Scenes.TextureFade();
			built.FadeMode = mode;
			built.AudioFadeMode = audio;
			// Only the transparent case starts by itself; the opaque cases give the TestScript the
			// fading object as its target.
			built.FadeOnStart = mode == FadeTexture.FadeModes.ToTransparent;
			test.Target = built.FadeOnStart ? new GameObject("Other") : built.gameObject;
			// A clip that is already playing must give the same result as one that is not.
			if (playing)
			{
				built.AudioClip.Play();
			}
			return built;
		});
		GUITexture texture = fade.Texture;

		EngineLoop.Run(0.5f);
		// During the delay the colour holds its start alpha and the volume is twice that alpha.
		Assert.Equal(new Color(1, 0.5f, 0, from), texture.color);
		Assert.Equal(from * 2, fade.AudioClip.volume);
		EngineLoop.Run(0.5f);
		// Halfway through, alpha is about 0.25 and volume about 0.5 in both directions. At the end
		// the texture and sound stay on only when fading to opaque, and "Menu" loads either way.
		Assert.Equal(0.25f, texture.color.a, 0.02f);
		Assert.Equal(0.5f, fade.AudioClip.volume, 0.04f);
		EngineLoop.Run(0.6f);
		Assert.Equal(to, texture.color.a);
		Assert.Equal(to == 0.5f, texture.gameObject.active);
		Assert.Equal(to == 0.5f, fade.AudioClip.isPlaying);
		Assert.Equal(to * 2, fade.AudioClip.volume);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ATimerThenAClickSwitchTheMenuStatesAndOthersShowBeside()
	{
		State main = null;
		StateMouseDownTrigger credits = Scenes.Load(() =>
		{
			StateTimer timer = new GameObject("Menu").AddComponent<StateTimer>();
			timer.StateName = "Main Menu";
			main = Scenes.State<State>("Main Menu");
			Scenes.State<State>("Credits");
			Scenes.State<State>("Help");
			StateMouseDownTrigger trigger = Scenes.Button(main.transform).gameObject.AddComponent<StateMouseDownTrigger>();
			trigger.StateName = "Credits";
			return trigger;
		});

		EngineLoop.Step();
		State other = StateManager.GetStateByName("Credits"), help = StateManager.GetStateByName("Help");
		// States start inactive, and the timer makes "Main Menu" current after about a second.
		Assert.False(main.gameObject.active || credits.gameObject.active || other.gameObject.active);
		EngineLoop.Run(1.1f);
		Assert.Same(main, StateManager.GetCurrentState());

		credits.SendMessage("OnMouseDown");
		// Enabling another state shows it beside the current one without taking its place, and
		// disabling it hides it again.
		StateManager.EnableState("Help");
		Assert.Equal("Credits", StateManager.GetCurrentState().Name);
		Assert.False(main.gameObject.active);
		Assert.True(other.gameObject.active && help.gameObject.active);
		StateManager.DisableState("Help");
		Assert.False(help.gameObject.active);
	}

	[Fact]
	public void TitleAndSplashStatesGrowAndFadeInTheSplashLeavesAndButtonsReset()
	{
		TikiScaleAndFadeTitleState title = null;
		Button button = null;
		GUIText caption = null;
		TikiScaleAndFadeOutState splash = Scenes.Load(() =>
		{
			title = Scenes.State<TikiScaleAndFadeTitleState>("Title");
			button = Scenes.Button(title.transform);
			caption = new GameObject("Caption").AddComponent<GUIText>();
			caption.transform.parent = title.transform;
			TikiScaleAndFadeOutState built = Scenes.State<TikiScaleAndFadeOutState>("Splash");
			built.StayOnScreen = 0.5f;
			return built;
		});
		EngineLoop.Step();
		StateManager.SetState("Title");
		StateManager.EnableState("Splash");
		// A title state starts from zero scale.
		Assert.Equal(0, title.transform.localScale.x, 0.01f);

		EngineLoop.Step();
		button.SendMessage("OnMouseEnter");
		Assert.Same(button.HoverTexture, button.guiTexture.texture);
		// After 1.3 seconds the title and splash are at full scale, the button half transparent
		// and the caption opaque.
		EngineLoop.Run(1.3f);
		Assert.Equal(1, title.transform.localScale.x, 0.01f);
		Assert.Equal(1, splash.transform.localScale.y, 0.01f);
		Assert.Equal(0.5f, button.guiTexture.color.a, 0.01f);
		Assert.Equal(1, caption.material.color.a, 0.01f);

		StateManager.SetState("Title");
		// Entering the state again puts the button back on its normal texture, and the splash,
		// which stays 0.5 seconds, is gone a second later.
		Assert.Same(button.NormalTexture, button.guiTexture.texture);
		EngineLoop.Run(1);
		Assert.False(splash.gameObject.active || splash.StateEnabled);
	}

	[Fact]
	public void ClicksSendTheirMethodToTheTargetAndLoadTheirLevel()
	{
		Button button = Scenes.Load(() => Scenes.Button(null));
		MouseTrigger trigger = button.gameObject.AddComponent<MouseTrigger>();
		trigger.TargetScript = button;
		trigger.MethodName = "OnMouseEnter";
		button.gameObject.AddComponent<CSLoadLevel>().LevelName = "Course Select";

		// The mouse trigger calls OnMouseEnter on the button, which shows its hover texture. The
		// level load only happens on the next step.
		button.SendMessage("OnMouseDown");
		Assert.Same(button.HoverTexture, button.guiTexture.texture);
		EngineLoop.Step();
		Assert.Equal("Course Select", Application.loadedLevelName);
	}

	[Fact]
	public void TheTitleShowsNameAndVersionKeepsFourByThreeAndShowsTheCursor()
	{
		GUIText text = Scenes.Menu(() =>
		{
			GameObject title = new GameObject("Title");
			title.AddComponent<KeepProportion>();
			title.AddComponent<ShowMouseCursor>();
			// The assignment returns the GUIText, so the factory hands the test the same text
			// DisplayGameTitle writes to.
			return title.AddComponent<DisplayGameTitle>().Text = title.AddComponent<GUIText>();
		});
		Screen.showCursor = false;
		// The expected x scale holds for a screen 600 high.
		Screen.height = 600;
		EngineLoop.Step();

		Assert.Equal("My Game v1.0.0.0", text.text);
		Assert.Equal(new Vector3(0.78125f, 1, 1), text.transform.localScale);
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void NewGameFadesOutThenStartsANewSessionAtPlayerSetUp()
	{
		SceneFader fader = null;
		StartNewGame newGame = Scenes.Menu(() =>
		{
			fader = Scenes.Fader();
			return new GameObject("New Game").AddComponent<StartNewGame>();
		});
		newGame.NumberOfPlayers = 3;
		EngineLoop.Step();

		newGame.SendMessage("OnMouseDown");
		GameSession seen = null;
		// Attached between the two clicks, so it sees whichever session exists when the fade ends.
		// A different one from the final session means the second click started another game.
		fader.SceneFadeEnd += (sender, time) => seen = GameManager.Instance.CurrentSession;
		newGame.SendMessage("OnMouseDown");
		// The session is only created once the fade has finished, between 0.9 and 1.1 seconds.
		EngineLoop.Run(0.9f);
		Assert.Null(GameManager.Instance.CurrentSession);
		EngineLoop.Run(0.2f);
		GameSession session = GameManager.Instance.CurrentSession;
		Assert.True(seen == null || seen == session, "a second session was started");
		Assert.Equal(3, session.Players.Count);
		Assert.Equal("TitleScreen", session.CurrentLevel.UnityName);
		Assert.Equal(DateTime.Now, session.LastPlayedDate, TimeSpan.FromMinutes(1));
		Assert.Equal(Color.black, fader.TargetGUITexture.color);
		Assert.Equal("PlayerConfig", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(typeof(QuitGame), "OnMouseUp")]
	[InlineData(typeof(QuitScript), "OnMouseDown")]
	public void QuittingClearsSessionAndDocumentSoTheNextStartInitializesAgain(Type script, string click)
	{
		GameObject quit = Scenes.Menu(() => new GameObject("Quit"));
		quit.AddComponent(script);
		// A session must exist so the quit can be seen clearing it.
		GameManager.Instance.SetGameSession(GameManager.Instance.CreateGameSession(1, "new"));

		quit.SendMessage(click);
		Assert.True(EngineLoop.HasQuit);
		Assert.Null(GameManager.Instance.CurrentSession);
		Assert.Null(DocumentManager.CurrentDocument);
		Assert.False(GameManager.IsInitialized);

		// Booting again after the quit must rebuild the document, proving the initialized flag
		// really was reset.
		EngineLoop.LoadScene("Boot");
		EngineLoop.Step();
		Assert.NotNull(DocumentManager.CurrentDocument);
		Assert.Equal("Dralebex", Application.loadedLevelName);
	}

	[Fact]
	public void BadStateRegistrationsThrowAndUnknownNamesAreIgnored()
	{
		State menu = Scenes.Load(() => Scenes.State<State>("Menu"));
		EngineLoop.Step();
		StateManager.SetState("Menu");

		// A null state, an empty name and a second registration of the same state or name each
		// throw. Unknown names passed to SetState, DisableState or EnableState leave the current
		// state as it was.
		Assert.Throws<ArgumentNullException>(() => StateManager.RegisterState(null));
		Assert.Throws<InvalidOperationException>(() => StateManager.RegisterState(Scenes.State<State>("")));
		Assert.Throws<ArgumentException>(() => StateManager.RegisterState(menu));
		Assert.Throws<ArgumentException>(() => StateManager.RegisterState(Scenes.State<State>("Menu")));
		StateManager.SetState("Nowhere");
		StateManager.DisableState("Nowhere");
		StateManager.EnableState("Nowhere");
		Assert.Same(menu, StateManager.GetCurrentState());
		Assert.True(menu.gameObject.active);
	}

	[Fact]
	public void EmptyStateLevelAndMethodNamesDoNothing()
	{
		Button button = Scenes.Load(() => Scenes.Button(Scenes.State<State>("Menu").transform));
		// Each component is left with an empty state, level, target or method name. A click must
		// then change no state, set no texture and load no level.
		button.gameObject.AddComponent<StateMouseDownTrigger>();
		button.gameObject.AddComponent<StateTimer>().TriggerTime = 0;
		button.gameObject.AddComponent<CSLoadLevel>();
		button.gameObject.AddComponent<MouseTrigger>().TargetScript = button;
		button.gameObject.AddComponent<MouseTrigger>().MethodName = "OnMouseEnter";
		EngineLoop.Step();
		StateManager.SetState("Menu");

		button.SendMessage("OnMouseDown");
		EngineLoop.Step();
		Assert.Equal("Menu", StateManager.GetCurrentState().Name);
		Assert.Null(button.guiTexture.texture);
		Assert.Equal("Scene", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(TweeningTypes.Linear, 0.5f)]
	[InlineData(TweeningTypes.EaseInQuadratic, 0.25f)]
	[InlineData(TweeningTypes.EaseOutQuadratic, 0.75f)]
	[InlineData(TweeningTypes.EaseInOutQuadratic, 0.5f)]
	[InlineData(TweeningTypes.EaseInCubic, 0.125f)]
	[InlineData(TweeningTypes.EaseOutCubic, 0.875f)]
	[InlineData(TweeningTypes.EaseInOutCubic, 0.5f)]
	[InlineData(TweeningTypes.EaseInQuartric, 0.0625f)]
	[InlineData(TweeningTypes.EaseOutQuartric, 0.9375f)]
	[InlineData(TweeningTypes.EaseInOutQuartric, 0.5f)]
	[InlineData(TweeningTypes.EaseInQuintic, 0.03125f)]
	[InlineData(TweeningTypes.EaseOutQuintic, 0.96875f)]
	[InlineData(TweeningTypes.EaseInOutQuintic, 0.5f)]
	[InlineData(TweeningTypes.EaseInSinusoidal, 0.29289f)]
	[InlineData(TweeningTypes.EaseOutSinusoidal, 0.70711f)]
	[InlineData(TweeningTypes.EaseInOutSinusoidal, 0.5f)]
	[InlineData(TweeningTypes.EaseInExponential, 0.03125f)]
	[InlineData(TweeningTypes.EaseOutExponential, 0.96875f)]
	[InlineData(TweeningTypes.EaseInOutExponential, 0.5f)]
	[InlineData(TweeningTypes.EaseInCircular, 0.13397f)]
	[InlineData(TweeningTypes.EaseOutCircular, 0.86603f)]
	[InlineData(TweeningTypes.EaseInOutCircular, 0.5f)]
	public void CurvesStartAtTheirOffsetPassTheirMiddleAndEndExactly(TweeningTypes type, float middle)
	{
		// With start 1, change 2 and duration 4, the start is checked only to 0.005, the end must
		// be exactly 3, and the middle is 1 + 2 × the curve's value at half time. That value is
		// 0.5² = 0.25 for quadratic in, 1 - cos 45° ≈ 0.29289 for sinusoidal in, 2^-5 = 0.03125
		// for exponential in, and 1 - √0.75 ≈ 0.13397 for circular in. Out curves mirror these,
		// and in-out curves give 0.5.
		Assert.Equal(1, Tweening.Tween(type, 0, 1, 2, 4), 0.005f);
		Assert.Equal(1 + 2 * middle, Tweening.Tween(type, 2, 1, 2, 4), 0.0001f);
		Assert.Equal(3, Tweening.Tween(type, 4, 1, 2, 4));
	}
}
