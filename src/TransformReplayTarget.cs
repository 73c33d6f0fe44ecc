using UnityEngine;

/// <summary>
/// Inherits from ReplayTargetBase, plays back data received from a
/// ReplayTargetBase tracker (movement of selected objects in the scene)
/// </summary>
public class TransformReplayTarget : ReplayTargetBase
{
	#region Constructors

	/// <summary>
	/// Constructer
	/// </summary>
	public TransformReplayTarget() {}

	#endregion Constructors

	#region Methods
	
	/// <summary>
	/// Methods called when replay play starts
	/// </summary>
	public override void EnterReplayMode()
	{
		if (gameObject.rigidbody != null)
		{
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.Sleep();
		}

		Animation anime;
        Component[] anims = gameObject.GetComponentsInChildren(typeof(Animation));
		int animationCount = anims.Length;
        for (int x = 0; x < animationCount; x ++ )
		{
            anime = (Animation)anims[x];
			anime.Stop();
		}

		PhysicsRotater rotater;
		Component[] rotaters = gameObject.GetComponentsInChildren(typeof(PhysicsRotater));
		int rotaterCount = rotaters.Length;
        for (int x = 0; x < rotaterCount; x ++ )
		{
            rotater = (PhysicsRotater)rotaters[x];
			rotater.Running = false;
		}

		isReplayMode = true;
	}
	
	/// <summary>
	/// Called when replay play ends
	/// </summary>
	public override void ExitReplayMode()
	{
		if (gameObject.rigidbody != null)
		{
			gameObject.rigidbody.velocity = Vector3.zero;
		}

		Animation anime;
		Component[] anims = gameObject.GetComponentsInChildren(typeof(Animation));
		int animationCount = anims.Length;
        for (int x = 0; x < animationCount; x ++ )
		{
            anime = (Animation)anims[x];
			anime.Play();
		}

		PhysicsRotater rotater;
		Component[] rotaters = gameObject.GetComponentsInChildren(typeof(PhysicsRotater));
		int rotaterCount = rotaters.Length;
        for (int x = 0; x < rotaterCount; x ++ )
		{
            rotater = (PhysicsRotater)rotaters[x];
			rotater.Running = true;
		}
		
		isReplayMode = false;
	}
	
	/// <summary>
	/// Used by base class to get a new instance of the ReplayState that
	/// is tuned for the current target
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public override ReplayStateBase CreateNewState(float time)
	{
		return new TransformReplayState(Id, time);
	}
	
	/// <summary>
	/// Registers the replay target
	/// </summary>
	public override void Register()
	{
		base.Register();
	}

    #endregion Methods
}
