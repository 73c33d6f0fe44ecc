/*
 * Checks the scene that closes a course. Finish boots the game and builds a session whose players
 * carry the given hole totals and mask ids equal to their indexes. It then loads the finish level
 * and returns the EndScreenManager that the registered scene factory captures. The timed tests run
 * the engine clock and read ball positions, force fields, mask textures, audio and the camera
 * rig's follow and rotation values at set moments. The last test calls ScoreComparer directly,
 * matching the podium order of lowest total first.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class FinishTests : GameTest
{
	/// <summary>
	/// Plays a session whose players have these totals (mask ids 0, 1, 2...) into the finish scene
	/// and steps its first frame.
	/// </summary>
	private static EndScreenManager Finish(params int[] totals)
	{
		// Stays null until the factory registered below runs, so a level load that never reaches
		// that scene returns null.
		EndScreenManager end = null;
		Scenes.AddBoot();
		EngineLoop.AddScene("Course1Finish", () => end = Scenes.Finish(0, 1, 2));
		EngineLoop.LoadScene("Boot");
		GameSession session = GameManager.Instance.CreateGameSession(totals.Length, "Lono's Lagoon");
		for (int i = 0; i < totals.Length; i++)
		{
			TikiPlayer player = (TikiPlayer)session.Players[i];
			// One score per player whose value is the whole total, so the ranking sees exactly the
			// numbers passed in.
			player.ScoreList.Add(new TikiScore("1", totals[i], 0));
			// Mask id equals the player index, which is why the asserts look up GetMaskDataById
			// with the same number as the player.
			MaskManager.AssignMask(player, i);
		}
		// The tests rely on the second-to-last level being the finish scene registered above.
		session.CurrentLevelIndex = session.Levels.Count - 2;
		GameManager.Instance.SetGameSession(session);
		Application.LoadLevel(session.CurrentLevel.UnityName);
		// Two steps let the level load and its first frame run, so the balls are already on their
		// places when Finish returns.
		EngineLoop.Step();
		EngineLoop.Step();
		return end;
	}

	private static Texture MaskTexture(TikiPlayer player)
	{
		return player.Ball.Model.transform.Find("mask").renderer.material.mainTexture;
	}

	[Fact]
	public void TheTopThreeArePlacedThenRaisedThirdSecondFirstWhileTheCameraPansOntoTheTarget()
	{
		// Totals 40, 30, 50, 60 rank as player 1 first (30), player 0 second (40) and player 2
		// third (50), and player 3 (60) gets no ball model at all.
		EndScreenManager end = Finish(40, 30, 50, 60);
		TikiPlayer first = Player(1), second = Player(0), third = Player(2);

		Assert.Null(Player(3).Ball.Model);
		Assert.Equal(end.FirstPlacePosition, first.Ball.Model.transform.position);
		Assert.Equal(end.SecondPlacePosition, second.Ball.Model.transform.position);
		Assert.Equal(MaskManager.GetMaskDataById(1).BallTexture, first.Ball.Model.transform.Find("ball").renderer.material.mainTexture);
		Assert.Equal(MaskManager.GetMaskDataById(0).NormalTexture, MaskTexture(second));
		Assert.False(end.ThirdPlaceForceField.gameObject.active);
		SmoothFollow follow = GameObject.Find("Complete Camera Rig").GetComponent<SmoothFollow>();
		Assert.Same(end.CameraTarget, follow.target);

		// At 0.6 seconds only third place has risen one unit, switched its force field on and
		// frowns, while second and first still wait.
		EngineLoop.Run(0.6f);
		Assert.Equal(end.ThirdPlacePosition.y + 1, third.Ball.Model.transform.position.y, 3);
		Assert.True(end.ThirdPlaceForceField.gameObject.active);
		Assert.Equal(MaskManager.GetMaskDataById(2).FrownTexture, MaskTexture(third));
		Assert.Equal(end.SecondPlacePosition, second.Ball.Model.transform.position);
		Assert.False(end.FirstPlaceForceField.gameObject.active);

		// By 1.6 seconds second and first have both risen, first smiles and plays its happy clip,
		// and the camera has reached its end height, distance and turning speed.
		EngineLoop.Run(1.0f);
		Assert.Equal(end.SecondPlacePosition.y + 1, second.Ball.Model.transform.position.y, 3);
		Assert.Equal(MaskManager.GetMaskDataById(0).HitTexture, MaskTexture(second));
		Assert.Equal(end.FirstPlacePosition.y + 1, first.Ball.Model.transform.position.y, 3);
		Assert.True(end.FirstPlaceForceField.gameObject.active);
		Assert.Equal(MaskManager.GetMaskDataById(1).SmileTexture, MaskTexture(first));
		AudioSource sound = first.Ball.Model.transform.Find("ball").audio;
		Assert.True(sound.isPlaying);
		Assert.Same(MaskManager.GetMaskDataById(1).HappyAudio, sound.clip);
		Assert.Equal(end.EndHeight, follow.height, 1);
		Assert.Equal(end.EndDistance, follow.distance, 1);
		Assert.Equal(end.EndRotationSpeed, follow.GetComponent<Rotater>().VelocityY, 1);
	}

	[Theory]
	[InlineData(2, 8, 16)]
	[InlineData(4, 20, 30)]
	public void TheCameraTurnsAroundTheTargetWhileItPansInTheMoreTheFasterTheRotater(float speed, float least, float most)
	{
		EndScreenManager end = Finish(40);
		end.EndRotationSpeed = speed;
		EngineLoop.Run(3);
		Vector3 offset = GameObject.Find("Complete Camera Rig").transform.position - end.CameraTarget.position;
		// Atan2 of x over z gives the rig's bearing around the target, so 180 minus its absolute
		// value is how many degrees the rig has turned away from straight down the negative z
		// side.
		float bearing = Mathf.Rad2Deg * (float)System.Math.Atan2(offset.x, offset.z);
		Assert.InRange(180 - Mathf.Abs(bearing), least, most);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void WithOneOrTwoPlayersOnlyTheirPlacesAreRaisedEachOnce(int players)
	{
		// In both cases the lower total, 40, belongs to the last player, which is why the asserts
		// below use Player(players - 1) as the winner.
		EndScreenManager end = Finish(players == 1 ? new[] { 40 } : new[] { 50, 40 });
		EngineLoop.Run(2);

		Assert.Equal(end.FirstPlacePosition.y + 1, Player(players - 1).Ball.Model.transform.position.y, 3);
		Assert.True(end.FirstPlaceForceField.gameObject.active);
		Assert.Equal(players == 2, end.SecondPlaceForceField.gameObject.active);
		Assert.False(end.ThirdPlaceForceField.gameObject.active);
		if (players == 2)
		{
			Assert.Equal(end.SecondPlacePosition.y + 1, Player(0).Ball.Model.transform.position.y, 3);
		}
	}

	[Fact]
	public void ScoreComparerPutsTheLowestTotalFirstAndTiesLevel()
	{
		IComparer comparer = new ScoreComparer();
		TikiPlayer low = new TikiPlayer(), high = new TikiPlayer(), tie = new TikiPlayer();
		low.ScoreList.Add(new TikiScore("1", 3, 0));
		high.ScoreList.Add(new TikiScore("1", 5, 0));
		tie.ScoreList.Add(new TikiScore("1", 2, 0));
		// Two scores summing to 3 match low's single 3, so the comparer works on the total of the
		// score list.
		tie.ScoreList.Add(new TikiScore("2", 1, 0));

		Assert.True(comparer.Compare(low, high) < 0);
		Assert.True(comparer.Compare(high, low) > 0);
		Assert.Equal(0, comparer.Compare(low, tie));
	}
}
