/*
 * Checks AudioManager against sources made by Scenes.Sound: its StartList picks which names play,
 * each source's volume is its own volume times the master volume, and the static Fade ramps the
 * listed names while the Manager helper records the times of the fade events.
 */
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
	/// <summary>
	/// -1 means the event has not fired yet.
	/// </summary>
	private float began = -1, ended = -1;

	/// <summary>
	/// An AudioManager whose fade events are recorded.
	/// </summary>
	private AudioManager Manager()
	{
		AudioManager manager = new GameObject("Audio Manager").AddComponent<AudioManager>();
		manager.AudioFadeBegin += (sender, time) => began = time;
		manager.AudioFadeEnd += (sender, time) => ended = time;
		return manager;
	}

	[Fact]
	public void SourcesRegisterStoppedThenStartListPlaysAfterTwoFramesAndFadesTheListedNames()
	{
		AudioManager manager = Manager();
		manager.MasterVolumeStart = 0.5f;
		manager.StartList = "Music;Unknown;";
		AudioSource replaced = Scenes.Sound("Music", 0.6f);
		AudioSource music = Scenes.Sound("Music", 0.8f);
		AudioSource wind = Scenes.Sound("Wind", 1);

		EngineLoop.Step();
		EngineLoop.Step();
		Assert.False(music.isPlaying || wind.isPlaying || replaced.isPlaying);
		EngineLoop.Step();
		Assert.True(music.isPlaying);
		Assert.False(wind.isPlaying || replaced.isPlaying);
		// 0.8 × 0.5 master gives 0.4 and wind's 1 gives 0.5, while the earlier Music source stays
		// unscaled at 0.6.
		Assert.Equal(0.4f, music.volume, 4);
		Assert.Equal(0.5f, wind.volume, 4);
		Assert.Equal(0.6f, replaced.volume, 4);

		AudioManager.Fade(1, 0, 0.1f, "Unknown;Music");
		Assert.Equal(Time.time, began);
		EngineLoop.Run(0.06f);
		Assert.InRange(music.volume, 0.01f, 0.79f);
		Assert.Equal(-1, ended);
		EngineLoop.Run(0.1f);
		Assert.Equal(0, music.volume);
		Assert.Equal(0.5f, wind.volume, 4);
		Assert.True(ended > began);
	}

	[Fact]
	public void MasterVolumeAndFadeVolumesAreClampedToZeroToOneAndFadesKeepTheMasterScale()
	{
		AudioManager manager = Manager();
		AudioSource music = Scenes.Sound("Music", 0.8f);
		EngineLoop.Run(0.1f);

		// 2 clamps to 1 and -1 to 0.
		manager.SetMasterVolume(2);
		Assert.Equal(0.8f, music.volume, 4);
		manager.SetMasterVolume(-1);
		Assert.Equal(0, music.volume);
		manager.SetMasterVolume(0.5f);

		AudioManager.Fade(-1, 2, 0.1f, "{all}");
		EngineLoop.Run(0.2f);
		Assert.True(ended > 0);
		// The fade's end is clamped to 1, so 1 × 0.5 × 0.8 gives 0.4.
		Assert.Equal(0.4f, music.volume, 4);

		ended = -1;
		AudioManager.Fade(1, 0.3f, 0, "Music");
		EngineLoop.Step();
		Assert.True(ended > 0);
		// A zero-length fade ends within one step: 0.3 × 0.5 × 0.8 gives 0.12.
		Assert.Equal(0.12f, music.volume, 4);
	}
}
