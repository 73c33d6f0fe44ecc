/*
 * Replay target for the hole that flips the HoleTarget replay flag on entry and exit, so ball
 * triggers are ignored while a replay runs.
 */
using UnityEngine;

public class HoleReplayTarget : ReplayTargetBase
{

	public HoleReplayTarget()
	{
	}
	
	#region ReplayTargetBase Members

	public override void EnterReplayMode()
	{
		// Needs a HoleTarget on the same object.
		HoleTarget hole = (HoleTarget)gameObject.GetComponent(typeof(HoleTarget));
		isReplayMode = true;
		hole.IsReplayMode = true;
	}

	public override void ExitReplayMode()
	{
		HoleTarget hole = (HoleTarget)gameObject.GetComponent(typeof(HoleTarget));
		isReplayMode = false;
		hole.IsReplayMode = false;
	}

	public override ReplayStateBase CreateNewState(float time)
	{
		return new HoleReplayState(Id, time);
	}

	#endregion
}
