/*
 * Drives hole play through scripted input. Scenes.PlayHole sets up a hole with the given number of
 * players. The helpers press keys, move the mouse axis, click Fire and deliver collision and
 * trigger messages by SendMessage, advancing the engine with Step and Run between them. The tests
 * then read ball velocity and position, the shot state on the gameplay singleton, mask textures,
 * sounds, GUI texts and the camera. They cover the hole set-up, the fly-over, path movers, shot
 * power and aiming, resting and lost balls, sinking, turn order, replays and the in-game menus.
 */
using UnityEngine;
using Xunit;

public class HolePlayTests : GameTest
{
	/// <summary>
	/// Where the last player's ball starts; the player before sits 0.333 to its left on x, and
	/// MoveFlag places the flag relative to this point.
	/// </summary>
	private static readonly Vector3 Tee = new Vector3(45.33625f, 33f, 147f);

	private static TikiGamePlayManager Play
	{
		get { return TikiGamePlayManager.Instance; }
	}

	private static GameObject Ball(int index)
	{
		return Player(index).Ball.Model;
	}

	/// <summary>
	/// Returns the texture name, which the tests compare against names made of a mask id and an
	/// expression, such as "0 frown".
	/// </summary>
	private static string Texture(Transform holder)
	{
		return holder.renderer.material.mainTexture.name;
	}

	private static bool Playing(string sound)
	{
		return GameObject.Find(sound).audio.isPlaying;
	}

	/// <summary>Holds the keys down for that long.</summary>
	private static void Hold(float seconds, params string[] keys)
	{
		foreach (string key in keys)
		{
			Input.SetKey(key, true);
		}
		EngineLoop.Run(seconds);
		foreach (string key in keys)
		{
			Input.SetKey(key, false);
		}
		// One more step after releasing lets the scripts see the keys go up before the next
		// action.
		EngineLoop.Step();
	}

	/// <summary>Pulls the mouse back by pull, then clicks.</summary>
	private static void Shoot(float pull)
	{
		// A negative Mouse Y is a pull back. One step lets the aim read it, and the axis is zeroed
		// again so later frames add no more pull before Fire clicks.
		Input.SetAxis("Mouse Y", -pull);
		EngineLoop.Step();
		Input.SetAxis("Mouse Y", 0);
		Scenes.Fire();
	}

	/// <summary>The ball rolls at speed on the surface for that long, touching it each frame.</summary>
	private static void Roll(GameObject ball, float speed, float seconds, GameObject surface = null)
	{
		surface = surface ?? Scenes.Make("Ground", null);
		ball.rigidbody.velocity = new Vector3(0, 0, speed);
		// Treats each step as 0.02 seconds, so 0.3 seconds gives about 15 frames.
		for (int frame = 0; frame < seconds / 0.02f; frame++)
		{
			// Reports contact with the surface on every frame, since the stop rules in these tests
			// are judged on a ball that touches something.
			ball.SendMessage("OnCollisionStay", new Collision(surface, Vector3.zero));
			EngineLoop.Step();
		}
	}

	/// <summary>Shoots and drops the ball in the cup.</summary>
	private static void Sink(int player)
	{
		Shoot(1);
		// Sends the trigger straight to the flag with the player's collider instead of moving the
		// ball into the cup.
		GameObject.Find("Flag").SendMessage("OnTriggerEnter", Ball(player).collider);
		EngineLoop.Step();
	}

	private static void MoveFlag(float distance)
	{
		GameObject.Find("Flag").transform.position = Tee + new Vector3(0, 0, distance);
	}

	[Fact]
	public void HoleSetUpPlacesBallsWithTheirMasksAndFinishRemovesThem()
	{
		GameSession session = Scenes.PlayHole(2);

		// With two players, ball 0 sits 0.333 left of the tee and ball 1 on it.
		AssertNear(Tee - new Vector3(0.333f, 0, 0), Ball(0).transform.position);
		AssertNear(Tee, Ball(1).transform.position);
		Assert.Equal("1 ball", Texture(Ball(1).transform.Find("ball")));
		Assert.Equal("1 normal", Texture(Ball(1).transform.Find("mask")));
		Assert.Equal("4", GameObject.Find("Par Value").guiText.text);
		Assert.Equal("1", GameObject.Find("Hole Number").guiText.text);
		Assert.Equal("1", GameObject.Find("Hole Number Stroke").guiText.text);
		Assert.Equal(0, Assert.IsType<TikiScore>(Assert.Single(Player(1).ScoreList)).Value);

		Player(0).CurrentScore.Value = 5;
		Player(1).CurrentScore.Value = 3;
		GameObject first = Ball(0);
		// Reloading the hole drops the model reference at once. The old object is only gone after
		// the next step, where a destroyed object tests false.
		GameManager.Instance.LoadLevel(session.CurrentLevel);
		Assert.Null(Player(0).Ball.Model);
		EngineLoop.Step();
		Assert.False(first);
		EngineLoop.Step();

		// Player 1, on 3, now starts ahead of player 0, on 5. Each player gains a second score
		// entry, reset to 0, for the new hole.
		Assert.Equal(1, session.CurrentPlayerIndex);
		Assert.Equal(2, Player(0).ScoreList.Count);
		Assert.Equal(0, Player(0).CurrentScore.Value);
	}

	[Fact]
	public void FlyOverFacesTheFlagUntilSkippedThenControlComesASecondLater()
	{
		Scenes.PlayHole(1, false);
		Transform camera = GameObject.Find("Main Camera").transform;
		EngineLoop.Run(7.5f);

		Assert.True(GameObject.Find("Fly Over").active);
		AssertNear(new Vector3(Tee.x, 38, 152), camera.position, 0.3f);
		AssertNear((Scenes.FlagPosition - camera.position).normalized, camera.forward);

		GameObject.Find("Skip").SendMessage("OnMouseDown");
		// A shot made right after skipping must not move the ball; only after a further second is
		// control back and the shot state becomes Shooting.
		Shoot(5);
		Assert.Equal(Vector3.zero, Ball(0).rigidbody.velocity);
		Assert.False(GameObject.Find("Fly Over"));
		EngineLoop.Run(1);
		Shoot(5);
		Assert.Equal(ShotStates.Shooting, Play.ShotState);
	}

	[Theory]
	[InlineData(false, false, 10)]
	[InlineData(true, false, 7.75f)]
	[InlineData(false, true, 3.25f)]
	public void PathStopsReversesOrRestartsAtItsEnd(bool pingPong, bool loop, float z)
	{
		PathManager path = Scenes.Make("Mover", null, typeof(PathManager)).GetComponent<PathManager>();
		int finished = 0;
		path.OnPathFinished += sender => finished++;
		path.Target = path.transform;
		path.PingPong = pingPong;
		path.Loop = loop;
		// The path runs from z 1 at time 0 to z 10 at time 1, a speed of 9 units per second.
		path.AddWayPoint(new WayPoint(new Vector3(0, 0, 1), 0));
		path.AddWayPoint(new WayPoint(new Vector3(0, 0, 10), 1));
		EngineLoop.Step();
		path.Play();
		EngineLoop.Run(1.3f);

		// The expected z values sit 0.25 seconds into the next leg: 10 - 2.25 = 7.75 when
		// reversing and 1 + 2.25 = 3.25 when looping. Without either, the mover stays at 10, and
		// in every case OnPathFinished fires once.
		AssertNear(new Vector3(0, 0, z), path.transform.position, 0.5f);
		Assert.Equal(1, finished);
		Assert.Equal(pingPong, path.IsPingPonging);
	}

	[Fact]
	public void APathsFirstLegStartsWhereItsTargetIs()
	{
		PathManager path = Scenes.Make("Mover", null, typeof(PathManager)).GetComponent<PathManager>();
		path.Target = path.transform;
		path.transform.position = new Vector3(0, 0, 4);
		path.AddWayPoint(new WayPoint(new Vector3(0, 0, 8), 1));
		EngineLoop.Step();
		path.Play();
		EngineLoop.Run(0.5f);

		// Halfway through a one-second leg from z 4 to z 8 gives z 6, which only holds if the leg
		// starts at the target's own position.
		AssertNear(new Vector3(0, 0, 6), path.transform.position, 0.2f);
	}

	[Fact]
	public void AimedShotLeavesAlongItsFacingCountsAndRecords()
	{
		Scenes.PlayHole(1);
		// Turning left first makes sure the launch follows the ball's facing rather than a fixed
		// axis.
		Hold(0.2f, "left");
		Shoot(7);

		Vector3 velocity = Ball(0).rigidbody.velocity;
		Assert.NotEqual(0, Ball(0).transform.eulerAngles.y);
		// A pull of 7 is expected to give 18.29 along the ball's forward direction.
		AssertNear(Ball(0).transform.forward * 18.29f, velocity, 0.05f);
		Assert.Equal(1, Player(0).CurrentScore.Value);
		Assert.Equal("1", GameObject.Find("Player Score").guiText.text);
		Assert.True(Playing("Speed Shot"));
		Assert.Equal(PlaybackStates.Recording, ReplayManager.Instance.State);
		Assert.False(GameObject.Find("Guide Camera"));
		EngineLoop.Step();
		MotionBlur blur = GameObject.Find("Main Camera").GetComponent<MotionBlur>();
		Assert.True(blur.enabled);
		Assert.Equal(0.4f * 3.29f / 10, blur.blurAmount, 2);
		Assert.True(Ball(0).transform.Find("flames").renderer.enabled);
		EngineLoop.Run(0.5f);
		Transform camera = GameObject.Find("Main Camera").transform;
		AssertNear((Ball(0).transform.position - camera.position).normalized, camera.forward);
	}

	[Fact]
	public void ARestingBallEndsTheShotButNotOnANoStopZoneAndTheNextPlayerAims()
	{
		Scenes.PlayHole(2);
		MoveFlag(3);
		Shoot(1);
		// The ramp is a NoStopZone, so a second of slow rolling on it leaves the shot still
		// running.
		Roll(Ball(0), 0.1f, 1, Scenes.Make("Ramp", null, typeof(NoStopZone)));
		Assert.Equal(ShotStates.Shooting, Play.ShotState);

		// The same slow roll on ordinary ground ends the shot. The stroke records the end
		// position, the ball is halted with a frown and the turn passes to player 1, whose guide
		// shows.
		Roll(Ball(0), 0.1f, 0.3f);
		Stroke stroke = Player(0).CurrentStroke;
		Assert.Equal(Ball(0).transform.position.z, stroke.EndPosition.Z);
		Assert.Equal(Vector3.zero, Ball(0).rigidbody.velocity);
		Assert.Equal("0 frown", Texture(Ball(0).transform.Find("mask")));
		Assert.Equal(1, GameManager.Instance.CurrentSession.CurrentPlayerIndex);
		Assert.Same(Ball(1), Play.ActiveBall);
		Assert.True(Ball(1).transform.Find("guide").gameObject.active);
		Assert.Equal(ShotStates.Aiming, Play.ShotState);
	}

	[Fact]
	public void AFallOrANoBallZonePutsTheBallBackAtItsStrokeStartAndTheNextPlayerAims()
	{
		Scenes.PlayHole(2);
		GameObject ball = Ball(0);
		Shoot(1);
		// Dropping the ball to y -11 counts as a fall. Ball 0 goes back to its start, is marked
		// CourseOut, emits one particle and plays the redrop sound.
		ball.transform.position = new Vector3(0, -11, 0);
		EngineLoop.Step();

		AssertNear(Tee - new Vector3(0.333f, 0, 0), ball.transform.position);
		Assert.True(((Stroke)Player(0).Strokes[0]).CourseOut);
		Assert.Equal(1, ball.GetComponent<ParticleEmitter>().particleCount);
		Assert.True(Playing("Ball Redrop"));
		EngineLoop.Step();
		Assert.Same(Ball(1), Play.ActiveBall);

		ball = Ball(1);
		Shoot(1);
		EngineLoop.Run(0.2f);
		// A collision with a NoBallZone does the same for ball 1, returning it to the tee with the
		// splash sound.
		Scenes.Make("Water", null, typeof(NoBallZone)).SendMessage("OnCollisionEnter", new Collision(ball, Vector3.zero));
		AssertNear(Tee, ball.transform.position);
		Assert.True(((Stroke)Player(1).Strokes[0]).CourseOut);
		Assert.True(Playing("Ball Splash"));
		Assert.Equal(2, Player(0).Strokes.Count);
	}

	[Fact]
	public void SinkingFinishesThePlayerThenTheNextPlaysAndAllInShowsTheScoreSheet()
	{
		Scenes.PlayHole(2);
		MoveFlag(3);
		Sink(0);

		Assert.True(Player(0).Finished);
		// A sunk ball is deactivated and loses its rigidbody. The next ball only becomes active
		// after 0.6 seconds.
		Assert.False(Ball(0).active);
		Assert.Null(Ball(0).rigidbody);
		Assert.True(GameObject.Find("Hole In One").active);
		Assert.True(Playing("Hole Par"));
		Assert.Equal(1, GameObject.Find("burst").GetComponent<ParticleEmitter>().particleCount);
		EngineLoop.Run(0.6f);
		Assert.Same(Ball(1), Play.ActiveBall);

		Sink(1);
		EngineLoop.Run(3);
		Assert.True(StateManager.GetStateByName("Score Sheet").StateEnabled);
		Assert.Same(GameObject.Find("target").transform, GameObject.Find("Main Camera").GetComponent<SmoothFollow>().target);
	}

	[Fact]
	public void TheLastSinkDuringTheFadeBackFromAReplayStillShowsTheScoreSheet()
	{
		Scenes.PlayHole(2);
		Scenes.Fire();
		EngineLoop.Run(8);
		Roll(Ball(0), 0.1f, 0.3f);
		// The timings put the final sink inside the fade back from the replay, while ball 0 is
		// active and the fader is still running.
		Scenes.SinkPutt(Ball(1));
		EngineLoop.Run(22.5f);
		Assert.Same(Ball(0), Play.ActiveBall);
		Assert.True(SceneFader.Instance.IsFading);

		Sink(0);
		EngineLoop.Run(3);
		Assert.True(StateManager.GetStateByName("Score Sheet").StateEnabled);
	}

	[Fact]
	public void MasksSleepWakeOnTheShotAndReturnToTheirScale()
	{
		Scenes.PlayHole(1);
		Transform mask = Ball(0).transform.Find("mask");
		AudioSource voice = Ball(0).transform.Find("ball").audio;
		GUITexture icon = GameObject.Find("Mask Icon").guiTexture;
		// After 15 idle seconds the mask and its icon sleep, and the snore clip loops on the ball.
		EngineLoop.Run(15);

		Assert.Equal("0 sleep", Texture(mask));
		Assert.Equal("0 sleep", icon.texture.name);
		Assert.True(voice.isPlaying && voice.loop);
		Assert.Equal("0 snore", voice.clip.name);

		Shoot(1);
		Assert.Equal("0 hit", Texture(mask));
		Assert.False(voice.loop);
		EngineLoop.Run(0.6f);
		Assert.Equal("0 normal", Texture(mask));

		// A gem alone switches the mask to smile.
		Player(0).TotalGems++;
		Assert.Equal("0 smile", Texture(mask));
		Transform camera = GameObject.Find("Main Camera").transform;
		// After the camera moves sideways, one step turns the mask to face it on the horizontal
		// plane only.
		camera.position += new Vector3(10, 0, 0);
		Vector3 toCamera = camera.position - mask.position;
		EngineLoop.Step();
		AssertNear(new Vector3(toCamera.x, 0, toCamera.z).normalized, mask.forward, 0.05f);
	}

	[Fact]
	public void AHitMaskGrowsThenGoesBackToThePrefabScaleThoughMaskManagerWakesFirst()
	{
		Scenes.PlayHole(1);
		Transform mask = Ball(0).transform.Find("mask");
		Shoot(1);
		EngineLoop.Run(0.2f);
		Assert.True(mask.localScale.x > 0.5f);
		EngineLoop.Run(0.4f);
		// Once the hit effect ends the mask is back to exactly 0.5, even though it grew larger in
		// between.
		Assert.Equal(0.5f, mask.localScale.x);
	}

	[Fact]
	public void EscapeOpensTheGameMenuAndContinueClosesItAndMShowsTheDialog()
	{
		Scenes.PlayHole(1);
		Hold(0.02f, "escape");

		Assert.True(GameObject.Find("Game Menu").active);
		Assert.False(Ball(0).active);
		Assert.True(Screen.showCursor);
		GameObject.Find("Continue").SendMessage("OnMouseUp");
		Assert.False(GameObject.Find("Game Menu"));
		Assert.True(Ball(0).active);
		Assert.False(Screen.showCursor);

		Transform dialog = GameObject.Find("Dialog").transform;
		Assert.False(dialog.Find("Resume").gameObject.active);
		Hold(0.02f, "m");
		Assert.True(dialog.Find("Dialog Texture").gameObject.active);
		dialog.Find("Resume").SendMessage("OnMouseDown");
		Assert.False(dialog.Find("Dialog Texture").gameObject.active);
	}

	[Fact]
	public void EqualsLoadsTheNextLevelOnlyInTestMode()
	{
		Scenes.PlayHole(1).Levels.Add(new Level("Next", "Next", false));
		// Without test mode "=" is ignored and the hole stays loaded. Holding "f" and "u" together
		// turns test mode on, after which "=" loads the added level.
		Hold(0.02f, "=");
		Assert.Equal("Course1Hole7", Application.loadedLevelName);

		Hold(0.02f, "f", "u");
		Hold(0.02f, "=");
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void SkipLevelLoadsTheNextLevel()
	{
		Scenes.PlayHole(1).Levels.Add(new Level("Next", "Next", false));
		GameObject.Find("Skip Level").SendMessage("OnMouseDown");
		EngineLoop.Step();
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void TurnsSkipFinishedPlayers()
	{
		Scenes.PlayHole(3);
		Player(1).Finished = true;
		Shoot(1);
		Roll(Ball(0), 0.1f, 0.3f);
		// With player 1 finished, turns go from player 0 to player 2 and back to player 0.
		Assert.Same(Ball(2), Play.ActiveBall);
		Shoot(1);
		Roll(Ball(2), 0.1f, 0.3f);
		Assert.Same(Ball(0), Play.ActiveBall);
	}

	[Theory]
	[InlineData(0.1f, 0.2f, false)]
	[InlineData(0.1f, 0.3f, true)]
	[InlineData(0.4f, 4.9f, false)]
	[InlineData(0.4f, 5.1f, true)]
	[InlineData(0.6f, 6, false)]
	public void SlowBallsStopAfterAQuarterSecondAndStuckOnesAfterFive(float speed, float seconds, bool ended)
	{
		Scenes.PlayHole(1);
		Shoot(1);
		Roll(Ball(0), speed, seconds);
		Assert.Equal(ended ? ShotStates.Aiming : ShotStates.Shooting, Play.ShotState);
	}

	[Theory]
	[InlineData(null, 100, 25.7f, "Speed Shot")]
	[InlineData(null, -100, 1, "Put Shot")]
	[InlineData(null, 5, 13.35f, "Mid Shot")]
	[InlineData("down", 0, 25.7f, "Speed Shot")]
	public void PowerIsClampedAndPicksTheShotSound(string key, float pull, float speed, string sound)
	{
		Scenes.PlayHole(1);
		if (key != null)
		{
			Hold(1, key);
		}
		Shoot(pull);
		Assert.Equal(speed, Ball(0).rigidbody.velocity.magnitude, 2);
		Assert.True(Playing(sound));
		Assert.Equal(sound == "Put Shot", Playing("Put Shot"));
	}

	[Theory]
	[InlineData(3, false, "0 smile", true)]
	[InlineData(4, false, "0 frown", false)]
	[InlineData(4, true, "0 frown", true)]
	public void ParPicksTheFinishedMaskAndWhichPuttsAreReplayed(int strokesBefore, bool alwaysReplay, string mask, bool replay)
	{
		Scenes.PlayHole(1);
		if (alwaysReplay)
		{
			Hold(0.02f, "f", "u");
			Hold(0.02f, "r");
		}
		MoveFlag(7);
		Player(0).CurrentScore.Value = strokesBefore;
		Sink(0);
		Assert.Equal(mask, Texture(Ball(0).transform.Find("mask")));
		EngineLoop.Run(2.6f);
		Assert.Equal(replay, Play.ShotState == ShotStates.Replaying);
	}
}
