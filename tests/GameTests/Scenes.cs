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
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		T state = gameObject.AddComponent<T>();
		state.Name = name;
		return state;
	}

	/// <summary>
	/// A menu button: a GUITexture with Button's normal and hover textures.
	/// </summary>
	public static Button Button(Transform parent)
	{
		GameObject gameObject = new GameObject("Button");
		gameObject.transform.parent = parent;
		gameObject.AddComponent<GUITexture>();
		Button button = gameObject.AddComponent<Button>();
		button.NormalTexture = new Texture2D(1, 1);
		button.HoverTexture = new Texture2D(1, 1);
		return button;
	}

	/// <summary>
	/// The scene's fader cover: black to clear over a second.
	/// </summary>
	public static SceneFader Fader()
	{
		GameObject cover = new GameObject("Fader");
		SceneFader fader = cover.AddComponent<SceneFader>();
		fader.TargetGUITexture = cover.AddComponent<GUITexture>();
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
}
