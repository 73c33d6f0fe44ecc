/*
 * Exercises the course behaviours one at a time in scenes built by Scenes and driven by
 * EngineLoop: gem and uber pickups with their score and ball effects, the teleporter, the movers,
 * the lightning storm, image effects, mesh combining, ball resets, the score display and the
 * launch test script. Hits are faked by sending OnTriggerEnter or OnCollisionEnter directly, and
 * most tests step once after building a scene and before sending the message. Timings are checked
 * by running EngineLoop for given spans of game time. Pickup and Part are shared builders for the
 * pickup and mesh tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CourseTests : GameTest
{
	/// <summary>
	/// Builds an object named after T that carries only T, and sets its public ParticleEffect field
	/// by name, so one helper serves both pickup types; a type without that field makes GetField
	/// return null and the call throw.
	/// </summary>
	private static T Pickup<T>() where T : MonoBehaviour
	{
		T pickup = Scenes.Make(typeof(T).Name, null, typeof(T)).GetComponent<T>();
		pickup.GetType().GetField("ParticleEffect").SetValue(pickup, Scenes.Effect("Sparkle"));
		return pickup;
	}

	[Fact]
	public void AGemIsCollectedAndEveryTenGemsTakeAStrokeOffWithTheGemBonus()
	{
		Scenes.PlayHole(1);
		TikiPlayer player = Player(0);
		AudioSource sound = Scenes.Sound("Gem Pickup");
		GemPickup gem = Pickup<GemPickup>();
		gem.PickupAmount = 10;
		player.CurrentScore.Value = 3;
		EngineLoop.Step();

		gem.SendMessage("OnTriggerEnter", player.Ball.Model.collider);
		EngineLoop.Step();

		// Destroy takes effect only at the end of a frame, so the gem reads as false only after
		// the Step above.
		Assert.False(gem);
		Assert.NotNull(GameObject.Find("Sparkle(Clone)"));
		Assert.True(sound.isPlaying);
		TikiScore score = (TikiScore)player.CurrentScore;
		// Ten gems reach the bonus: the score of 3 loses one stroke to become 2, StrokesOff
		// records -1, and GemsToGo is back at ten for the next bonus.
		Assert.Equal(new[] { 10, 2, -1, 10, 10 }, new[] { score.Gems, score.Value, score.StrokesOff, player.TotalGems, player.GemsToGo });
		// The Gem Bonus state shows the player's name, the stroke change, the gem count and the
		// new score.
		Assert.True(StateManager.GetStateByName("Gem Bonus").StateEnabled);
		Assert.Equal(player.Name, GameObject.Find("Bonus Player Name").guiText.text);
		Assert.Equal("Strokes: -1", GameObject.Find("Bonus Value").guiText.text);
		Assert.Equal("10", GameObject.Find("Gem Count").guiText.text);
		Assert.Equal("2", GameObject.Find("Player Score").guiText.text);
	}

	[Fact]
	public void AnUberPickupGivesAGiantBallASuperBounceOrFiveOrTenGems()
	{
		Scenes.PlayHole(1);
		TikiPlayer player = Player(0);
		GameObject ball = player.Ball.Model;
		Transform mask = ball.transform.Find("mask");
		AudioSource grow = Scenes.Sound("Vortext Hit"), shrink = Scenes.Sound("Vortex Escape"), curse = Scenes.Sound("Curse");
		PhysicMaterial normal = new PhysicMaterial(), bounce = new PhysicMaterial();
		Scenes.Fire();
		HashSet<string> seen = new HashSet<string>();
		// Each try builds a fresh pickup and hits the same ball until all four outcomes (5 gems,
		// 10 gems, super bounce, giant) have appeared; 60 tries bound the wait, and the failure
		// message lists what was seen.
		for (int tries = 0; seen.Count < 4; tries++)
		{
			Assert.True(tries < 60, "effects seen: " + string.Join(", ", seen));
			UberPickup uber = Pickup<UberPickup>();
			uber.NormalPhysics = normal;
			uber.BouncePhysics = bounce;
			int gems = player.TotalGems;
			EngineLoop.Run(1);
			// The mask's local position is taken before the hit so the giant branch can check that
			// it is divided by four and later restored.
			Vector3 maskAt = mask.localPosition;
			uber.SendMessage("OnTriggerEnter", ball.collider);
			EngineLoop.Run(0.3f);
			// The outcome is told apart by its result: a change in gems, a cursed ball for the
			// bounce, and otherwise the giant ball.
			if (player.TotalGems != gems)
			{
				Assert.Contains(player.TotalGems - gems, new[] { 5, 10 });
				seen.Add("gems " + (player.TotalGems - gems));
				Assert.False(player.UberEffect);
			}
			else if (player.Ball.Cursed)
			{
				seen.Add("bounce");
				Assert.True(curse.isPlaying && ball.transform.Find("SuperBounce").gameObject.active);
				Assert.Same(bounce, ball.collider.material);
				Assert.Equal(5, ball.rigidbody.velocity.y);
				EngineLoop.Run(10);
				Assert.False(player.Ball.Cursed || ball.transform.Find("SuperBounce").gameObject.active);
				Assert.Same(normal, ball.collider.material);
				// The bounce left the ball moving up at 5, so its velocity is cleared before the
				// next try.
				ball.rigidbody.velocity = Vector3.zero;
			}
			else
			{
				seen.Add("giant");
				Assert.True(grow.isPlaying);
				// At ball scale 4 the mask's local scale of 0.125 keeps its world scale at 0.5 (4
				// × 0.125), the same as 1 × 0.5 afterwards, and its local height is quartered so
				// its world offset stays the same.
				Assert.Equal(new[] { 4, 0.125f, maskAt.y / 4 }, new[] { ball.transform.localScale.x, mask.localScale.x, mask.localPosition.y });
				// The ball stays giant through 29.5 s and shrinks back by 30 s.
				EngineLoop.Run(29.5f);
				Assert.Equal(4, ball.transform.localScale.x);
				EngineLoop.Run(0.5f);
				Assert.True(shrink.isPlaying);
				Assert.Equal(new[] { 1, 0.5f, maskAt.y }, new[] { ball.transform.localScale.x, mask.localScale.x, mask.localPosition.y });
			}
			// Every outcome parks the used pickup at y = -10000.
			Assert.Equal(-10000, uber.transform.position.y);
		}
	}

	[Fact]
	public void GemAndUberPickupRules()
	{
		Scenes.PlayHole(2);
		TikiPlayer first = Player(0), second = Player(1);
		GemPickup gem = Pickup<GemPickup>(), other = Pickup<GemPickup>();
		gem.PickupAmount = 10;
		// A score of 1 leaves no stroke to take off, and the second player's ball is finished, so
		// it should collect nothing.
		first.CurrentScore.Value = 1;
		second.Finished = true;
		EngineLoop.Step();

		gem.SendMessage("OnTriggerEnter", first.Ball.Model.collider);
		other.SendMessage("OnTriggerEnter", second.Ball.Model.collider);
		EngineLoop.Step();

		// The ten gems still count, but the score stays 1 and StrokesOff stays 0, which the bonus
		// text shows as Strokes: 0.
		Assert.Equal(new[] { 1, 0, 10 }, new[] { first.CurrentScore.Value, ((TikiScore)first.CurrentScore).StrokesOff, first.TotalGems });
		Assert.Equal("Strokes: 0", GameObject.Find("Bonus Value").guiText.text);
		Assert.True(other);
		Assert.Equal(0, second.TotalGems);

		UberPickup uber = Pickup<UberPickup>();
		EngineLoop.Step();
		uber.SendMessage("OnTriggerEnter", first.Ball.Model.collider);
		// A second hit on the same pickup in the same frame must not throw, and the pickup stays
		// parked.
		uber.SendMessage("OnTriggerEnter", first.Ball.Model.collider);
		Assert.Equal(-10000, uber.transform.position.y);
	}

	[Fact]
	public void ATeleporterSendsTheBallOutOfItsExitOnceUnlocked()
	{
		Scenes.PlayHole(1);
		GameObject ball = Player(0).Ball.Model;
		Teleporter teleporter = Scenes.Make("Teleporter", null, typeof(Teleporter)).GetComponent<Teleporter>();
		GameObject entry = teleporter.StartPoint = Scenes.Make("Entry", null, typeof(TeleportEvents), typeof(AudioSource), typeof(ParticleEmitter));
		GameObject exit = teleporter.EndPoint = Scenes.Make("Exit", null, typeof(AudioSource), typeof(ParticleEmitter));
		exit.transform.position = new Vector3(50, 30, 160);
		exit.transform.eulerAngles = new Vector3(0, 90, 0);
		teleporter.EndOffset = Vector3.up;
		teleporter.StartSound = entry.audio;
		teleporter.StartEmitter = entry.GetComponent<ParticleEmitter>();
		teleporter.ExitSound = exit.audio;
		teleporter.ExitEmitter = exit.GetComponent<ParticleEmitter>();
		teleporter.TeleportDelay = 0.5f;
		teleporter.UnlockValue = 15;
		EngineLoop.Step();

		// Without the 15 gems of UnlockValue the entry ignores the ball: it stays active, silent
		// and at its speed.
		ball.rigidbody.velocity = new Vector3(0, 0, 3);
		entry.SendMessage("OnTriggerEnter", ball.collider);
		Assert.True(ball.active);
		Assert.False(entry.audio.isPlaying);
		AssertNear(new Vector3(0, 0, 3), ball.rigidbody.velocity);

		Player(0).TotalGems = 15;
		// The first pass keeps the ball's speed of 3; the settings changed at the end of the loop
		// body make the second pass leave at AlternateExitSpeed 7.
		foreach (float speed in new[] { 3f, 7f })
		{
			ball.rigidbody.velocity = new Vector3(0, 0, 3);
			entry.SendMessage("OnTriggerEnter", ball.collider);
			Assert.False(ball.active);
			Assert.True(entry.audio.isPlaying);
			float start = Time.time;
			while (!ball.active)
			{
				EngineLoop.Step();
			}
			// The ball stays hidden for TeleportDelay, 0.5 s, with slack for frame length.
			Assert.InRange(Time.time - start, 0.45f, 0.55f);
			// It reappears at the exit plus EndOffset, one unit up.
			AssertNear(exit.transform.position + Vector3.up, ball.transform.position, 0.001f);
			// The exit has yaw 90, which turns forward (0, 0, 1) into (1, 0, 0), so the ball
			// leaves along +x at the chosen speed.
			AssertNear(new Vector3(speed, 0, 0), ball.rigidbody.velocity, 0.001f);
			Assert.True(exit.audio.isPlaying);
			teleporter.UseOriginalSpeed = false;
			teleporter.AlternateExitSpeed = 7;
		}
		// Each emitter emitted once per pass, two in all.
		Assert.Equal(new[] { 2, 2 }, new[] { entry.GetComponent<ParticleEmitter>().particleCount, exit.GetComponent<ParticleEmitter>().particleCount });
	}

	[Fact]
	public void MoversPushTurnAndSpin()
	{
		GameObject ball = Scenes.Make("Ball", null, typeof(Rigidbody), typeof(SphereCollider));
		PushBall push = Scenes.Make("Push", null, typeof(PushBall)).GetComponent<PushBall>();
		push.transform.eulerAngles = new Vector3(0, 90, 0);
		push.ForceDirection = Vector3.forward;
		push.ForceMagnitude = 4;
		Rotater rotater = Scenes.Make("Rotater", null, typeof(Rotater)).GetComponent<Rotater>();
		rotater.VelocityY = 10;
		PhysicsRotater physics = Scenes.Make("Physics Rotater", null, typeof(PhysicsRotater)).GetComponent<PhysicsRotater>();
		physics.AppliedRotation = new Vector3(0, 5, 0);
		Transform spin = Scenes.Make("Spin", ball.transform, typeof(SpinBall)).transform;

		push.SendMessage("OnTriggerEnter", ball.collider);
		// The push direction is taken in the pusher's frame: forward turned by yaw 90 is +x, times
		// ForceMagnitude 4.
		AssertNear(new Vector3(4, 0, 0), ball.rigidbody.velocity, 0.001f);
		EngineLoop.Step();
		EngineLoop.Step();
		Assert.Equal(30, rotater.transform.eulerAngles.y, 3);
		Assert.Equal(10, physics.transform.eulerAngles.y, 3);
		Assert.True(Quaternion.Angle(Quaternion.AngleAxis(-16, Vector3.forward), spin.rotation) < 0.01f);

		// With both rotaters stopped and the ball asleep, one more step must change none of the
		// three rotations.
		rotater.StopRotation();
		physics.Running = false;
		ball.rigidbody.Sleep();
		Quaternion spun = spin.rotation;
		EngineLoop.Step();
		Assert.Equal(30, rotater.transform.eulerAngles.y, 3);
		Assert.Equal(10, physics.transform.eulerAngles.y, 3);
		Assert.True(spun == spin.rotation);

		rotater.VelocityY = 0;
		rotater.VelocityX = 5;
		rotater.StartRotation();
		EngineLoop.Step();
		// Restarted with only VelocityX set, the rotater turns about x while keeping its 30
		// degrees about y.
		Assert.True(Quaternion.Angle(Quaternion.Euler(10, 30, 0), rotater.transform.rotation) < 0.01f);
	}

	[Fact]
	public void LightningStrikesThenThunderRollsTheSkyFlickersAndItRains()
	{
		LightningAndThunderEffect storm = Scenes.Make("Storm", null, typeof(Light), typeof(AudioSource), typeof(LightningAndThunderEffect)).GetComponent<LightningAndThunderEffect>();
		ParticleEmitter rain = storm.EmitterToTrigger = Scenes.Make("Rain", null, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		storm.LightningEmitter = Scenes.Make("Bolt", null, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		storm.Water = Scenes.Make("Water", null, typeof(Animation)).transform;
		Camera sky = storm.cameraToTintSky = Scenes.Make("Camera", null, typeof(Camera)).camera;
		Color skyColor = sky.backgroundColor;
		storm.skyTintColor = Color.white;
		// Setting each minimum equal to its maximum removes the randomness, so the strike comes at
		// exactly 25 s and thunder exactly 1 s after it.
		storm.minLightningPeriod = storm.maxLightningPeriod = 25;
		storm.minThunderDelay = storm.maxThunderDelay = 1;
		storm.minLightningEventPeriod = storm.maxLightningEventPeriod = 0.2f;
		storm.light.enabled = rain.emit = false;

		// At 24.9 s nothing has happened; by 25.1 s the light, rain, light colour and sky tint are
		// on, but thunder is not yet heard.
		EngineLoop.Run(24.9f);
		Assert.False(storm.light.enabled || rain.emit);
		EngineLoop.Run(0.2f);
		Assert.True(storm.light.enabled && rain.emit);
		Assert.NotEqual(Color.white, storm.light.color);
		Assert.NotEqual(skyColor, sky.backgroundColor);
		Assert.False(storm.audio.isPlaying);

		// A second later thunder and the water animation play, one bolt particle was emitted, and
		// the light and sky are back to normal.
		EngineLoop.Run(1);
		Assert.True(storm.audio.isPlaying && storm.Water.animation.isPlaying);
		Assert.Equal(1, storm.LightningEmitter.particleCount);
		Assert.False(storm.light.enabled);
		Assert.Equal(skyColor, sky.backgroundColor);
		// Twenty seconds on, the rain has stopped.
		EngineLoop.Run(20);
		Assert.False(rain.emit);
	}

	[Fact]
	public void SepiaToneRendersThroughItsMaterial()
	{
		SepiaToneEffect sepia = Scenes.Make("Camera", null, typeof(Camera), typeof(SepiaToneEffect)).GetComponent<SepiaToneEffect>();
		RenderTexture source = new RenderTexture(), destination = new RenderTexture();

		// OnRenderImage is a non-public message, so it is called by reflection; the test expects
		// ImageEffects to report the effect's own material and both textures.
		typeof(SepiaToneEffect).GetMethod("OnRenderImage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sepia, new object[] { source, destination });

		Assert.Same(typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sepia), ImageEffects.LastMaterial);
		Assert.Same(source, ImageEffects.LastSource);
		Assert.Same(destination, ImageEffects.LastDestination);
	}

	[Theory]
	[InlineData(QualityLevel.Simple, false)]
	[InlineData(QualityLevel.Good, true)]
	public void MotionBlurIsRemovedAtHoleSetUpBelowQualityGood(QualityLevel quality, bool kept)
	{
		// The quality is set before the hole is played because the check happens at set-up.
		QualitySettings.currentLevel = quality;
		Scenes.PlayHole(1, false);
		// The cast uses Object's bool operator, so a destroyed MotionBlur counts as removed.
		Assert.Equal(kept, (bool)GameObject.Find("Main Camera").GetComponent<MotionBlur>());
	}

	/// <summary>
	/// Adds a child whose mesh has the given vertex count with the first vertex at (1, 0, 0), one
	/// forward normal, one tangent (1, 0, 0) with w = -1, the triangle 0, 1, 2, and the given strip
	/// on submesh 0.
	/// </summary>
	private static MeshFilter Part(Transform parent, Material material, int vertices, int[] strip)
	{
		MeshFilter part = Scenes.Make("Part", parent, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>();
		part.renderer.sharedMaterial = material;
		part.sharedMesh = new Mesh();
		part.sharedMesh.vertices = new Vector3[vertices];
		part.sharedMesh.vertices[0] = Vector3.right;
		part.sharedMesh.normals = new[] { Vector3.forward };
		part.sharedMesh.tangents = new[] { new Vector4(1, 0, 0, -1) };
		part.sharedMesh.triangles = new[] { 0, 1, 2 };
		part.sharedMesh.SetTriangleStrip(strip, 0);
		return part;
	}

	[Fact]
	public void CombineChildrenMergesTheMeshesOfEachMaterialIntoItsOwnSpace()
	{
		Material stone = new Material(), wood = new Material();
		Transform one = Scenes.Make("One", null, typeof(CombineChildren)).transform;
		MeshFilter turned = Part(one, stone, 5, new[] { 0, 1, 2, 3, 4 });
		turned.transform.localPosition = new Vector3(0, 0, 2);
		turned.transform.localEulerAngles = new Vector3(0, 90, 0);
		Part(one, stone, 4, new[] { 0, 1, 2, 3 });
		// The parent moves only after its parts are placed; the combined mesh is in the parent's
		// own space, so this move does not show in its vertices.
		one.position = new Vector3(10, 0, 0);
		Transform two = Scenes.Make("Two", null, typeof(CombineChildren)).transform;
		Part(two, stone, 3, new int[0]);
		Part(two, stone, 3, new[] { 0, 1, 2 });
		Part(two, wood, 3, new[] { 0, 1, 2 });

		EngineLoop.Step();

		Mesh mesh = one.GetComponent<MeshFilter>().sharedMesh;
		Assert.Same(stone, one.renderer.sharedMaterial);
		Assert.False(turned.renderer.enabled);
		// The stone strips 0-4 and 0-3 are joined, with the second offset by the first part's five
		// vertices to 5-8. The repeated 4 and 5 make zero-area triangles linking the two strips,
		// and the extra 5 keeps the winding after the first strip's odd length of five.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 4, 5, 5, 5, 6, 7, 8 }, mesh.GetTriangleStrip(0));
		// The turned part's vertex (1, 0, 0), rotated by yaw 90, becomes (0, 0, -1), and adding
		// its local position (0, 0, 2) gives (0, 0, 1); its forward normal turns to +x and its
		// tangent to (0, 0, -1), with w kept at -1.
		AssertNear(new Vector3(0, 0, 1), mesh.vertices[0], 0.001f);
		AssertNear(Vector3.right, mesh.normals[0], 0.001f);
		AssertNear(new Vector3(0, 0, -1), mesh.tangents[0], 0.001f);
		Assert.Equal(-1, mesh.tangents[0].w);
		// Vertex 5 is the first vertex of the unmoved second part.
		AssertNear(Vector3.right, mesh.vertices[5], 0.001f);

		// Two has two materials, and the test expects no mesh on its own object but one Combined
		// mesh child per material.
		Assert.Null(two.GetComponent<MeshFilter>());
		foreach (Transform combined in two)
		{
			if (combined.gameObject.name == "Combined mesh")
			{
				Mesh merged = combined.GetComponent<MeshFilter>().sharedMesh;
				bool isStone = combined.renderer.sharedMaterial == stone;
				// One stone part has no strip, so the stone mesh uses triangle lists, 0-2 and 3-5
				// after the three-vertex offset, and has no strip; wood's only part keeps its
				// strip.
				Assert.Equal(isStone ? new[] { 0, 1, 2, 3, 4, 5 } : new int[0], merged.triangles);
				Assert.Equal(isStone ? new int[0] : new[] { 0, 1, 2 }, merged.GetTriangleStrip(0));
			}
		}
		// Three parts plus two combined children make five.
		Assert.Equal(5, two.childCount);
	}

	[Fact]
	public void CombineChildrenPairsEachOfARenderersMaterialsWithItsSubmeshAndLeavesInactivePartsOut()
	{
		Material stone = new Material(), moss = new Material();
		Transform rock = Scenes.Make("Rock", null, typeof(CombineChildren)).transform;
		MeshFilter mossy = Part(rock, stone, 3, new[] { 0, 1, 2 });
		mossy.sharedMesh.SetTriangleStrip(new[] { 2, 1, 0 }, 1);
		// The renderer's three materials pair with the submeshes in order, and the inactive
		// four-vertex part below must be left out.
		mossy.renderer.sharedMaterials = new[] { stone, moss, moss };
		Part(rock, stone, 4, new[] { 0, 1, 2, 3 }).gameObject.active = false;

		EngineLoop.Step();

		Mesh[] meshes = new[] { stone, moss }.Select(material => rock.Cast<Transform>()
			.Single(child => child.name == "Combined mesh" && child.renderer.sharedMaterial == material).GetComponent<MeshFilter>().sharedMesh).ToArray();
		// Stone holds only the mossy part's submesh 0, so the inactive part added nothing.
		Assert.Equal(new[] { 0, 1, 2 }, meshes[0].GetTriangleStrip(0));
		// Each moss material adds the three vertices, six in all; the strip starts with submesh
		// 1's 2, 1, 0 and ends with the same strip offset by three.
		Assert.Equal(6, meshes[1].vertices.Length);
		Assert.Equal(new[] { 2, 1, 0 }, meshes[1].GetTriangleStrip(0).Take(3));
		Assert.Equal(new[] { 5, 4, 3 }, meshes[1].GetTriangleStrip(0).Reverse().Take(3).Reverse());
	}

	/// <summary>
	/// Each script puts the ball at its own fixed start; only scripts with a dropSound field also
	/// stop the ball, emit a particle and play the ball's sound.
	/// </summary>
	[Theory]
	[InlineData("BallResetOnCollision", 45.33625f, 28.57829f, 23.90602f)]
	[InlineData("BallRespawnOnCollision", -0.639061f, 19.7049f, -38.39701f)]
	[InlineData("moveBallToStart", -0.639f, 19.7049f, -38.397f)]
	public void AHitPutsTheBallBackAtItsStart(string script, float x, float y, float z)
	{
		GameObject ball = Scenes.Make("Ball", null, typeof(Rigidbody), typeof(AudioSource), typeof(ParticleEmitter));
		GameObject drop = Scenes.Make("Drop", null, typeof(AudioSource));
		GameObject pit = Scenes.Make("Pit", null, typeof(AudioSource));
		Component reset = pit.AddComponent(script);
		reset.GetType().GetField("target").SetValue(reset, ball.transform);
		FieldInfo dropSound = reset.GetType().GetField("dropSound");
		// Whether the script has that field decides which results the test expects.
		bool stops = dropSound != null;
		if (stops)
		{
			dropSound.SetValue(reset, drop.transform);
		}
		ball.rigidbody.velocity = new Vector3(1, 2, 3);

		// The first hit, with the vector (0, -1, 0), leaves the pit silent; the second, with (0,
		// -1.1, 0), plays it, and also the drop sound where the script has one.
		pit.SendMessage("OnCollisionEnter", new Collision(ball, new Vector3(0, -1, 0)));
		AssertNear(new Vector3(x, y, z), ball.transform.position, 0.001f);
		AssertNear(stops ? Vector3.zero : new Vector3(1, 2, 3), ball.rigidbody.velocity, 0.001f);
		Assert.Equal(stops ? 1 : 0, ball.GetComponent<ParticleEmitter>().particleCount);
		Assert.Equal(stops, ball.audio.isPlaying);
		Assert.False(pit.audio.isPlaying);

		pit.SendMessage("OnCollisionEnter", new Collision(ball, new Vector3(0, -1.1f, 0)));
		Assert.True(pit.audio.isPlaying);
		Assert.Equal(stops, drop.audio.isPlaying);
	}

	[Fact]
	public void ShowScoreShowsTheFirstPlayersTotal()
	{
		Scenes.AddBoot();
		EngineLoop.LoadScene("Boot");
		GameSession session = GameManager.Instance.CreateGameSession(2, "testing");
		GameManager.Instance.SetGameSession(session);
		Player(0).ScoreList.Add(new TikiScore("1", 3, 0));
		Player(0).ScoreList.Add(new TikiScore("2", 4, 0));
		Player(1).ScoreList.Add(new TikiScore("1", 5, 0));

		// Only the first player's scores count: 3 + 4 gives 7 and the second player's 5 is
		// ignored. The text is set while Make builds the object, with no step in between.
		Assert.Equal("7", Scenes.Make("Score", null, typeof(GUIText), typeof(showScore)).guiText.text);
	}

	[Fact]
	public void TestBehaviourLaunchesACopyOfItsTargetWithTheCameraOnIt()
	{
		GameObject target = Scenes.Make("Target", null, typeof(Rigidbody));
		target.transform.eulerAngles = new Vector3(0, 90, 0);
		TestBehaviour test = Scenes.Make("Test", null, typeof(TestBehaviour)).GetComponent<TestBehaviour>();
		test.Target = target;
		test.MainCamera = Scenes.Make("Main Camera", null, typeof(Camera), typeof(SmoothFollow)).camera;

		// One step lets TestBehaviour copy the target, point the camera's SmoothFollow at the copy
		// and launch it.
		EngineLoop.Step();

		GameObject clone = GameObject.Find("Target(Clone)");
		Assert.Same(clone.transform, test.MainCamera.GetComponent<SmoothFollow>().target);
		// The target has yaw 90, so the copy moves at 20 along +x, while the original stays still.
		AssertNear(new Vector3(20, 0, 0), clone.rigidbody.velocity, 0.001f);
		AssertNear(Vector3.zero, target.rigidbody.velocity, 0.001f);
	}
}
