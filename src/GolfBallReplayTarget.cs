/*
 * Lets a golf ball take part in replays: Register finds the session player whose ball model is
 * this object, entering replay stops physics and the SpinBall child, exiting restarts the spin,
 * and new snapshots are GolfBallReplayStates bound to that player. Entering sets the player's mask
 * idle, so Register must have found a player first.
 */
using UnityEngine;

public class GolfBallReplayTarget : ReplayTargetBase
{
	protected TikiPlayer player;
	protected float rotDampen;
	
	public GolfBallReplayTarget()
	{
	}

	#region ReplayTargetBase Members

	public override void EnterReplayMode()
	{
		player.MaskState = MaskStates.Idle;
		
		if (gameObject.rigidbody != null)
		{
			// The body is stopped and put to sleep so physics does not move the ball while
			// snapshots drive it.
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.Sleep();
		}
		
		// stop spinning
		SpinBall top = (SpinBall)gameObject.GetComponentInChildren(typeof(SpinBall));
		
		if (top != null)
		{
			top.Running = false;
		}
		
		isReplayMode = true;
	}

	public override void ExitReplayMode()
	{
		if (gameObject.rigidbody != null)
		{
			gameObject.rigidbody.velocity = Vector3.zero;
		}
		
		// restore spinning
		SpinBall top = (SpinBall)gameObject.GetComponentInChildren(typeof(SpinBall));
		
		if (top != null)
		{
			top.Running = true;
		}
		
		isReplayMode = false;
		
	}

	public override ReplayStateBase CreateNewState(float time)
	{
		return new GolfBallReplayState(Id, player, time);
	}

	public override void Register()
	{
		if (GameManager.Instance.CurrentSession != null)
		{
			foreach (TikiPlayer p in GameManager.Instance.CurrentSession.Players)
			{
				// Matched by model reference; the first match wins, and with no session or no
				// match player stays null.
				if (p.Ball.Model == gameObject)
				{
					player = p;
					break;
				}
			}
		}
		
		base.Register();
	}

	#endregion
}
