using UnityEngine;

public abstract class ReplayTargetBase : MonoBehaviour
{
	//*********************************************************************
	//*     Constructors                                                  *
	//*********************************************************************
	#region Constructors

	protected ReplayTargetBase() { }

	#endregion
  
	//*********************************************************************
	//*     Properties                                                    *
	//*********************************************************************
	#region Public Properties

	// Id of this replay target
	public int Id
	{
		get { return id; }
		set { id = value; }
	}

	// The game object that contains this object
	public GameObject GameObject
	{
		get { if (transform != null && transform.gameObject != null) { return transform.gameObject; } else { return null; } }
	}

   #endregion

	//*********************************************************************
	//*     Fields                                                        *
	//*********************************************************************
	#region Public Fields

	public bool RegisterOnStart = true;	// If this registers itself as a ReplayTarget on Start()

	#endregion

	//*********************************************************************
	//*     Protected Fields                                              *
	//*********************************************************************
	#region Protected Fields

	public bool IsReplayMode
	{
		get { return isReplayMode; }
	}

	#endregion

	//*********************************************************************
	//*     Private Fields                                                *
	//*********************************************************************
	#region Private Fields

	protected bool isReplayMode;
	public int id;		// The id of this object (given in the order of registration, never reused)

	#endregion
	
	//*********************************************************************
	//*     Public Methods                                                *
	//*********************************************************************
	#region Public Methods

	public virtual void EnterReplayMode()
	{
		isReplayMode = true;
	}

	public virtual void ExitReplayMode()
	{
		isReplayMode = false;
	}

	public virtual ReplayStateBase CreateNewState(float time) { return null; }

	// Register as ReplayTarget with current instance of the ReplayManager
	public virtual void Register()
	{
		if (ReplayManager.Instance != null)
		{
			ReplayManager.Instance.RegisterReplayTarget(this);
		}
	}

	// Unregister as ReplayTarget with current instance of the ReplayManager
	public virtual void Unregister()
	{
		if (ReplayManager.Instance != null)
		{
			ReplayManager.Instance.UnregisterReplayTarget(this);
		}
	}
	#endregion

	//*********************************************************************
	//*     Private Methods                                               *
	//*********************************************************************
	#region Private Methods

   private void Start()
   {
      if (RegisterOnStart)
         Register();
   }

	#endregion
}
