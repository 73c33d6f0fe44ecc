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
	/// A hole scene as the game looks it up: the masks, the boot object with the fader, replay,
	/// audio and mask managers beside it, the level GUI and its states (with the score sheet), the
	/// M-key dialog, the registered sounds, the hole number texts, the main and guide cameras and
	/// the flag.
	/// </summary>
	public static void Hole(GameObject ballPrefab)
	{
		for (int id = 0; id < 9; id++)
		{
			Mask(id);
		}
		GameManager manager = Boot(false, typeof(SceneFader), typeof(ReplayManager), typeof(AudioManager), typeof(MaskManager));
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
		manager.GetComponent<MaskManager>().MaskIcon = Make("Mask Icon", hud.transform, typeof(GUITexture)).guiTexture;
		foreach (string state in new[] { "Game Menu", "Score Sheet", "Fly Over", "Replay", "Replay Graphic", "Hole In One", "Gem Bonus" })
		{
			State(state, gui.transform);
		}
		Make("Continue", gui.transform.Find("Game Menu"), typeof(ReturnToGame));
		Make("Skip", gui.transform.Find("Fly Over"), typeof(SkipFlyOver));
		ScoreSheetCalculator sheet = gui.transform.Find("Score Sheet").gameObject.AddComponent<ScoreSheetCalculator>();
		sheet.Data = Make("Dynamic Label", Make("Data", sheet.transform).transform, typeof(GUIText)).transform.parent;
		sheet.Objects = Make("Objects", sheet.transform).transform;
		Make("Score Sheet Top", sheet.Objects);
		Make("Score Sheet Row", sheet.Objects);
		Make("Par Total", Make("Score Sheet Bottom", sheet.Objects).transform, typeof(GUIText));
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
			AudioSourceRegister register = Make(sound, null, typeof(AudioSource), typeof(AudioSourceRegister)).GetComponent<AudioSourceRegister>();
			register.TargetAudioSource = register.audio;
			register.RegisteredName = sound;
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
	/// A state object under the parent, as the level GUI holds it.
	/// </summary>
	public static GameObject State(string name, Transform parent)
	{
		GameObject state = Make(name, parent, typeof(State));
		state.GetComponent<State>().Name = name;
		return state;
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
