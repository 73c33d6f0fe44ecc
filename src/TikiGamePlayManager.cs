/*
 * Runs one hole of turn-based golf. It plays a camera fly-over, then gives control to the current
 * player, who sets shot power and heading with the mouse or arrow keys and fires the ball; the
 * code then decides when the ball has stopped and passes the turn. BeginPlay starts
 * BuildReferences, and SkipFlyOver leads to GiveControl and the per-frame GamePlayMain coroutine,
 * which loops while isPlaying is set. Collision callbacks from each registered ball fill
 * endShotQueue and stopBallQueue, and FixedUpdate drains them; EndShot and PrepareNextShot then
 * hand the next turn to SwitchPlayers. A finished ball goes through FinishHole and
 * ContinueFinishHole into an optional replay, chained through SceneFader end events, and the hole
 * ends with CheckForEndOfHole's fade to the score sheet and EndHole loading the next level.
 */
using UnityEngine;
using System;
using System.Collections;

public class TikiGamePlayManager : MonoBehaviour, IGamePlayManager
{
	/// <summary>
	/// Carries the PathManager, SmoothFollow and MotionBlur components this class fetches;
	/// BuildReferences waits until this, LevelGUI and Flag are all assigned.
	/// </summary>
	public Transform MainCamera = null;
	/// <summary>
	/// Its "Game Play/HUD" child supplies the HUD labels; it also gates the StateManager.SetState
	/// calls in SwitchPlayers and SetupReplay.
	/// </summary>
	public GameObject LevelGUI = null;
	/// <summary>
	/// These HUD references stay null until BuildReferences finds them, which is why the writers
	/// below check them before use.
	/// </summary>
	protected GUIText PlayerScore;
	protected GUIText GemCount;
	protected GUIText PlayerName;
	/// <summary>
	/// Only its x scale is changed, as the meter's fill. The fire branch stores that x value as the
	/// stroke's StrokePower.
	/// </summary>
	protected Transform PowerMeter;
	protected GUITexture CameraIcon;
	protected GUITexture MaskIcon;
	
	/// <summary>
	/// The Flag's "target" child; the score sheet camera follows it while its Rotater turns it.
	/// </summary>
	protected Transform HoleCameraTarget;
	/// <summary>
	/// Must carry a HoleTarget component, which the ghosting code reads and writes.
	/// </summary>
	public GameObject Flag = null;
	/// <summary>
	/// The current player's ball model, set in SwitchPlayers; its local forward direction is the
	/// shot direction.
	/// </summary>
	public GameObject ActiveBall = null;
	/// <summary>
	/// Toggled by holding F and pressing U; while it is on, R flips alwaysReplay, which forces a
	/// replay in FinishHole, and "=" loads the next level.
	/// </summary>
	private bool isTestMode = false;
	private bool alwaysReplay = false;
	private float maxVelocity;
	/// <summary>
	/// Range for the aiming guide's z scale. Power from either input maps onto 0..(pointerMax -
	/// pointerMin) through Tweening.Linear, and the meter and speed formulas divide by pointerMax.
	/// </summary>
	private float pointerMin = 30.0f;
	private float pointerMax = 2500.0f;
	/// <summary>
	/// Meter x = guide.z / pointerMax * meterMax + meterMin. For example, guide z 1235 gives 0.494
	/// * 0.285 + 0.005 ≈ 0.146.
	/// </summary>
	private float meterMin = 0.005f;
	private float meterMax = 0.285f;
	//mouse settings
	private float mouseYSensitivity = 1.0f;
	/// <summary>
	/// Accumulates the negated Mouse Y axis, clamped to 0..mouseYMax. It is kept in step with
	/// keyValue, so switching between mouse and keys keeps the current power.
	/// </summary>
	private float mouseDeltaY = 0.0f;
	private float mouseYMax = 10.0f;
	//keyboard settings
	private float keyAdd = 0.0f;
	/// <summary>
	/// While up or down is held, keyPowAccel grows by frame time up to keyPowAccelMax, and each
	/// frame moves keyValue by (deltaTime + keyPowAccel) * keyDampen. After about one second held
	/// at 60 fps, that is (0.017 + 1) * 0.1 ≈ 0.10 per frame toward keyMax of 1.
	/// </summary>
	private float keyDampen = 0.1f;
	private float keyValue = 0.0f;
	private float keyMax = 1.0f;
	private float keyPowAccel = 0.0f;
	private float keyPowAccelMax = 10.0f;
	/// <summary>
	/// A rotation key press starts at ±keyRotStart degrees per frame. keyRotAccel then grows by
	/// four times frame time up to keyRotAccelMax, and the per-frame turn, clamped to ±keyRotMax
	/// degrees, grows by (deltaTime + keyRotAccel) * keyRotDampen.
	/// </summary>
	private float keyRotStart = 0.25f;
	private float keyRotAdd = 0.0f;
	private float keyRotValue = 0.0f;
	private float keyRotMax = 5.0f;
	private float keyRotAccel = 0.0f;
	private float keyRotAccelMax = 5.0f;
	private float keyRotDampen = 0.1f;
	//ball distance settings
	private float ballSpeed = 15.0f;
	private float minSpeed = 1.0f;
	public float maxSpeed = 25.0f;
	private float horizontalSpeed = 50.0f;
	/// <summary>
	/// Launch speeds at or above speedShot play the "Speed Shot" and "Mid Shot" sounds; speeds from
	/// midShot up to speedShot play only "Mid Shot"; lower speeds play "Put Shot". During flight, a
	/// measured speed at or above speedShot turns on blur and flames.
	/// </summary>
	private float speedShot = 15.0f;
	private float midShot = 11.0f;
	private float maxBlur = 0.4f;
	private bool isKeyDown = false;
	//end shot settings
	private ArrayList endShotQueue = new ArrayList();
	/// <summary>
	/// A shooting ball touching something and moving slower than stopVelocity, but not exactly
	/// still, accumulates ContactTime; once that reaches stopTime, the shot ends.
	/// </summary>
	private float stopVelocity = 0.25f;
	private float stopTime = 0.25f;
	/// <summary>
	/// A registered ball at or below this height is put back at its stroke's start by RedropBall.
	/// </summary>
	private float pitThreshold = -10.0f;
	/// <summary>
	/// A ball in contact at or below catchAllVelocity accumulates PanicTime; after catchAllTime
	/// seconds the shot ends even though it never fell below stopVelocity.
	/// </summary>
	private float catchAllVelocity = 0.5f;
	private float catchAllTime = 5.0f;
	/// <summary>
	/// Balls in contact with something while the current player aims; ProcessStopBallQueue zeroes
	/// the slow ones.
	/// </summary>
	private ArrayList stopBallQueue = new ArrayList();
	//snore settings
	private bool isSnoring = false;
	/// <summary>
	/// After snoreTime seconds of aiming, the mask switches to Sleeping once; SwitchPlayers resets
	/// both the counter and the flag.
	/// </summary>
	private float snoreTime = 15.0f;
	private float snoreCounter = 0.0f;
	//finish hole settings
	private bool doReplay = false;
	//misc settings
	public float CameraIconOffOpacity = 0.2f;
	/// <summary>
	/// The player SwitchPlayers last set up. It is compared with the session's current player so
	/// that per-player setup is skipped when the same player shoots again.
	/// </summary>
	private TikiPlayer currentPlayer;
	/// <summary>
	/// GolfBall objects whose collision events this manager is subscribed to. Checked before
	/// subscribing so handlers are not added twice; emptied by CleanUpBallEventHandlers and trimmed
	/// by FinishHole.
	/// </summary>
	private ArrayList registeredBalls = new ArrayList();
	/// <summary>
	/// Flow: Aiming, then Shooting on fire, Ready in EndShot for the current ball, and back to
	/// Aiming in SwitchPlayers. Replaying covers the replay chain.
	/// </summary>
	private ShotStates shotState;
	private bool isPlaying = false;
	/// <summary>
	/// Assigned in Awake, so the most recently awakened manager is the one Instance returns.
	/// </summary>
	private static TikiGamePlayManager instance;
	
	/// <summary>
	/// Unity creates this component itself; the real setup happens in Awake and BuildReferences.
	/// </summary>
	public TikiGamePlayManager()
	{
	}

	public static TikiGamePlayManager Instance
    {
        get
        {
            return instance;
        }
    }
	
	public bool IsPlaying
	{
		get 
		{
			return isPlaying;
		}
	}
	
	public ShotStates ShotState
	{
		get
		{
			return shotState;
		}
	}

    /// <summary>
    /// Proxies the flag's HoleTarget ghosting. Without a flag, the getter returns true and the
    /// setter does nothing.
    /// </summary>
    public bool EnableGhosted
    {
        get
        {
            if (Flag != null)
            {
                HoleTarget holeTarget = (HoleTarget)Flag.GetComponent(typeof(HoleTarget));
                return holeTarget.GhostedEnabled;
            }
            return true;
        }
        set
        {
            if (Flag != null)
            {
                HoleTarget holeTarget = (HoleTarget)Flag.GetComponent(typeof(HoleTarget));
                holeTarget.GhostedEnabled = value;
            }
        }
    }
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Clears both queues first so entries left from an earlier hole cannot end or stop a shot on
	/// this one.
	/// </summary>
	IEnumerator BuildReferences()
	{
		endShotQueue.Clear();
		stopBallQueue.Clear();
		bool waiting = true;
		while (waiting)
		{
			// Polls once per frame until the three inspector references are assigned.
			waiting = !(MainCamera != null && LevelGUI != null && Flag != null);
			yield return 0;
		}
		// Transform.Find returns null for a missing or renamed child, so each path must match the
		// GUI hierarchy exactly, or the following .gameObject access throws.
		Transform gamePlay = LevelGUI.transform.Find("Game Play");
		Transform hud = gamePlay.Find("HUD");
		
		PlayerScore = hud.Find("Player Score").gameObject.guiText;
		PlayerName = hud.Find("Player Name").gameObject.guiText;
		GemCount = hud.Find("Gem Group").Find("Gem Count").gameObject.guiText;
		PowerMeter = hud.Find("Power Meter");
		CameraIcon = (GUITexture)hud.Find("Camera Icon").gameObject.GetComponent(typeof(GUITexture));
		MaskIcon = (GUITexture)hud.Find("Mask Icon").gameObject.GetComponent(typeof(GUITexture));
		HoleCameraTarget = Flag.transform.Find("target");
		
		// StartUp stops this coroutine by name, so it must be started with the string overload, as
		// BeginPlay does.
		StartUp();
	}
	
	public void BeginPlay()
    {
        StartCoroutine("BuildReferences");
    }
	
	/// <summary>
	/// Builds a two-waypoint camera path: the tee position plus FlyOverStartOffset at time 0, and
	/// the flag position plus FlyOverEndOffset at FlyOverDuration, with the camera looking at the
	/// flag. For example, a tee at (0,0,0) with an offset of (0,5,-10) starts the camera at
	/// (0,5,-10).
	/// </summary>
	private void StartUp()
	{
		StopCoroutine("BuildReferences");
		//set flyover to open
		StateManager.EnableState("Fly Over");
		Screen.showCursor = true;
		//start a flyover of the hole
		PathManager pathManager = (PathManager)MainCamera.GetComponent(typeof(PathManager));
		pathManager.Target = MainCamera.transform;
		pathManager.LookAt = Flag.transform.position;
		Hole level = (Hole)GameManager.Instance.CurrentSession.CurrentLevel;
		GameVector3 startPos = level.StartPosition;
		Vector3 fo_start = new Vector3(level.StartPosition.X + level.FlyOverStartOffset.X, level.StartPosition.Y + level.FlyOverStartOffset.Y, level.StartPosition.Z + level.FlyOverStartOffset.Z);
		WayPoint wp1 = new WayPoint(fo_start, 0.0f);
		Vector3 fo_end = new Vector3(Flag.transform.position.x + level.FlyOverEndOffset.X, Flag.transform.position.y + level.FlyOverEndOffset.Y, Flag.transform.position.z + level.FlyOverEndOffset.Z);
		WayPoint wp2 = new WayPoint(fo_end, level.FlyOverDuration);
		pathManager.AddWayPoint(wp1);
		pathManager.AddWayPoint(wp2);
		pathManager.Play();
	}
	
	/// <summary>
	/// Ends the fly-over state, hides the cursor and halts the camera path before handing control
	/// over through GiveControl.
	/// </summary>
	public void SkipFlyOver()
	{
		StateManager.DisableState("Fly Over");
		Screen.showCursor = false;
		
		PathManager pathManager = (PathManager)MainCamera.GetComponent(typeof(PathManager));
		pathManager.Stop();
		StartCoroutine("GiveControl");
	}
	
	/// <summary>
	/// Clearing isPlaying ends the GamePlayMain loop and FixedUpdate's queue processing; the ball
	/// event handlers are then removed and the registry emptied.
	/// </summary>
	public void StopPlay()
	{
		if (CameraIcon != null)
		{
			CameraIcon.color = new Color(CameraIcon.color.r, CameraIcon.color.g, CameraIcon.color.b, CameraIconOffOpacity);
		}
		isPlaying = false;
		StopCoroutine("GamePlayMain");
		CleanUpBallEventHandlers();
	}
	
	/// <summary>
	/// SwitchPlayers runs before isPlaying is set, so the first turn's HUD, camera and stroke are
	/// ready before input handling starts one second later.
	/// </summary>
	IEnumerator GiveControl()
	{
		GameSession session = GameManager.Instance.CurrentSession;
		if (session != null)
		{
			SwitchPlayers((TikiPlayer)session.CurrentPlayer);
		}
		isPlaying = true;
        shotState = ShotStates.Aiming;
		foreach(TikiPlayer p in GameManager.Instance.CurrentSession.Players)
		{
			if (p.Ball != null)
			{
				p.Ball.GhostedEnabled = true;
			}
		}
		yield return new WaitForSeconds(1);
		StartCoroutine("GamePlayMain");
	}
	
	/// <summary>
	/// Removing new delegate instances works because C# delegate removal matches by target and
	/// method, not by instance.
	/// </summary>
	private void CleanUpBallEventHandlers()
	{
		foreach (GolfBall ball in registeredBalls)
		{
			GolfBallEvents events = (GolfBallEvents)ball.Model.GetComponent(typeof(GolfBallEvents));
			if (events != null)
			{
				events.OnBallCollisionStay -= new CollisionEventHandler(HandleCollisionStay);
				events.OnBallCollisionExit -= new CollisionEventHandler(HandleCollisionExit);
				events.OnBallCollisionEnter -= new CollisionEventHandler(HandleCollisionEnter);
			}
		}
		registeredBalls.Clear();
	}

	//check all players to see if there is any active players, which indicates we have not reached the end of the hole.
    bool CheckForEndOfHole()
    {
        bool finish = true;
        foreach (Player p in GameManager.Instance.CurrentSession.Players)
        {
            if (!p.Finished)
            {
                finish = false;
                break;
            }
        }
        if (finish)
        {
            SceneFader fade = SceneFader.Instance;
            fade.SceneFadeEnd += new SceneFadeEventHandler(ShowScoreSheet);
            fade.DisableCoverOnFinish = false;
            fade.FadeSceneAudio = false;
            fade.FadeDuration = 2.0f;
            fade.FadeType = TweeningTypes.EaseOutQuadratic;
            fade.Fade(FadeDirections.Reverse);
            return true;
        }

        return false;
    }

    //called by continue button on score sheet
    public void CloseScoreSheet()
    {
        SceneFader fade = SceneFader.Instance;
        fade.Stop();
        fade.SceneFadeEnd += new SceneFadeEventHandler(EndHole);
        fade.DisableCoverOnFinish = false;
        fade.FadeSceneAudio = true;
        fade.FadeDuration = 2.0f;
        fade.FadeType = TweeningTypes.EaseOutQuadratic;
        fade.Fade(FadeDirections.Reverse);
    }

	//updates the active HUD gui labels to be updated with the player's score, gems and mask
    public void RefreshPlayerScore(TikiPlayer player)
    {
        if (PlayerScore != null)
        {
            PlayerScore.text = player.CurrentScore.Value.ToString();
        }
        if (GemCount != null)
        {
            GemCount.text = player.TotalGems.ToString();
        }
        if(MaskIcon != null)
		{
			MaskIcon.texture = MaskManager.GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Normal);
		}
    }

	//when we switch players based off of turn, we switch the active camera, gui, ball, etc.
    public void SwitchPlayers(TikiPlayer player)
    {
        if (!CheckForEndOfHole())
        {
            if (LevelGUI != null)
            {
                StateManager.SetState("Game Play");
            }
            snoreCounter = 0.0f;
            isSnoring = false;
            if (currentPlayer != GameManager.Instance.CurrentSession.CurrentPlayer)
            {
                ActiveBall = player.Ball.Model;
                if (MainCamera != null)
                {
                    SmoothFollow camera = (SmoothFollow)MainCamera.GetComponent(typeof(SmoothFollow));
                    camera.target = player.Ball.Model.transform;
                    camera.ResetShot();
                }
                if (PlayerName != null)
                {
                    PlayerName.text = player.Name;
                }
                player.MaskState = MaskStates.Idle;
                RefreshPlayerScore(player);
                if (player.Ball.Model != null)
                {
                    if (!registeredBalls.Contains(player.Ball))
                    {
                        GolfBallEvents events = (GolfBallEvents)player.Ball.Model.GetComponent(typeof(GolfBallEvents));
                        if (events != null)
                        {
                            events.OnBallCollisionStay += new CollisionEventHandler(HandleCollisionStay);
                            events.OnBallCollisionExit += new CollisionEventHandler(HandleCollisionExit);
                            events.OnBallCollisionEnter += new CollisionEventHandler(HandleCollisionEnter);
                            registeredBalls.Add(player.Ball);
                        }
                    }
                }
                // Restores the meter to the StrokePower stored on the player's CurrentStroke,
                // which the fire branch set from the meter's x scale.
                if (player.CurrentStroke != null)
                {
                    Vector3 v = PowerMeter.localScale;
                    PowerMeter.localScale = new Vector3(player.CurrentStroke.StrokePower, v.y, v.z);
                }
                currentPlayer = (TikiPlayer)GameManager.Instance.CurrentSession.CurrentPlayer;
            }
            Stroke stroke = new Stroke(GameManager.Instance.CurrentSession.CurrentLevel);
            stroke.StartPosition = new GameVector3(ActiveBall.transform.position.x, ActiveBall.transform.position.y, ActiveBall.transform.position.z);
            stroke.StartRotation = new GameVector3(ActiveBall.transform.eulerAngles.x, ActiveBall.transform.eulerAngles.y, ActiveBall.transform.eulerAngles.z);
            player.Strokes.Add(stroke);
            shotState = ShotStates.Aiming;
            // Ghosting and mouse aim are turned on only if the game menu is closed; HideGameMenu
            // turns them on later otherwise.
            if (!StateManager.GetStateByName("Game Menu").StateEnabled)
            {
                player.Ball.State = GolfBallStates.Ghosted;
                MouseLook mouseLook = (MouseLook)player.Ball.Model.GetComponent(typeof(MouseLook));
                mouseLook.Running = true;
                if (Flag != null)
                {
                    HoleTarget holeTarget = (HoleTarget)Flag.GetComponent(typeof(HoleTarget));
                    holeTarget.GhostedEnabled = true;
                }
            }
        }
    }

	//event handler for bringing up the game menu
	public void ShowGameMenu()
	{
		if (shotState == ShotStates.Aiming) 
		{
			currentPlayer.Ball.GhostedEnabled = false;
			if (Flag != null)
	        {
	            HoleTarget holeTarget = (HoleTarget)Flag.GetComponent(typeof(HoleTarget));
	            holeTarget.GhostedEnabled = false;
	        }
		}
		MouseLook mouseLook = (MouseLook)currentPlayer.Ball.Model.GetComponent(typeof(MouseLook));
		mouseLook.gameObject.active = false;
		if (MainCamera != null)
        {
            SmoothFollow camera = (SmoothFollow)MainCamera.GetComponent(typeof(SmoothFollow));
            camera.target = null;
        }
		Screen.showCursor = true;
		StateManager.EnableState("Game Menu");
	}
	
	//event handler for hiding the game menu (continue button, hotkeys)
	public void HideGameMenu()
	{
		if (shotState == ShotStates.Aiming) 
		{
			currentPlayer.Ball.GhostedEnabled = true;
			currentPlayer.Ball.State = GolfBallStates.Ghosted;
			if (Flag != null)
	        {
	            HoleTarget holeTarget = (HoleTarget)Flag.GetComponent(typeof(HoleTarget));
	            holeTarget.GhostedEnabled = true;
	        }
		}
		MouseLook mouseLook = (MouseLook)currentPlayer.Ball.Model.GetComponent(typeof(MouseLook));
		mouseLook.gameObject.active = true;
		if (MainCamera != null)
        {
            SmoothFollow camera = (SmoothFollow)MainCamera.GetComponent(typeof(SmoothFollow));
            camera.target = currentPlayer.Ball.Model.transform;
        }
		Screen.showCursor = false;
		StateManager.DisableState("Game Menu");
	}
    
	//overall update logic for the gameplay manager
	IEnumerator GamePlayMain()
    {
        while (isPlaying)
        {
			//test mode stuff
			if(Input.GetKey("f") && Input.GetKeyDown("u"))
			{
				isTestMode = !isTestMode;
				Debug.Log("Test Mode: " + isTestMode + " - " + Time.time);
			}
			
			if(isTestMode)
			{
				if(Input.GetKeyDown("r"))
				{
					alwaysReplay = !alwaysReplay;
					Debug.Log("Always Replay: " + alwaysReplay + " - " + Time.time);
				}
				if(Input.GetKeyDown("="))
				{
					GameManager.Instance.LoadNextLevel();
				}
			}
			// Set when Escape opens the menu, so the same frame cannot go on to aim or fire.
			bool menuOpened = false;
            if (shotState == ShotStates.Aiming || shotState == ShotStates.Shooting)
            {
                if (!StateManager.GetStateByName("Score Sheet").StateEnabled && Input.GetKeyDown("escape"))
                {
                    ShowGameMenu();
                    menuOpened = true;
                }
            }
			
            // Aiming input runs only while aiming, with no replay playing and no game menu open.
            if (!menuOpened && shotState == ShotStates.Aiming && ActiveBall != null && ReplayManager.Instance.State != PlaybackStates.Playing && !StateManager.GetStateByName("Game Menu").StateEnabled)
            {
                Transform guide = ActiveBall.transform.Find("guide");
                Vector3 originalScale = guide.localScale;
                //use this for rolling the camera
                if (Input.GetKey("left shift") || Input.GetKey("right shift"))
                {
                    if (CameraIcon != null)
                    {
                        CameraIcon.color = new Color(CameraIcon.color.r, CameraIcon.color.g, CameraIcon.color.b, 0.5f);
                    }
                }
                else
                {
					if (CameraIcon != null)
                    {
                        CameraIcon.color = new Color(CameraIcon.color.r, CameraIcon.color.g, CameraIcon.color.b, CameraIconOffOpacity);
                    }
					// A fresh press resets acceleration, so each press starts with small steps.
					if (Input.GetKeyDown("up") || Input.GetKeyDown("down"))
                    {
                        keyPowAccel = 0;
                    }
                    if (Input.GetKey("up") || Input.GetKey("down"))
                    {
                        keyPowAccel += Time.deltaTime;
                        if (keyPowAccel > keyPowAccelMax)
                        {
                            keyPowAccel = keyPowAccelMax;
                        }
                        keyAdd = (Time.deltaTime + keyPowAccel) * keyDampen;
                        // Down raises the power and up lowers it.
                        keyValue += Input.GetKey("down") ? keyAdd : -keyAdd;
                        if (keyValue > keyMax)
                        {
                            keyValue = keyMax;
                        }
                        if (keyValue < 0)
                        {
                            keyValue = 0;
                        }
                        // Keeps the mouse value in step; for example, keyValue 0.5 gives
                        // mouseDeltaY 5.
                        mouseDeltaY = keyValue / keyMax * mouseYMax;
                        guide.localScale = new Vector3(originalScale.x, originalScale.y, Tweening.Linear(keyValue, 0, (pointerMax - pointerMin), keyMax));
                    }
                    else
                    {
                        // Subtracting the axis means moving the mouse down raises the power.
                        mouseDeltaY -= Input.GetAxis("Mouse Y");
                        if (mouseDeltaY > mouseYMax)
                        {
                            mouseDeltaY = mouseYMax;
                        }
                        if (mouseDeltaY < 0)
                        {
                            mouseDeltaY = 0;
                        }
                        // Keeps the keyboard value in step; for example, mouseDeltaY 4 gives
                        // keyValue 0.4.
                        keyValue = mouseDeltaY / mouseYMax * keyMax;
                        guide.localScale = new Vector3(originalScale.x, originalScale.y, Tweening.Linear(mouseDeltaY, 0, (pointerMax - pointerMin), mouseYMax));
                    }
                    //power the speed the ball when shooting
                    Vector3 powerMeterScale = PowerMeter.localScale;
                    PowerMeter.localScale = new Vector3((guide.localScale.z / pointerMax) * meterMax + meterMin, powerMeterScale.y, powerMeterScale.z);
                }
                // Uses the guide length whichever input set it. A full guide of 2500 gives 25 + 1
                // = 26.
                ballSpeed = ((guide.localScale.z / pointerMax) * maxSpeed) + minSpeed;
                //fire the shot!
                if (Input.GetButtonDown("Fire1"))
                {
					
                    // TransformDirection turns the ball's local forward vector, scaled by the
                    // speed, into a world-space velocity.
                    ActiveBall.rigidbody.velocity = ActiveBall.transform.TransformDirection(Vector3.forward * ballSpeed);
					if(ballSpeed >= speedShot)
					{
						AudioEntry speedShotSound = AudioManager.GetAudioEntryByName("Speed Shot");
						if (speedShotSound != null && speedShotSound.Source != null)
						{
							speedShotSound.Source.Play();
						}
						AudioEntry midShotSound = AudioManager.GetAudioEntryByName("Mid Shot");
						if (midShotSound != null && midShotSound.Source != null)
						{
							midShotSound.Source.Play();
						}
					}
					else if(ballSpeed >= midShot)
					{
						AudioEntry midShotSound = AudioManager.GetAudioEntryByName("Mid Shot");
						if (midShotSound != null && midShotSound.Source != null)
						{
							midShotSound.Source.Play();
						}
					}
					else
					{
						AudioEntry putShotSound = AudioManager.GetAudioEntryByName("Put Shot");
						if (putShotSound != null && putShotSound.Source != null)
						{
							putShotSound.Source.Play();
						}
					}
                    currentPlayer.Ball.State = GolfBallStates.Normal;
                    Stroke strokeData = currentPlayer.CurrentStroke;
                    strokeData.BeginTime = Time.time;
                    // SwitchPlayers reads this value back to restore the meter on this player's
                    // next turn.
                    strokeData.StrokePower = PowerMeter.localScale.x;
                    Score score = currentPlayer.CurrentScore;
                    // The score counts fired shots; it is raised here and shown on the HUD
                    // straight away.
                    score.Value++;
                    if (PlayerScore != null)
                    {
                        PlayerScore.text = score.Value.ToString();
                    }
                    currentPlayer.Ball.State = GolfBallStates.Normal;
                    if (Flag != null)
                    {
                        HoleTarget holeTarget = (HoleTarget)Flag.GetComponent(typeof(HoleTarget));
                        holeTarget.GhostedEnabled = false;
                    }
					currentPlayer.MaskState = MaskStates.Hit;
					// Stops the ball's audio source only when it is playing this mask's snore
					// clip, so any other clip keeps playing.
					AudioSource audio = (AudioSource)currentPlayer.Ball.Model.transform.Find("ball").gameObject.GetComponent(typeof(AudioSource));
					if(audio.clip == MaskManager.GetMaskDataById(currentPlayer.MaskId).GetAudioByType(MaskSounds.Snore))
					{
						audio.Stop();
					}
                    // Recording starts at launch, so a later replay covers the flight.
                    shotState = ShotStates.Shooting;
                    ReplayManager.Instance.StartRecording();
                }
            }
			//rotate the ball when arrow keys are used
			if(!StateManager.GetStateByName("Game Menu").StateEnabled)
			{
	            if (Input.GetKeyDown("right") || Input.GetKeyDown("left"))
	            {
	                keyRotAccel = 0;
	                // On the first frame, at 60 fps, right gives 0.25 + (0.017 + 0.067) * 0.1 ≈
	                // 0.258 degrees.
	                keyRotValue = Input.GetKeyDown("right") ? keyRotStart : -keyRotStart;
	            }
	            if (Input.GetKey("right") || Input.GetKey("left"))
	            {
	                // Mouse aim is paused while the keys turn the ball, reset after each turn and
	                // resumed once both keys are released.
	                MouseLook mouseLook = (MouseLook)ActiveBall.GetComponent(typeof(MouseLook));
	                mouseLook.Running = false;
	                keyRotAccel += Time.deltaTime * 4;
	                if (keyRotAccel > keyRotAccelMax)
	                {
	                    keyRotAccel = keyRotAccelMax;
	                }
	                keyRotAdd = (Time.deltaTime + keyRotAccel) * keyRotDampen;
	                keyRotValue += Input.GetKey("right") ? keyRotAdd : -keyRotAdd;
	                if (keyRotValue > keyRotMax)
	                {
	                    keyRotValue = keyRotMax;
	                }
	                if (keyRotValue < -keyRotMax)
	                {
	                    keyRotValue = -keyRotMax;
	                }
	                ActiveBall.transform.Rotate(0, keyRotValue, 0, Space.Self);
	                mouseLook.Reset();
	            }
	            else
	            {
	                MouseLook mouseLook = (MouseLook)ActiveBall.GetComponent(typeof(MouseLook));
	                mouseLook.Running = true;
	            }
			}
            if (ActiveBall != null)
            {
                // Flames only turn on here; EndShot turns them off. Blur follows the measured
                // speed each frame.
                if (shotState == ShotStates.Shooting)
                {
                    float ballSpeed = ActiveBall.transform.rigidbody.velocity.magnitude;
					//make flames appear when speed reaches a certain threshold
					if(ballSpeed >= speedShot)
					{
						// For example, speed 20 gives 0.4 * 5 / 10 = 0.2, and anything at or above
						// 25 is capped at 0.4.
						float blurAmt = (maxBlur * (ballSpeed - speedShot)) / (maxSpeed - speedShot);
						if (blurAmt > maxBlur)
						{
							blurAmt = maxBlur;
						}
						MotionBlur blur = (MotionBlur)MainCamera.GetComponent(typeof(MotionBlur));
						if (blur != null)
						{
							blur.enabled = true;
							blur.blurAmount = blurAmt;
						}
						//show flames
						TrailRenderer flames = (TrailRenderer)ActiveBall.transform.Find("flames").GetComponent(typeof(TrailRenderer));
						if (flames != null && !flames.enabled)
						{
							flames.enabled = true;
						}
					}
					else
					{
						MotionBlur blur = (MotionBlur)MainCamera.GetComponent(typeof(MotionBlur));
						if (blur != null)
						{
							blur.enabled = false;
						}
					}
                }
            }
			
            //check all balls to see if any of them have fallen off the course into a pit. if they do, we need to respawn the ball at the previous location and increase the score by one.
            //a copy, since a redrop may switch players and register the next one's ball.
            foreach (GolfBall ball in registeredBalls.ToArray())
            {
                if (ball.Model != null)
                {
                    if (ball.Model.transform.position.y <= pitThreshold)
                    {
                        RedropBall(ball.Model);
                    }
                }
            }
			
			// Counting only while aiming; isSnoring keeps the Sleeping state from being set again
			// every frame.
			if(shotState == ShotStates.Aiming)
			{
				snoreCounter += Time.deltaTime;
				if(snoreCounter >= snoreTime && !isSnoring)
				{
					isSnoring = true;
					currentPlayer.MaskState = MaskStates.Sleeping;
				}
			}
			
            yield return 0;
        }
    }

	//all FixedUpdate logic is here
    void FixedUpdate()
    {
		if (isPlaying)
        {
            ProcessStopBallQueue();
            ProcessEndShotQueue();
        }
    }
	
	//run logic for ending a shot of a ball
    void EndShot(GameObject ball)
    {
        ball.rigidbody.velocity = new Vector3(0, 0, 0);
        ball.rigidbody.Sleep();
		foreach(TikiPlayer player in GameManager.Instance.CurrentSession.Players)
		{
			if(player.Ball.Model == ball)
			{
				player.MaskState = MaskStates.Idle;
				break;
			}
		}
		TrailRenderer flames = null;
		if (ActiveBall != null)
        {
            flames = (TrailRenderer)ActiveBall.transform.Find("flames").GetComponent(typeof(TrailRenderer));
		}
        if (flames != null && flames.enabled)
        {
            flames.enabled = false;
        }
        if (currentPlayer.Ball.Model == ball)
        {
            shotState = ShotStates.Ready;
            Stroke strokeData = currentPlayer.CurrentStroke;
            strokeData.EndPosition = new GameVector3(ActiveBall.transform.position.x, ActiveBall.transform.position.y, ActiveBall.transform.position.z);
            strokeData.EndRotation = new GameVector3(ActiveBall.transform.eulerAngles.x, ActiveBall.transform.eulerAngles.y, ActiveBall.transform.eulerAngles.z);
            strokeData.EndTime = Time.time;
            MouseLook mouseLook = (MouseLook)currentPlayer.Ball.Model.GetComponent(typeof(MouseLook));
            mouseLook.Running = false;
			Vector3 prevPos = new Vector3(currentPlayer.CurrentStroke.StartPosition.X, currentPlayer.CurrentStroke.StartPosition.Y, currentPlayer.CurrentStroke.StartPosition.Z);
			if(Vector3.Distance(prevPos, HoleTarget.Instance.gameObject.transform.position) <= 4.0f)
			{
				currentPlayer.MaskState = MaskStates.Sad;
			}
        }
    }

    //re-drop a ball at the previous stroke location if it went out of bounds
    public void RedropBall(GameObject ball)
    {
        EndShot(ball);
        ReplayManager.Instance.StopRecording();
        TikiPlayer redropPlayer = null;
        foreach (TikiPlayer player in GameManager.Instance.CurrentSession.Players)
        {
            if (player.Ball.Model == ball)
            {
                redropPlayer = player;
                Stroke strokeData = player.CurrentStroke;
                if (currentPlayer == player)
                {
                    strokeData.CourseOut = true;
                }
                ball.transform.position = new Vector3(strokeData.StartPosition.X, strokeData.StartPosition.Y, strokeData.StartPosition.Z);
                ball.transform.eulerAngles = new Vector3(strokeData.StartRotation.X, strokeData.StartRotation.Y, strokeData.StartRotation.Z);
				AudioEntry redrop = AudioManager.GetAudioEntryByName("Ball Redrop");
                ParticleEmitter particles = (ParticleEmitter)ball.transform.GetComponentInChildren(typeof(ParticleEmitter));
                particles.Emit();
                if(redrop != null && redrop.Source != null)
                {
                    redrop.Source.Play();
                }

            }
        }
        if (redropPlayer == currentPlayer)
        {
            PrepareNextShot();
        }
    }
	
	//we need to prepare for the next shot when the active player is out of bounds or when the hole is finished.
    void PrepareNextShot()
    {
        GameSession session = GameManager.Instance.CurrentSession;
        TikiPlayer player = null;
        if (session.Players.Count > 1)
        {
            player = (TikiPlayer)session.GetNextPlayer();
            while (player.Finished && player != currentPlayer)
            {
                player = (TikiPlayer)session.GetNextPlayer();
            }
        }
        else
        {
            player = currentPlayer;
        }
        SwitchPlayers(player);
    }

    //sets the hit mask state of the player whose ball was struck by another ball.
    private void HandleCollisionEnter(GameObject sender, Collision collision)
    {
        if (collision.gameObject.name == "GolfBallNormal(Clone)")
        {
            foreach (TikiPlayer player in GameManager.Instance.CurrentSession.Players)
            {
                if (player.Ball.Model == collision.gameObject)
                {
					player.MaskState = MaskStates.Hit;
                    break;
                }
            }
        }
    }

	//every time a ball is colliding with a object for a fixed time step, this is run.
    private void HandleCollisionStay(GameObject sender, Collision collision)
    {
        if (isPlaying && collision.gameObject.GetComponent(typeof(NoStopZone)) == null)
        {
            TikiPlayer player = GetPlayerByBall(sender);
            if (sender != null && sender.rigidbody != null)
            {
                if (player == currentPlayer && shotState == ShotStates.Shooting)
                {
                    if (sender.rigidbody.velocity.magnitude < stopVelocity && sender.rigidbody.velocity.magnitude > 0)
                    {
                        if (player.Ball.ContactTime < stopTime)
                        {
                            player.Ball.ContactTime += Time.deltaTime;
                        }
                        else
                        {
                            endShotQueue.Add(player);
                        }
                    }
                    else if (sender.rigidbody.velocity.magnitude >= stopVelocity)
                    {
                        player.Ball.ContactTime = 0;
                    }
                    //handle case when a ball is caught between bunkers.
                    if (sender.rigidbody.velocity.magnitude <= catchAllVelocity && player.Ball.PanicTime < catchAllTime && sender.rigidbody.velocity.magnitude > 0)
                    {
                        player.Ball.PanicTime += Time.deltaTime;
                    }
                    else if (sender.rigidbody.velocity.magnitude > catchAllVelocity && player.Ball.PanicTime < catchAllTime)
                    {
                        player.Ball.PanicTime = 0;
                    }
                    else if (player.Ball.PanicTime >= catchAllTime)
                    {
                        endShotQueue.Add(player);
                    }
                }
                else if (shotState == ShotStates.Aiming)
                {
                    stopBallQueue.Add(sender);
                }
            }
            
        }
    }
    
    /// <summary>
    /// Each entry has its timers reset, its shot ended and recording stopped. The turn then passes
    /// once for the whole batch, after the queue is cleared.
    /// </summary>
    void ProcessEndShotQueue()
    {
        if (endShotQueue.Count > 0)
        {
            foreach (TikiPlayer player in endShotQueue)
            {
                player.Ball.ContactTime = 0;
                player.Ball.PanicTime = 0;
                EndShot(player.Ball.Model);
                ReplayManager.Instance.StopRecording();
            }
            endShotQueue.Clear();
            PrepareNextShot();
        }
    }

    /// <summary>
    /// Only balls that are slow but still measurably moving are zeroed, so balls already at rest
    /// are left alone.
    /// </summary>
    void ProcessStopBallQueue()
    {
        if (stopBallQueue.Count > 0)
        {
            foreach (GameObject ball in stopBallQueue)
            {
                if (ball.rigidbody.velocity.magnitude < stopVelocity && ball.rigidbody.velocity.magnitude > 0.00001f)
                {
                    ball.rigidbody.velocity = new Vector3(0, 0, 0);
                }
            }
            stopBallQueue.Clear();
        }
    }

    /// <summary>
    /// Resetting here means the stop timer counts only unbroken contact.
    /// </summary>
    private void HandleCollisionExit(GameObject sender, Collision collision)
    {
		GetPlayerByBall(sender).Ball.ContactTime = 0;
    }

    //helper method to retrieve specific player data via the ball.
    public TikiPlayer GetPlayerByBall(GameObject ball)
    {
        if (GameManager.Instance != null && GameManager.Instance.CurrentSession != null)
        {
            foreach (TikiPlayer player in GameManager.Instance.CurrentSession.Players)
            {
                if (player.Ball.Model == ball)
                {
                    return player;
                }
            }
        }
        return null;
    }

    //called when a period of a hole has been detected (before we go the score sheet
    public void FinishHole(GameObject ball)
    {
        foreach (TikiPlayer player in GameManager.Instance.CurrentSession.Players)
        {
            if (player.Ball.Model == ball && player.Finished == false)
            {
                EndShot(ball);
                player.Ball.State = GolfBallStates.HiddenWithMask;
				player.MaskState = player.CurrentScore.Value > ((Hole)GameManager.Instance.CurrentSession.CurrentLevel).Par ? MaskStates.FinishedBad : MaskStates.FinishedGood;
				Vector3 prevPos = new Vector3(player.CurrentStroke.StartPosition.X, player.CurrentStroke.StartPosition.Y, player.CurrentStroke.StartPosition.Z);
				if(player.CurrentScore.Value <= ((Hole)GameManager.Instance.CurrentSession.CurrentLevel).Par)
				{
					doReplay = Vector3.Distance(prevPos, HoleTarget.Instance.gameObject.transform.position) >= 5.0f;
				}
				else
				{
					doReplay = Vector3.Distance(prevPos, HoleTarget.Instance.gameObject.transform.position) >= 10.0f;
				}
                //check for hole in one
                if (player.CurrentScore.Value == 1)
                {
                    StateManager.EnableState("Hole In One");
					AudioEntry holeInOneSound = AudioManager.GetAudioEntryByName("Cheer 1");
	                if (holeInOneSound != null && holeInOneSound.Source != null)
	                {
	                    holeInOneSound.Source.Play();
	                }
                }
                player.Ball.State = GolfBallStates.HiddenWithMask;
                player.Finished = true;
                // Unsubscribing, leaving the registry and destroying the Rigidbody end this ball's
                // collision, stop and pit handling.
                Rigidbody rigidbody = (Rigidbody)player.Ball.Model.GetComponent(typeof(Rigidbody));
                if (rigidbody != null)
                {
                    GolfBallEvents events = (GolfBallEvents)player.Ball.Model.GetComponent(typeof(GolfBallEvents));
                    if (events != null)
                    {
                        events.OnBallCollisionStay -= new CollisionEventHandler(HandleCollisionStay);
                        events.OnBallCollisionExit -= new CollisionEventHandler(HandleCollisionExit);
                        events.OnBallCollisionEnter -= new CollisionEventHandler(HandleCollisionEnter);
                    }
                    if (registeredBalls.Contains(player.Ball))
                    {
                        registeredBalls.Remove(player.Ball);
                    }
                    GameObject.Destroy(rigidbody);
                }
                if (alwaysReplay)
                {
                    doReplay = true;
                }
                break;
            }
        }
    }

    //finishes the hole part after a slight delay
    public void ContinueFinishHole(TikiPlayer player)
    {
        player.Ball.State = GolfBallStates.HiddenNoMask;
        player.Ball.Cursed = false;
        if (doReplay)
        {
            doReplay = false;
            StartCoroutine("StartReplay");
        }
        else
        {
            ReplayManager.Instance.StopRecording();
            PrepareNextShot();
        }
    }
	
	/// <summary>
	/// Only shows the cursor.
	/// </summary>
	public void Finish()
	{
		Screen.showCursor = true;
	}
	
	/// <summary>
	/// After 2 seconds it restores the camera and ball through HideGameMenu, whose ghosting branch
	/// is skipped because the state is not Aiming. Replaying is set before the screen fades out,
	/// and SetupReplay runs when the fade ends.
	/// </summary>
	IEnumerator StartReplay()
	{
		yield return new WaitForSeconds(2);
        HideGameMenu();
        currentPlayer.MaskState = MaskStates.Idle;
        shotState = ShotStates.Replaying;
        SceneFader fade = SceneFader.Instance;
        fade.SceneFadeEnd += new SceneFadeEventHandler(SetupReplay);
        fade.FadeSceneAudio = false;
        fade.DisableCoverOnFinish = false;
        fade.FadeDuration = 2.0f;
        fade.FadeType = TweeningTypes.EaseOutQuadratic;
        fade.Fade(FadeDirections.Reverse);
	}

	/// <summary>
	/// Each fade-end handler removes itself first, so later fades do not run it again. It shows the
	/// score sheet, sends the camera to orbit HoleCameraTarget and fades back in over 0.5 s.
	/// </summary>
	void ShowScoreSheet(object sender, float time)
    {
        SceneFader.Instance.SceneFadeEnd -= new SceneFadeEventHandler(ShowScoreSheet);
        HideGameMenu();
        Screen.showCursor = true;
        StateManager.SetState("Score Sheet");
        ScoreSheetCalculator.Instance.DisplayScore();
        SmoothFollow camera = (SmoothFollow)MainCamera.GetComponent(typeof(SmoothFollow));
        camera.target = HoleCameraTarget;
        camera.SetMax();
        Rotater rotater = (Rotater)HoleCameraTarget.GetComponent(typeof(Rotater));
        rotater.StartRotation();
        SceneFader fade = SceneFader.Instance;
        fade.FadeSceneAudio = false;
        fade.DisableCoverOnFinish = true;
        fade.FadeDuration = 0.5f;
        fade.FadeType = TweeningTypes.EaseOutQuadratic;
        fade.Fade(FadeDirections.Forward);
    }

    /// <summary>
    /// Runs when the fade started by CloseScoreSheet ends.
    /// </summary>
    void EndHole(object sender, float time)
    {
        HideGameMenu();
        SceneFader.Instance.SceneFadeEnd -= new SceneFadeEventHandler(EndHole);
        GameManager.Instance.LoadNextLevel();
    }
    /// <summary>
    /// Chain: StartReplay fades out, SetupReplay fades in, ReplayShot plays to a marker,
    /// ReplayFinished starts FinishReplay, which fades out, then PrepareReturnFromReplay passes the
    /// turn and fades in, and ReturnFromReplay restores ghosting.
    /// </summary>
    void SetupReplay(object sender, float time)
    {
        SceneFader.Instance.SceneFadeEnd -= new SceneFadeEventHandler(SetupReplay);
        ReplayManager.Instance.StopRecording();
        //enable replay GUI
        if (LevelGUI != null)
        {
            StateManager.DisableState("Replay Graphic");
            StateManager.SetState("Replay");
            StateManager.EnableState("Replay Graphic");
        }
        currentPlayer.Ball.State = GolfBallStates.Normal;
        ReplayManager.Instance.Reset();
        MouseLook mouseLook = (MouseLook)currentPlayer.Ball.Model.GetComponent(typeof(MouseLook));
        mouseLook.Running = true;
        SceneFader.Instance.SceneFadeEnd += new SceneFadeEventHandler(ReplayShot);
        SceneFader.Instance.Fade(FadeDirections.Forward);
    }

    void ReplayShot(object sender, float time)
    {
        SceneFader.Instance.SceneFadeEnd -= new SceneFadeEventHandler(ReplayShot);
        // Places the marker one fade length before the recording's end. An 8-second recording with
        // the 2-second fade set in StartReplay gives a marker at 6 s.
        float length = (ReplayManager.Instance.Duration) - SceneFader.Instance.FadeDuration;
        ReplayManager.Instance.AddPlaybackMarker(length);
        ReplayManager.Instance.OnPlaybackMarkerReached += new ReplayTimeChangedEventHandler(ReplayFinished);
        ReplayManager.Instance.Play();
		AudioEntry cheerSound = AudioManager.GetAudioEntryByName("Cheer 1");
        if (cheerSound != null && cheerSound.Source != null)
        {
            cheerSound.Source.Play();
        }
    }

    /// <summary>
    /// Public, so playback can also be ended from outside; the state guard makes the second caller
    /// do nothing.
    /// </summary>
    public void ReplayFinished(object sender, float time)
    {
        ReplayManager.Instance.OnPlaybackMarkerReached -= new ReplayTimeChangedEventHandler(ReplayFinished);
        //a replay ends once, by its marker or by a skip
        if (shotState == ShotStates.Replaying)
        {
            shotState = ShotStates.Ready;
            StartCoroutine("FinishReplay");
        }
    }

    /// <summary>
    /// If the hole is over, CheckForEndOfHole has already started the score-sheet fade, so the
    /// return-from-replay chain is skipped. Otherwise ghosting is hidden before fading out.
    /// </summary>
    IEnumerator FinishReplay()
    {
		yield return new WaitForSeconds(1);
        MouseLook mouseLook = (MouseLook)currentPlayer.Ball.Model.GetComponent(typeof(MouseLook));
        mouseLook.Running = false;
        //we need to fade out and end this replay
        if (!CheckForEndOfHole())
        {
            foreach (GolfBall ball in registeredBalls)
            {
                ball.GhostedEnabled = false;
            }
            SceneFader.Instance.SceneFadeEnd += new SceneFadeEventHandler(PrepareReturnFromReplay);
            SceneFader.Instance.Fade(FadeDirections.Reverse);
        }
    }

    /// <summary>
    /// Stops playback still running after the marker, then passes the turn while the screen is
    /// covered, before fading back in.
    /// </summary>
    void PrepareReturnFromReplay(object sender, float time)
    {
        SceneFader.Instance.SceneFadeEnd -= new SceneFadeEventHandler(PrepareReturnFromReplay);
        if (ReplayManager.Instance.State == PlaybackStates.Playing)
        {
            ReplayManager.Instance.Stop();
        }
        PrepareNextShot();
        SceneFader.Instance.SceneFadeEnd += new SceneFadeEventHandler(ReturnFromReplay);
        SceneFader.Instance.Fade(FadeDirections.Forward);
    }

    /// <summary>
    /// Brings back ghosting on every registered ball once the screen is visible again.
    /// </summary>
    void ReturnFromReplay(object sender, float time)
    {
        SceneFader.Instance.SceneFadeEnd -= new SceneFadeEventHandler(ReturnFromReplay);
        foreach (GolfBall ball in registeredBalls)
        {
            ball.GhostedEnabled = true;
        }
    }
}
