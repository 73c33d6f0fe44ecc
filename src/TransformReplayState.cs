/*
 * Records an object's world position, rotation and local scale when a replay frame is saved. On
 * playback it sets them between the previous frame's stored values and its own, according to where
 * the playback time falls between the two frame times.
 */
using UnityEngine;

/// <summary>
/// Records its object's position, rotation and scale, and puts them back interpolated from the
/// previous frame's state.
/// </summary>
public class TransformReplayState : ReplayStateBase
{
	#region Fields

	public Vector3 Position;
	public Quaternion Rotation;
	public Vector3 Scale;

	#endregion

	#region Constructors

	public TransformReplayState() { }
	public TransformReplayState(int id) : base(id) { }
	public TransformReplayState(int id, float time) : base(id, time) { }

	#endregion

	#region Methods

	public override void SaveState()
	{
		base.SaveState();
		if (gameObject != null)
		{
			Position = gameObject.transform.position;
			Rotation = gameObject.transform.rotation;
			Scale = gameObject.transform.localScale;
		}
	}

	public override void RestoreState(float time, ReplayStateBase prevState)
	{
		base.RestoreState(time, prevState);
		if (gameObject != null)
		{
			TransformReplayState prev = prevState as TransformReplayState;
			float fraction = 1;
			// With no earlier state of this kind, or none with an earlier frame time, fraction
			// stays 1 and only this state's values are set. For example, frames at 1.0 and 1.5
			// played back at 1.2 give fraction 0.4.
			if (prev != null && FrameTime > prev.FrameTime)
			{
				fraction = (time - prev.FrameTime) / (FrameTime - prev.FrameTime);
			}
			else
			{
				prev = this;
			}

			gameObject.transform.position = Vector3.Lerp(prev.Position, Position, fraction);
			gameObject.transform.rotation = Quaternion.Slerp(prev.Rotation, Rotation, fraction);
			gameObject.transform.localScale = Vector3.Lerp(prev.Scale, Scale, fraction);
		}
	}

	#endregion
}
