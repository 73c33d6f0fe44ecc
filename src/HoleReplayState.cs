using UnityEngine;

/// <summary>
/// Keeps the hole in the replay frames with what the base class records.
/// </summary>
public class HoleReplayState : ReplayStateBase
{
	#region Constructors

	public HoleReplayState() { }
	public HoleReplayState(int id) : base(id) { }
	public HoleReplayState(int id, float time) : base(id, time) { }

	#endregion
}
