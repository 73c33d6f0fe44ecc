/*
 * Exercises ReplayManager in two ways. In a played hole, a sunk putt leads to a replay state whose
 * end passes the turn. On its own, it records boxes moved by rigidbodies. Times go through
 * EngineLoop.Run in seconds, so the sums below show where each step lands. Recording is started
 * and stopped before Play, and playback moves each registered target's transform, with its
 * animation off while playing and on again once stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ReplayTests : GameTest
{
	/// <summary>
	/// Five seconds after the sink the state is Replay, still paused, with the ball back at the
	/// putt's start. Three seconds later the ball has moved at least 0.5 along z. After 5 s more it
	/// is at least 4.5 further on, with x unchanged. Ten seconds after that the turn has passed to
	/// player 1 and the ball is hidden.
	/// </summary>
	[Fact]
	public void ASunkLongPuttFadesToItsReplayAlongItsPathThenTheNextPlayerAims()
	{
		GameSession session = Scenes.PlayHole(2);
		GameObject ball = ((TikiPlayer)session.CurrentPlayer).Ball.Model;
		Vector3 start = ball.transform.position;
		Scenes.SinkPutt(ball);

		EngineLoop.Run(5f);
		Assert.Equal("Replay", StateManager.GetCurrentState().Name);
		Assert.Equal(PlaybackStates.Paused, ReplayManager.Instance.State);
		Assert.Equal(start, ball.transform.position);
		Assert.True(HoleTarget.Instance.IsReplayMode);
		EngineLoop.Run(3f);
		float early = ball.transform.position.z;
		EngineLoop.Run(5f);
		Assert.Equal(PlaybackStates.Playing, ReplayManager.Instance.State);
		Assert.InRange(early, start.z + 0.5f, ball.transform.position.z - 4.5f);
		Assert.Equal(start.x, ball.transform.position.x);

		EngineLoop.Run(10f);
		Assert.Equal(1, session.CurrentPlayerIndex);
		Assert.Equal(ShotStates.Aiming, TikiGamePlayManager.Instance.ShotState);
		Assert.Equal("Game Play", StateManager.GetCurrentState().Name);
		Assert.False(HoleTarget.Instance.IsReplayMode);
		Assert.False(ball.active);
	}

	/// <summary>
	/// The first skip comes 5 s after the sink, while the replay is still paused, and is ignored:
	/// 3.5 s later it is playing. The second skip comes during playback, stops it and passes the
	/// turn.
	/// </summary>
	[Fact]
	public void SkipReplayEndsOnlyAPlayingReplay()
	{
		GameSession session = Scenes.PlayHole(2);
		Scenes.SinkPutt(((TikiPlayer)session.CurrentPlayer).Ball.Model);
		EngineLoop.Run(5f);
		GameObject skip = GameObject.Find("Skip Replay");

		skip.SendMessage("OnMouseDown");
		EngineLoop.Run(3.5f);
		Assert.Equal(PlaybackStates.Playing, ReplayManager.Instance.State);
		skip.SendMessage("OnMouseDown");
		EngineLoop.Run(3.5f);
		Assert.Equal(PlaybackStates.Stopped, ReplayManager.Instance.State);
		Assert.Equal(1, session.CurrentPlayerIndex);
	}

	/// <summary>
	/// The player sinks a 6 s putt, whose replay (10.5 s, its marker at 8.5 s) starts 6.5 s later,
	/// and skips it 0.6 s in; the turn passes 3 s after the skip.
	/// </summary>
	private static void SinkAndSkipReplay(int player)
	{
		Scenes.SinkPutt(Player(player).Ball.Model, 6);
		EngineLoop.Run(7.1f);
		GameObject.Find("Skip Replay").SendMessage("OnMouseDown");
		// The 3.5 s covers the 3 s between the skip and the turn passing.
		EngineLoop.Run(3.5f);
	}

	/// <summary>
	/// The second skip must still pass the turn, from 1 to 2, so skipping works more than once on a
	/// hole.
	/// </summary>
	[Fact]
	public void EveryReplayOnAHoleCanBeSkipped()
	{
		GameSession session = Scenes.PlayHole(3);
		SinkAndSkipReplay(0);
		Assert.Equal(1, session.CurrentPlayerIndex);
		SinkAndSkipReplay(1);
		Assert.Equal(2, session.CurrentPlayerIndex);
	}

	/// <summary>
	/// 15.3 s is 6.5 s of delay plus 8.8 s of replay, 0.3 s past the 8.5 s marker. The skip there
	/// must not pass the turn a second time, so 5 s later player 1 is current, not 2.
	/// </summary>
	[Fact]
	public void ASkipAfterTheMarkerDoesNotEndTheReplayTwice()
	{
		GameSession session = Scenes.PlayHole(3);
		Scenes.SinkPutt(Player(0).Ball.Model, 6);
		EngineLoop.Run(15.3f);
		GameObject.Find("Skip Replay").SendMessage("OnMouseDown");
		EngineLoop.Run(5);
		Assert.Equal(1, session.CurrentPlayerIndex);
	}

	/// <summary>
	/// 21.5 s after player 1's sink the turn has not yet passed. One second later it has, so this
	/// replay ends at its own marker, not at a time left by the skipped one.
	/// </summary>
	[Fact]
	public void AReplayAfterASkippedOneEndsAtItsOwnMarker()
	{
		GameSession session = Scenes.PlayHole(3);
		SinkAndSkipReplay(0);
		Scenes.SinkPutt(Player(1).Ball.Model);
		EngineLoop.Run(6.5f + 12.5f + 2.5f);
		Assert.Equal(1, session.CurrentPlayerIndex);
		EngineLoop.Run(1);
		Assert.Equal(2, session.CurrentPlayerIndex);
	}

	/// <summary>
	/// A recorder and an animated box going 1 a second along x, recorded for a second unless it
	/// left the recorder's targets first.
	/// </summary>
	private static GameObject RecordedBox(bool unregistered, out ReplayManager replay)
	{
		replay = Scenes.Make("Replay", null, typeof(ReplayManager)).GetComponent<ReplayManager>();
		GameObject box = Scenes.Make("Box", null, typeof(Rigidbody), typeof(TransformReplayTarget), typeof(Animation));
		box.rigidbody.velocity = Vector3.right;
		box.animation.Play();
		EngineLoop.Step();
		if (unregistered)
		{
			box.GetComponent<TransformReplayTarget>().Unregister();
		}
		replay.StartRecording();
		EngineLoop.Run(1f);
		replay.StopRecording();
		return box;
	}

	/// <summary>
	/// With the only target unregistered no frame holds data, so Duration is 0. Play then stops on
	/// its first frame and fires OnPlaybackStopped exactly once.
	/// </summary>
	[Fact]
	public void FramesWithNoDataAreNotKeptSoPlaybackStopsAtOnce()
	{
		RecordedBox(true, out ReplayManager replay);
		int stopped = 0;
		replay.OnPlaybackStopped += (sender, state) => stopped++;

		Assert.Equal(0f, replay.Duration);
		replay.Play();
		EngineLoop.Step();
		Assert.Equal(PlaybackStates.Stopped, replay.State);
		Assert.Equal(1, stopped);
	}

	/// <summary>
	/// The marker at 0.3 is added twice but fires once. Pause and Seek each raise their event, and
	/// Seek(1.5), past the 1 s duration, stops playback before raising "seeked". The event list
	/// fixes that order. The box's animation is off during playback and plays again after the stop.
	/// </summary>
	[Fact]
	public void PlaybackInterpolatesFiresAMarkerOnceSeeksAndStopsPastTheEnd()
	{
		GameObject box = RecordedBox(false, out ReplayManager replay);
		List<string> events = new List<string>();
		replay.OnPlaybackStarted += (sender, state) => events.Add("started");
		replay.OnPaused += (sender, state) => events.Add("paused");
		replay.OnSeeked += (sender, state) => events.Add("seeked");
		replay.OnPlaybackStopped += (sender, state) => events.Add("stopped");
		replay.OnPlaybackMarkerReached += (sender, time) => events.Add("marker " + time);
		replay.AddPlaybackMarker(0.3f);
		replay.AddPlaybackMarker(0.3f);
		Assert.Equal(1f, replay.Duration, 3);

		replay.Play();
		EngineLoop.Run(0.48f);
		EngineLoop.Step(0.01f);
		Assert.Equal(0.51f, box.transform.position.x, 3);
		Assert.False(box.animation.isPlaying);
		replay.Pause();
		replay.Seek(0.25f);
		EngineLoop.Run(0.2f);
		Assert.Equal(0.25f, box.transform.position.x, 3);
		replay.Play();
		EngineLoop.Run(0.2f);
		Assert.Equal(0.2f, box.transform.position.x, 0.03f);
		replay.Seek(1.5f);

		Assert.Equal(PlaybackStates.Stopped, replay.State);
		Assert.True(box.animation.isPlaying);
		Assert.Equal(new[] { "started", "marker 0.3", "paused", "seeked", "started", "stopped", "seeked" }, events);
	}

	/// <summary>
	/// First leaves after one frame, and Late joins after it. Halfway through playback, Box is at x
	/// ≈ 0.55 and Late at y ≈ 0.5, each on its own path, so First's removal did not shift which
	/// recorded data drives Box.
	/// </summary>
	[Fact]
	public void TargetsKeepTheirIdsWhenAnotherLeaves()
	{
		ReplayManager replay = Scenes.Make("Replay", null, typeof(ReplayManager)).GetComponent<ReplayManager>();
		GameObject first = Scenes.Make("First", null, typeof(TransformReplayTarget));
		GameObject box = Scenes.Make("Box", null, typeof(Rigidbody), typeof(TransformReplayTarget));
		box.rigidbody.velocity = Vector3.right;
		EngineLoop.Step();
		first.GetComponent<TransformReplayTarget>().Unregister();
		GameObject late = Scenes.Make("Late", null, typeof(Rigidbody), typeof(TransformReplayTarget));
		late.rigidbody.velocity = Vector3.up;
		EngineLoop.Step();
		replay.StartRecording();
		EngineLoop.Run(1f);
		replay.StopRecording();

		replay.Play();
		EngineLoop.Run(0.5f);
		Assert.Equal(0.55f, box.transform.position.x, 0.03f);
		Assert.Equal(0.5f, late.transform.position.y, 0.03f);
	}
}
