using System;
using UnityEngine;

/// <summary>
/// The objects the game's scenes would hold, built in code as the host's part.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The boot object: the six managers, the given behaviours beside them, then GameManager with
	/// the managers set in its fields (its Awake runs after theirs).
	/// </summary>
	public static GameManager Boot(bool testMode = false, params Type[] beside)
	{
		GameObject boot = new GameObject("Game Manager");
		MonoBehaviour data = boot.AddComponent<TikiGameDataManager>();
		MonoBehaviour initializer = boot.AddComponent<TikiGameInitializer>();
		MonoBehaviour levels = boot.AddComponent<TikiLevelManager>();
		MonoBehaviour play = boot.AddComponent<TikiGamePlayManager>();
		MonoBehaviour sessions = boot.AddComponent<TikiGameSessionManager>();
		MonoBehaviour players = boot.AddComponent<TikiPlayerManager>();
		foreach (Type type in beside)
		{
			boot.AddComponent(type);
		}
		GameManager manager = boot.AddComponent<GameManager>();
		manager.TestMode = testMode;
		manager.GameDataManager = data;
		manager.GameInitializer = initializer;
		manager.LevelManager = levels;
		manager.GamePlayManager = play;
		manager.GameSessionManager = sessions;
		manager.PlayerManager = players;
		return manager;
	}

	/// <summary>
	/// A named object with the given components, under parent when there is one.
	/// </summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
		{
			gameObject.transform.parent = parent;
		}
		foreach (Type type in components)
		{
			gameObject.AddComponent(type);
		}
		return gameObject;
	}

	#region Hole scene

	/// <summary>
	/// Where the "testing" course's only hole (Course1Hole7) has its flag: 10 ahead of its start.
	/// </summary>
	public static readonly Vector3 FlagPosition = new Vector3(45.33625f, 33f, 157f);

	/// <summary>
	/// The GolfBallNormal prefab, as the project's assets hold it.
	/// </summary>
	public static GameObject BallPrefab()
	{
		GameObject ball = Make("GolfBallNormal", null, typeof(Rigidbody), typeof(SphereCollider), typeof(GolfBallEvents),
			typeof(MouseLook), typeof(GolfBallReplayTarget), typeof(ParticleEmitter));
		ball.GetComponent<GolfBallReplayTarget>().RegisterOnStart = false;
		Make("ball", ball.transform, typeof(MeshRenderer), typeof(AudioSource), typeof(SpinBall));
		Make("mask", ball.transform, typeof(MeshRenderer), typeof(BillboardMask)).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Make("ballShadow", Make("shadow", ball.transform).transform);
		Make("guide", ball.transform);
		Make("ghost", ball.transform);
		Make("flames", ball.transform, typeof(TrailRenderer)).GetComponent<TrailRenderer>().enabled = false;
		Make("SuperBounce", ball.transform);
		EngineLoop.MakePrefab(ball);
		return ball;
	}

	/// <summary>
	/// A mask's textures and sounds, each named after what it is.
	/// </summary>
	public static MaskData Mask(int id)
	{
		MaskData mask = Make("Mask " + id, null, typeof(MaskData)).GetComponent<MaskData>();
		mask.MaskId = id;
		mask.NormalTexture = new Texture2D(1, 1) { name = id + " normal" };
		mask.HitTexture = new Texture2D(1, 1) { name = id + " hit" };
		mask.FrownTexture = new Texture2D(1, 1) { name = id + " frown" };
		mask.SmileTexture = new Texture2D(1, 1) { name = id + " smile" };
		mask.SleepTexture = new Texture2D(1, 1) { name = id + " sleep" };
		mask.BallTexture = new Texture2D(1, 1) { name = id + " ball" };
		mask.HitAudio = new AudioClip { name = id + " hit" };
		mask.HappyAudio = new AudioClip { name = id + " happy" };
		mask.SnoreAudio = new AudioClip { name = id + " snore" };
		return mask;
	}

	/// <summary>
	/// A hole scene as the game looks it up: the masks, the mask manager on an object of its own
	/// that wakes before the Game Manager, the boot object with the fader, replay and audio managers
	/// beside it, the level GUI and its states (the gem bonus texts, the score sheet, the replay's
	/// skip button), the M-key dialog, the registered sounds, the hole number texts, the main and
	/// guide cameras and the flag.
	/// </summary>
	public static void Hole(GameObject ballPrefab)
	{
		for (int id = 0; id < 9; id++)
		{
			Mask(id);
		}
		MaskManager masks = Make("Mask Manager", null, typeof(MaskManager)).GetComponent<MaskManager>();
		GameManager manager = Boot(false, typeof(SceneFader), typeof(ReplayManager), typeof(AudioManager));
		manager.GetComponent<TikiLevelManager>().GolfBallNormal = ballPrefab;
		manager.GetComponent<SceneFader>().TargetGUITexture = Make("Cover", null, typeof(GUITexture)).guiTexture;
		manager.GetComponent<SceneFader>().EndColor = new Color(0, 0, 0, 1);

		GameObject gui = Make("Level GUI", null, typeof(RegisterLevelGUI));
		GameObject hud = Make("HUD", State("Game Play", gui.transform).transform);
		foreach (string text in new[] { "Par Value", "Player Score", "Player Name" })
		{
			Make(text, hud.transform, typeof(GUIText));
		}
		Make("Gem Count", Make("Gem Group", hud.transform).transform, typeof(GUIText));
		Make("Power Meter", hud.transform);
		Make("Camera Icon", hud.transform, typeof(GUITexture));
		Make("Skip Level", hud.transform, typeof(SkipLevel));
		masks.MaskIcon = Make("Mask Icon", hud.transform, typeof(GUITexture)).guiTexture;
		foreach (string state in new[] { "Game Menu", "Score Sheet", "Fly Over", "Replay", "Replay Graphic", "Hole In One" })
		{
			State(state, gui.transform);
		}
		Transform gemBonus = State("Gem Bonus", gui.transform).transform;
		Make("Bonus Player Name", gemBonus, typeof(GUIText), typeof(RegisterGemBonusPlayerName));
		Make("Bonus Value", gemBonus, typeof(GUIText), typeof(RegisterGemBonusValue));
		ScoreSheet(gui.transform.Find("Score Sheet"));
		Make("Skip Replay", gui.transform.Find("Replay"), typeof(SkipReplay));
		Make("Continue", gui.transform.Find("Game Menu"), typeof(ReturnToGame));
		Make("Skip", gui.transform.Find("Fly Over"), typeof(SkipFlyOver));
		DialogOpenScript dialog = Make("Dialog", null, typeof(DialogOpenScript)).GetComponent<DialogOpenScript>();
		dialog.DialogTexture = Make("Dialog Texture", dialog.transform, typeof(GUITexture));
		dialog.Select = Make("Select", dialog.transform);
		dialog.Quit = Make("Quit", dialog.transform);
		dialog.Resume = Make("Resume", dialog.transform, typeof(DialogCloseScript));
		DialogCloseScript close = dialog.Resume.GetComponent<DialogCloseScript>();
		close.DialogTexture = dialog.DialogTexture;
		close.Select = dialog.Select;
		close.Quit = dialog.Quit;
		close.Resume = dialog.Resume;
		foreach (string sound in new[] { "Put Shot", "Mid Shot", "Speed Shot", "Ball Redrop", "Ball Splash", "Hole Par", "Cheer 1" })
		{
			Sound(sound);
		}
		Make("Hole Number", null, typeof(GUIText), typeof(RegisterHoleNumber));
		Make("Hole Number Stroke", null, typeof(GUIText), typeof(RegisterHoleNumber)).GetComponent<RegisterHoleNumber>().IsStroke = true;

		Make("Main Camera", null, typeof(Camera), typeof(PathManager), typeof(SmoothFollow), typeof(MotionBlur), typeof(RegisterMainCamera));
		Make("Guide Camera", null, typeof(Camera), typeof(RegisterGuideCamera));
		GameObject flag = Make("Flag", null, typeof(HoleTarget), typeof(HoleReplayTarget), typeof(RegisterHole));
		flag.transform.position = FlagPosition;
		Make("target", flag.transform, typeof(Rotater)).GetComponent<Rotater>().RotateOnStart = false;
		Make("guide", flag.transform);
		Make("burst", Make("effects", flag.transform).transform, typeof(ParticleEmitter));
	}

	/// <summary>
	/// The score sheet in its state: the calculator, its data with the label it copies, its top,
	/// row and bottom tiles, and the button to the next hole.
	/// </summary>
	public static void ScoreSheet(Transform state)
	{
		state.gameObject.AddComponent<ScoreSheetCalculator>();
		Make("Dynamic Label", Make("Data", state, typeof(RegisterScoreSheetData)).transform, typeof(GUIText));
		Transform objects = Make("Objects", state, typeof(RegisterScoreSheetObjects)).transform;
		Make("Score Sheet Top", objects);
		Make("Score Sheet Row", objects);
		Make("Par Total", Make("Score Sheet Bottom", objects).transform, typeof(GUIText));
		Make("Next Hole", state, typeof(LoadNextHole));
	}

	/// <summary>
	/// Fire1 held for one frame: the aiming player shoots.
	/// </summary>
	public static void Fire()
	{
		Input.SetButton("Fire1", true);
		EngineLoop.Step();
		Input.SetButton("Fire1", false);
	}

	/// <summary>
	/// The aiming player putts softly (1 a second) at the flag 10 ahead, and the ball drops in after
	/// that many seconds.
	/// </summary>
	public static void SinkPutt(GameObject ball, float seconds = 10f)
	{
		Fire();
		EngineLoop.Run(seconds);
		GameObject.Find("Flag").SendMessage("OnTriggerEnter", ball.collider);
	}

	/// <summary>
	/// A state object under the parent, as the level GUI holds it.
	/// </summary>
	public static GameObject State(string name, Transform parent)
	{
		GameObject state = Make(name, parent, typeof(State));
		state.GetComponent<State>().Name = name;
		return state;
	}

	/// <summary>
	/// A sound the game plays by name: a playing AudioSource at that volume, which
	/// AudioSourceRegister registers under the name at Start.
	/// </summary>
	public static AudioSource Sound(string name, float volume = 1)
	{
		AudioSourceRegister register = Make(name, null, typeof(AudioSource), typeof(AudioSourceRegister)).GetComponent<AudioSourceRegister>();
		register.TargetAudioSource = register.audio;
		register.RegisteredName = name;
		register.audio.volume = volume;
		register.audio.Play();
		return register.audio;
	}

	/// <summary>
	/// A particle effect prefab, as the project's assets hold it.
	/// </summary>
	public static Transform Effect(string name)
	{
		GameObject effect = Make(name, null, typeof(ParticleEmitter));
		EngineLoop.MakePrefab(effect);
		return effect.transform;
	}

	/// <summary>
	/// Boots, makes a "testing" session with that many players (player i wearing mask i), loads
	/// its hole through GameManager.LoadLevel and, unless told not to, skips the fly-over and waits
	/// until the first player aims.
	/// </summary>
	public static GameSession PlayHole(int players, bool skipFlyOver = true)
	{
		GameObject ballPrefab = BallPrefab();
		AddBoot();
		EngineLoop.AddScene("Course1Hole7", () => Hole(ballPrefab));
		EngineLoop.LoadScene("Boot");
		GameSession session = GameManager.Instance.CreateGameSession(players, "testing");
		for (int i = 0; i < players; i++)
		{
			MaskManager.AssignMask((TikiPlayer)session.Players[i], i);
		}
		GameManager.Instance.SetGameSession(session);
		GameManager.Instance.LoadLevel(session.CurrentLevel);
		EngineLoop.Step();
		EngineLoop.Step();
		if (skipFlyOver)
		{
			TikiGamePlayManager.Instance.SkipFlyOver();
			EngineLoop.Run(1.1f);
		}
		return session;
	}

	#endregion

	#region Player set-up scene

	/// <summary>
	/// The player set-up scene: the masks, the boot object with the mask manager beside it, the
	/// states "Number of Players", "Player Config" and "Course Select" with their buttons (a course
	/// button per course name), and a timer that shows the first state once the states registered.
	/// </summary>
	public static void PlayerConfig()
	{
		for (int id = 0; id < 9; id++)
		{
			Mask(id);
		}
		GameManager manager = Boot(false, typeof(MaskManager));
		Transform number = State("Number of Players", null).transform;
		NumberOfPlayersManager count = Make("Player Count", number, typeof(GUIText), typeof(NumberOfPlayersManager)).GetComponent<NumberOfPlayersManager>();
		count.Text = count.guiText;
		count.MaximumPlayers = 4;
		Make("Players Up", number, typeof(SetNumberOfPlayers)).GetComponent<SetNumberOfPlayers>().IncrementType = IncrementTypes.Increment;
		Make("Players Down", number, typeof(SetNumberOfPlayers)).GetComponent<SetNumberOfPlayers>().IncrementType = IncrementTypes.Decrement;
		Make("Players Next", number, typeof(NextCreatePlayers)).GetComponent<NextCreatePlayers>().StateName = "Player Config";

		GameObject config = State("Player Config", null);
		config.AddComponent<PlayerConfigManager>().NextText = Make("Config Next", config.transform, typeof(GUIText), typeof(ConfigurePlayer)).guiText;
		Make("Config Back", config.transform, typeof(ConfigurePlayer)).GetComponent<ConfigurePlayer>().ConfigureDirection = StateDirections.Back;
		NameInput(config.transform);
		manager.GetComponent<MaskManager>().MaskIcon = Make("Mask Icon", config.transform, typeof(GUITexture)).guiTexture;
		Make("Mask Next", config.transform, typeof(SelectMask));
		Make("Mask Back", config.transform, typeof(SelectMask)).GetComponent<SelectMask>().Reverse = true;

		Transform courses = State("Course Select", null).transform;
		foreach (string course in new[] { "Lono's Lagoon", "Lost Temple", "Fire Mountain", "testing", "new" })
		{
			Make(course, courses, typeof(MouseLoadNextLevel)).GetComponent<MouseLoadNextLevel>().CourseName = course;
		}
		StateTimer intro = Make("Intro", null, typeof(StateTimer)).GetComponent<StateTimer>();
		intro.StateName = "Number of Players";
		intro.TriggerTime = 0;
	}

	/// <summary>
	/// The name field: a GUIText showing a TextInput limited to 10 characters.
	/// </summary>
	public static TextInput NameInput(Transform parent)
	{
		TextInput input = Make("Player Name", parent, typeof(GUIText), typeof(TextInput)).GetComponent<TextInput>();
		input.Text = input.guiText;
		input.LimitType = TextLimitTypes.CharacterCount;
		input.Limit = 10;
		return input;
	}

	/// <summary>
	/// Boots, starts a new game as the title screen does (the session manager loads
	/// "PlayerConfig") and runs the set-up scene's first frame.
	/// </summary>
	public static void OpenPlayerConfig()
	{
		AddBoot();
		EngineLoop.AddScene("PlayerConfig", PlayerConfig);
		EngineLoop.LoadScene("Boot");
		EngineLoop.Step();
		GameManager.Instance.SetGameSession(GameManager.Instance.CreateGameSession(1, "new"));
		GameManager.Instance.StartGameSession();
		EngineLoop.Step();
		EngineLoop.Step();
	}

	/// <summary>
	/// A click on the active object of that name.
	/// </summary>
	public static void Click(string name)
	{
		GameObject.Find(name).SendMessage("OnMouseDown");
	}

	#endregion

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

	/// <summary>
	/// A course's finish scene: the boot object with the ball prefab, a MaskData with its own
	/// textures and sounds for each mask id, the MaskManager, the camera rig with the main camera,
	/// the camera target, the three force fields and the EndScreenManager.
	/// </summary>
	public static EndScreenManager Finish(params int[] maskIds)
	{
		Boot().GetComponent<TikiLevelManager>().GolfBallNormal = BallPrefab();
		foreach (int id in maskIds)
		{
			Mask(id);
		}
		Make("Mask Manager", null, typeof(MaskManager));
		Make("Complete Camera Rig", null, typeof(SmoothFollow), typeof(Rotater), typeof(Camera), typeof(RegisterMainCamera));
		EndScreenManager end = new GameObject("End Screen Manager").AddComponent<EndScreenManager>();
		end.CameraTarget = new GameObject("Camera Target").transform;
		end.FirstPlacePosition = new Vector3(0, 1, 0);
		end.SecondPlacePosition = new Vector3(-2, 0.5f, 0);
		end.ThirdPlacePosition = new Vector3(2, 0, 0);
		end.FirstPlaceForceField = new GameObject("First Force Field").transform;
		end.SecondPlaceForceField = new GameObject("Second Force Field").transform;
		end.ThirdPlaceForceField = new GameObject("Third Force Field").transform;
		end.StartHeight = 10;
		end.EndHeight = 3;
		end.StartDistance = 20;
		end.EndDistance = 6;
		end.PanDuration = 1;
		end.EndRotationSpeed = 2;
		end.RotateDuration = 1;
		end.BallDelay = 0.5f;
		end.BoostAmount = 1;
		return end;
	}

	#region Saved games

	/// <summary>
	/// A YesNoDialog state under the parent, with its text and its yes and no buttons; YesNoDialog
	/// comes first, so its Start finds the state not yet registered and the dialog starts hidden.
	/// </summary>
	public static YesNoDialog Dialog(string name, Transform parent)
	{
		GameObject dialog = Make(name, parent, typeof(YesNoDialog), typeof(State));
		dialog.GetComponent<State>().Name = name;
		Make("Dialog Text", dialog.transform, typeof(GUIText));
		Make("Yes", dialog.transform, typeof(YesNoDialogButton));
		Make("No", dialog.transform, typeof(YesNoDialogButton)).GetComponent<YesNoDialogButton>().Type = YesNoDialogButtonTypes.No;
		return dialog.GetComponent<YesNoDialog>();
	}

	/// <summary>
	/// A hole's save objects: the save button on the HUD, the "NewSaveGameDialog" state with its
	/// "Game Name" text input and buttons, and SaveGameManager with the "UpdateGameDialog".
	/// </summary>
	public static void SaveDialogs()
	{
		Make("Save Game", GameObject.Find("HUD").transform, typeof(GUITexture), typeof(TriggerGameSave));
		GameObject dialog = State("NewSaveGameDialog", null);
		dialog.AddComponent<SaveGameDialog>();
		GameObject name = Make("Game Name", dialog.transform, typeof(GUIText), typeof(TextInput));
		name.GetComponent<TextInput>().Text = name.guiText;
		Make("Save", dialog.transform, typeof(NewGameSaveButton));
		Make("Cancel", dialog.transform, typeof(NewGameCancelButton));
		Make("Save Game Manager", null, typeof(SaveGameManager)).GetComponent<SaveGameManager>().ReplaceGameTransform = Dialog("UpdateGameDialog", null).transform;
	}

	/// <summary>
	/// The title screen: the boot object, the "Load Games" board (TikiLoadGameManager showing two
	/// rows of its row prefab in "Data", page and load buttons), its "YesNoDialog" beside it and the
	/// "Continue" button that loads the last saved game.
	/// </summary>
	public static void Title()
	{
		Boot();
		GameObject row = Make("Saved Game", null);
		Make("Course", row.transform, typeof(GUITexture));
		foreach (string text in new[] { "Name", "Players", "Hole" })
		{
			Make(text, row.transform, typeof(GUIText));
		}
		Make("Hotspot", row.transform, typeof(GUITexture), typeof(SelectSavedGame));
		Make("Delete", row.transform, typeof(DeleteSavedGame));
		EngineLoop.MakePrefab(row);

		Transform menu = Make("Title Menu", null).transform;
		GameObject board = Make("Load Games", menu, typeof(TikiLoadGamesState), typeof(TikiLoadGameManager));
		board.GetComponent<State>().Name = "Load Games";
		TikiLoadGameManager manager = board.GetComponent<TikiLoadGameManager>();
		manager.LoadGameUI = board.transform;
		manager.GameRow = row;
		manager.NumberOfRows = 2;
		manager.LonosLagoon = new Texture2D(1, 1) { name = "Lono's Lagoon" };
		manager.LostTemple = new Texture2D(1, 1) { name = "Lost Temple" };
		manager.FireMountain = new Texture2D(1, 1) { name = "Fire Mountain" };
		Make("Data", board.transform);
		Make("Previous", board.transform, typeof(ChangeSavedGamePage)).GetComponent<ChangeSavedGamePage>().PageDirection = IncrementTypes.Decrement;
		Make("Next", board.transform, typeof(ChangeSavedGamePage)).GetComponent<ChangeSavedGamePage>().PageDirection = IncrementTypes.Increment;
		Make("Load", board.transform, typeof(LoadSavedGame));
		Dialog("YesNoDialog", menu);
		Make("Continue", null, typeof(LoadGame));
	}

	#endregion

	#region Menus

	/// <summary>
	/// Loads, as a scene, the objects build makes and returns what it returns.
	/// </summary>
	public static T Load<T>(Func<T> build)
	{
		T built = default(T);
		EngineLoop.AddScene("Scene", () => built = build());
		EngineLoop.LoadScene("Scene");
		return built;
	}

	/// <summary>
	/// Starts at the boot scene, then loads a menu scene: a GameManager and what build makes.
	/// </summary>
	public static T Menu<T>(Func<T> build)
	{
		AddBoot();
		EngineLoop.LoadScene("Boot");
		EngineLoop.Step();
		return Load(() =>
		{
			Boot();
			return build();
		});
	}

	/// <summary>
	/// A menu state on its own object, hidden once it registers at Start.
	/// </summary>
	public static T State<T>(string name, Transform parent = null) where T : State
	{
		T state = Make(name, parent, typeof(T)).GetComponent<T>();
		state.Name = name;
		return state;
	}

	/// <summary>
	/// A menu button: a GUITexture with Button's normal and hover textures.
	/// </summary>
	public static Button Button(Transform parent)
	{
		Button button = Make("Button", parent, typeof(GUITexture), typeof(Button)).GetComponent<Button>();
		button.NormalTexture = new Texture2D(1, 1);
		button.HoverTexture = new Texture2D(1, 1);
		return button;
	}

	/// <summary>
	/// The scene's fader cover: black to clear over a second.
	/// </summary>
	public static SceneFader Fader()
	{
		SceneFader fader = Make("Fader", null, typeof(SceneFader), typeof(GUITexture)).GetComponent<SceneFader>();
		fader.TargetGUITexture = fader.guiTexture;
		fader.BeginColor = Color.black;
		fader.EndColor = Color.clear;
		fader.FadeDuration = 1;
		return fader;
	}

	/// <summary>
	/// The AudioManager with one source registered under the name given.
	/// </summary>
	public static AudioSource Audio(string name)
	{
		GameObject audio = new GameObject("Audio");
		audio.AddComponent<AudioManager>();
		AudioSourceRegister register = audio.AddComponent<AudioSourceRegister>();
		register.RegisteredName = name;
		return register.TargetAudioSource = audio.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A GUITexture in an orange and a FadeTexture with its audio source, loading "Menu" when done.
	/// </summary>
	public static FadeTexture TextureFade()
	{
		GameObject logo = new GameObject("Logo");
		logo.AddComponent<GUITexture>().color = new Color(1, 0.5f, 0, 1);
		GameObject gameObject = new GameObject("Fade");
		FadeTexture fade = gameObject.AddComponent<FadeTexture>();
		fade.Texture = logo.guiTexture;
		fade.AudioClip = gameObject.AddComponent<AudioSource>();
		fade.FadeAudio = true;
		fade.FadeDelay = 0.5f;
		fade.FadeDuration = 1;
		fade.LoadOnFinish = true;
		fade.LevelName = "Menu";
		return fade;
	}

	#endregion
}
