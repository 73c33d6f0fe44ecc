/*
 * Records and plays back snapshots of registered replay targets, one frame per Unity update.
 * Targets get a sequential id when they register. While recording, the Record coroutine asks each
 * target for a new state every frame, keeps the states that report data, and stores a ReplayFrame
 * only when it has at least one. Playback puts targets into replay mode, and the PlaybackRecording
 * coroutine advances time, finds the first frame at or after it and restores each state together
 * with the same target's state from the previous frame. Playback markers raise an event once when
 * time passes them, and playback stops itself after the last frame.
 */
using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// Snapshot at one recording time; States maps a target id to that target's ReplayStateBase.
/// </summary>
public class ReplayFrame
{
	public Hashtable States;
	public float Time;

	public ReplayFrame() : this(0.0f) { }

	public ReplayFrame(float time)
	{
		Time = time;
		States = new Hashtable();
	}
}


public class ReplayManager : MonoBehaviour
{
	//*********************************************************************
	//*     Event handling                                                *
	//*********************************************************************
	#region Delegates and Events

	public event ReplayStateChangedEventHandler OnRecordingStarted;
	public event ReplayStateChangedEventHandler OnRecordingStopped;
	public event ReplayStateChangedEventHandler OnPlaybackStarted;
	public event ReplayStateChangedEventHandler OnPlaybackStopped;
	public event ReplayStateChangedEventHandler OnPaused;
	public event ReplayStateChangedEventHandler OnSeeked;
	public event ReplayTimeChangedEventHandler OnPlaybackMarkerReached;

	#endregion

	//*********************************************************************
	//*     Constructors                                                  *
	//*********************************************************************
	#region Constructors

	public ReplayManager()
	{
		replayTargets = new ArrayList();
		recordedFrames = new ArrayList();
		playbackMarkers = new ArrayList();
	}

	#endregion
   
	//*********************************************************************
	//*     Private Fields                                                *
	//*********************************************************************
	#region Private Fields

	private static	ReplayManager	instance;

	/// <summary>
	/// Seconds since recording or playback started, advanced by Time.deltaTime each frame and reset
	/// to 0 by the start and stop methods.
	/// </summary>
	private	float					time;
	private PlaybackStates			state;
	/// <summary>
	/// Position in recordedFrames that playback scans forward from; it is reset to 0 whenever time
	/// jumps, so the scan restarts from the first frame.
	/// </summary>
	private	int						frameIndex;
	/// <summary>
	/// Next id handed out by RegisterReplayTarget; it only ever increases, so ids are not reused
	/// after a target unregisters.
	/// </summary>
	private	int						nextId;

	private ArrayList				replayTargets;	// Objects that implement ReplayTargetBase that can be tracked
	private ArrayList				recordedFrames; // The list of ReplayFrames that make up the recording
	/// <summary>
	/// Boxed float times still to be reported through OnPlaybackMarkerReached; each one is removed
	/// once it is reached.
	/// </summary>
	private ArrayList				playbackMarkers;

	#endregion

	//*********************************************************************
	//*     Properties                                                    *
	//*********************************************************************
	#region Public Properties

	public static ReplayManager Instance
	{
		get { return instance; }
	}

	public PlaybackStates State
	{
		get { return state; }
	}

	public float CurrentTime
	{
		get { return time; }
	}

	public float Duration
	{
		get 
		{
			// Measures from the first to the last recorded frame, so frames at 0.02 and 5.02 give
			// 5.0. Fewer than two frames give 0.
			if (recordedFrames.Count > 1)
			{
				return ((ReplayFrame)recordedFrames[recordedFrames.Count - 1]).Time 
					- ((ReplayFrame)recordedFrames[0]).Time;
			}
			else
			{
				return 0;
			}
		}
	}

	#endregion

	//*********************************************************************
	//*     Public Methods                                                *
	//*********************************************************************
	#region Public Methods

	private void Awake()
	{
		// The last instance to wake becomes the singleton that ReplayStateBase uses to look up
		// targets.
		instance = this;
	}

	public void RegisterReplayTarget(ReplayTargetBase target)
	{
		if (target != null && (!replayTargets.Contains(target)))
		{
			// A target keeps its id across recordings, and registering an already listed target
			// again changes nothing.
			target.Id = nextId++;
			replayTargets.Add(target);
		}
	}

	public void UnregisterReplayTarget(ReplayTargetBase target)
	{
		if (target != null && replayTargets.Contains(target))
		{
			replayTargets.Remove(target);
		}
	}

	public ReplayTargetBase GetReplayTargetByGameObject(GameObject gameObject)
	{
		foreach (ReplayTargetBase target in replayTargets)
		{
			// Returns the first match, or null if no registered target has this GameObject.
			if (gameObject == target.GameObject)
			{
				return target;
			}
		}

		return null;
	}

	public ReplayTargetBase GetReplayTargetById(int id)
	{
		foreach (ReplayTargetBase target in replayTargets)
		{
			if (id == target.Id)
			{
				return target;
			}
		}

		return null;
	}

	#endregion

	//*********************************************************************
	//*     Recording                                                     *
	//*********************************************************************
	#region Recording

	public void StartRecording()
	{
		// A new recording discards any previous one.
		recordedFrames.Clear();

		time = 0.0f;
		frameIndex = 0;

		state = PlaybackStates.Recording;
		// Started by name so that StopRecording can stop it by the same string.
		StartCoroutine("Record");
	}

	public void StopRecording()
	{
		time = 0.0f;
		frameIndex = 0;

		// Setting Stopped would also end the Record loop at its next check; StopCoroutine ends it
		// at once.
		state = PlaybackStates.Stopped;
		StopCoroutine("Record");

		if (OnRecordingStopped != null)
		{
			OnRecordingStopped(this, State);
		}
	}

	public void ForceRecord()
	{
		// Captures one frame outside the coroutine, and adds the current deltaTime to time just as
		// a regular recorded frame does.
		RecordFrame();
	}

	private IEnumerator Record()
	{
		if (OnRecordingStarted != null)
		{
			OnRecordingStarted(this, State);
		}

		while (state == PlaybackStates.Recording)
		{
			RecordFrame();
			// Yields one frame, so exactly one snapshot is taken per update.
			yield return 0;
		}
	}

	private void RecordFrame()
	{
		// Time is advanced before the frame is built, so the first frame is stamped with one
		// deltaTime rather than 0.
		time += Time.deltaTime;

		ReplayFrame frame = new ReplayFrame(time);

		// Record all registered replay targets
		foreach (ReplayTargetBase target in replayTargets)
		{
			ReplayStateBase state = target.CreateNewState(time);
			if (state != null)
			{
				state.SaveState();
			
				if (state.HasData)
				{
					// Keyed by target id so that playback can find the same target's state in the
					// previous frame.
					frame.States[state.ReplayTargetId] = state;
				}
			}
			else 
			{
				Debug.Log("Null replay state: " + time);	
			}
		}

		// Frames in which no target produced data are not stored.
		if (frame.States.Count > 0)
		{
			recordedFrames.Add(frame);
		}
	}

	#endregion

	//*********************************************************************
	//*     Playback                                                      *
	//*********************************************************************
	#region Playback

	public void Play()
	{
		foreach (ReplayTargetBase target in replayTargets)
		{
			// Targets switch to replay mode before the coroutine starts driving them.
			target.EnterReplayMode();
		}

		time = 0.0f;
		frameIndex = 0;

		state = PlaybackStates.Playing;
		// Stopping first keeps a second Play call from running two playback loops at once.
		StopCoroutine("PlaybackRecording");
		StartCoroutine("PlaybackRecording");
	}

	public void Stop()
	{
		time = 0.0f;
		frameIndex = 0;

		state = PlaybackStates.Stopped;
		StopCoroutine("PlaybackRecording");
		// Stopping clears all markers, so they must be added again before the next playback.
		playbackMarkers.Clear();

		foreach (ReplayTargetBase target in replayTargets)
		{
			target.ExitReplayMode();
		}

		if (OnPlaybackStopped != null)
		{
			OnPlaybackStopped(this, State);
		}
	}

	public void Pause()
	{
		// Only the state changes: PlaybackRecording keeps looping but no longer advances time.
		// Play restarts from 0 rather than resuming.
		state = PlaybackStates.Paused;

		if (OnPaused != null)
		{
			OnPaused(this, State);
		}
	}

	public void Seek(float time)
	{
		this.time = time;
		// RenderReplayFrame only scans forward, so the index goes back to 0 to let a backward seek
		// find earlier frames.
		frameIndex = 0;

		// When stopped or recording, a seek only moves time and renders nothing.
		if (State == PlaybackStates.Paused || State == PlaybackStates.Playing)
		{
			RenderReplayFrame();
		}

		if (OnSeeked != null)
		{
			OnSeeked(this, State);
		}
	}

	public void Reset()
	{
		foreach (ReplayTargetBase target in replayTargets)
		{
			target.EnterReplayMode();
		}

		Pause();
		// Pause runs first so that Seek renders frame 0 straight away while time stays put.
		Seek(0.0f);
	}

	private IEnumerator PlaybackRecording()
	{
		if (OnPlaybackStarted != null)
		{
			OnPlaybackStarted(this, State);
		}

		// Paused keeps the loop alive without advancing time; any other state ends it.
		while (state == PlaybackStates.Playing || State ==  PlaybackStates.Paused)
		{
			if (state == PlaybackStates.Playing)
			{
				time += Time.deltaTime;
				RenderReplayFrame();
			}

			yield return 0;
		}
	}

	private void RenderReplayFrame()
	{
		// Having nothing recorded, or running past the last frame's time, ends playback through
		// Stop.
		if (recordedFrames.Count == 0 
			|| time > ((ReplayFrame)recordedFrames[recordedFrames.Count - 1]).Time)
		{
			Stop();
			return;
		}

		ReplayFrame frame = (ReplayFrame)recordedFrames[frameIndex];
		// Advances to the first frame whose time is at least the current time, or to the last
		// frame. With frames at 0.1, 0.2 and 0.3 and a time of 0.25, it stops on 0.3.
		while (frame.Time < time
			&& frameIndex >= 0 && frameIndex + 1 < recordedFrames.Count)
		{
			frame = (ReplayFrame)recordedFrames[++frameIndex];
		}

		// Restore the state for each replay state
		if (frame != null)
		{
			foreach (ReplayStateBase state in frame.States.Values)
			{
				// Get the corresponding state from the previous frame (if any)
				ReplayFrame prevFrame = (frameIndex - 1) < 0 
					? null 
					: (ReplayFrame)recordedFrames[frameIndex - 1];

				// Null when the previous frame has no state for this target id, since a Hashtable
				// returns null for a missing key.
				ReplayStateBase prevState = (prevFrame == null) 
					? null 
					: (ReplayStateBase)prevFrame.States[state.ReplayTargetId];

				// Restore the state
				state.RestoreState(time, prevState);
			}
		}

		// Check if we reached a playback marker.  This allows the user to specific time points to react to in video playback
		ArrayList removedMarkers = new ArrayList();
		foreach (float playbackMarkerTime in playbackMarkers)
		{
			// Markers fire only while a handler is attached; otherwise they stay in the list.
			if (playbackMarkerTime <= time && OnPlaybackMarkerReached != null)
			{
				OnPlaybackMarkerReached(this, playbackMarkerTime);						
				removedMarkers.Add(playbackMarkerTime);
			}
		}

		// Remove the playback markers we reached
		while (removedMarkers.Count > 0)
		{
			// Removal waits until after the loop because the marker list cannot change while it is
			// being enumerated. It works back from the end of removedMarkers until that list is
			// empty.
			RemovePlaybackMarker((float)removedMarkers[removedMarkers.Count - 1]);
			removedMarkers.Remove(removedMarkers[removedMarkers.Count - 1]);
		}
	}

	#endregion

	//*********************************************************************
	//*     Playback Markers                                              *
	//*********************************************************************
	#region Playback Markers

	public void AddPlaybackMarker(float time)
	{
		// Duplicate times are ignored; Contains compares the boxed floats by value.
		if (!playbackMarkers.Contains(time))
		{
			playbackMarkers.Add(time);
		}
	}

	public void RemovePlaybackMarker(float time)
	{
		if (playbackMarkers.Contains(time))
		{
			playbackMarkers.Remove(time);
		}
	}

	#endregion
}
