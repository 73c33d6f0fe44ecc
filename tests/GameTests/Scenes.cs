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
	/// A course's finish scene: the boot object with the ball prefab, a MaskData with its own
	/// textures and sounds for each mask id, the MaskManager, the camera rig with the main camera,
	/// the camera target, the three force fields and the EndScreenManager.
	/// </summary>
	public static EndScreenManager Finish(params int[] maskIds)
	{
		Boot().GetComponent<TikiLevelManager>().GolfBallNormal = BallPrefab();
		foreach (int id in maskIds)
		{
			MaskData mask = new GameObject("Mask " + id).AddComponent<MaskData>();
			mask.MaskId = id;
			mask.NormalTexture = new Texture2D(1, 1);
			mask.HitTexture = new Texture2D(1, 1);
			mask.FrownTexture = new Texture2D(1, 1);
			mask.SmileTexture = new Texture2D(1, 1);
			mask.BallTexture = new Texture2D(1, 1);
			mask.HitAudio = new AudioClip();
			mask.HappyAudio = new AudioClip();
		}
		new GameObject("Mask Manager").AddComponent<MaskManager>();
		GameObject rig = new GameObject("Complete Camera Rig");
		rig.AddComponent<SmoothFollow>();
		rig.AddComponent<Rotater>();
		rig.AddComponent<Camera>();
		rig.AddComponent<RegisterMainCamera>();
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

	/// <summary>
	/// A sound of the scene: an AudioSource at that volume, playing, with the AudioSourceRegister
	/// that registers it under that name.
	/// </summary>
	public static AudioSource Sound(string registeredName, float volume)
	{
		GameObject sound = new GameObject(registeredName);
		AudioSource source = sound.AddComponent<AudioSource>();
		source.volume = volume;
		source.Play();
		AudioSourceRegister register = sound.AddComponent<AudioSourceRegister>();
		register.TargetAudioSource = source;
		register.RegisteredName = registeredName;
		return source;
	}

	#region Ball prefab (GolfBallNormal)

	/// <summary>
	/// The GolfBallNormal prefab: the ball's root with its physics and behaviours, and the children
	/// the game finds by name.
	/// </summary>
	public static GameObject BallPrefab()
	{
		GameObject root = new GameObject("GolfBallNormal");
		Func<string, GameObject> child = name =>
		{
			GameObject made = new GameObject(name);
			made.transform.parent = root.transform;
			return made;
		};
		root.AddComponent<Rigidbody>();
		root.AddComponent<SphereCollider>();
		root.AddComponent<GolfBallEvents>();
		root.AddComponent<MouseLook>();
		root.AddComponent<GolfBallReplayTarget>();
		root.AddComponent<ParticleEmitter>();
		GameObject ball = child("ball");
		ball.AddComponent<AudioSource>();
		ball.AddComponent<SpinBall>();
		ball.AddComponent<MeshRenderer>();
		GameObject mask = child("mask");
		mask.AddComponent<BillboardMask>();
		mask.AddComponent<MeshRenderer>();
		new GameObject("ballShadow").transform.parent = child("shadow").transform;
		child("guide");
		child("ghost");
		child("flames").AddComponent<TrailRenderer>();
		child("SuperBounce");
		EngineLoop.MakePrefab(root);
		return root;
	}

	#endregion
}
