/*
 * Base for the per-target snapshots taken during replay recording. Each state holds its target's
 * id and its frame time. Setting the id looks the target up through the ReplayManager singleton
 * and caches its GameObject. SaveState marks the state as holding data only once a GameObject has
 * been found, and RestoreState retries the lookup before subclasses apply their data.
 */
using System.Xml.Serialization;
using UnityEngine;

public abstract class ReplayStateBase
{
   //*********************************************************************
   //*     Constructors                                                  *
   //*********************************************************************
   #region Constructors

	public ReplayStateBase() { }
	public ReplayStateBase(int id) : this(id, 0.0f) { }

	public ReplayStateBase(int id, float time)
	{
		this.ReplayTargetId = id;
		this.time = time;
	}
   #endregion

   //*********************************************************************
   //*     Private Fields                                                *
   //*********************************************************************
   #region Private Fields

   private	  int			replayTargetId;
   protected  bool			hasData;
   
   protected  GameObject	gameObject;
   protected  float			time;

   #endregion

   //*********************************************************************
   //*     Properties                                                    *
   //*********************************************************************
   #region Public Properties

	[XmlIgnore]
	public GameObject GameObject
	{
		get { return gameObject; }
	}

	public int ReplayTargetId
	{
		get { return replayTargetId; }
		set 
		{ 
			// Every assignment, including the one in the constructor, runs a lookup. While a
			// manager exists, the id must belong to a registered target, because the returned
			// target is used directly.
			replayTargetId = value;
			FindReplayTarget();
		}
	}

	[XmlIgnore]
	public bool HasData
	{
		get { return hasData; }
	}

	public float FrameTime
	{
		get { return time; }
	}


   #endregion

   //*********************************************************************
   //*     Protected Methods                                             *
   //*********************************************************************
   #region Protected Methods

	protected void FindReplayTarget()
	{
		// With no manager instance the lookup is skipped and gameObject keeps its value.
		if (ReplayManager.Instance != null)
		{
			gameObject = ReplayManager.Instance.GetReplayTargetById(ReplayTargetId).GameObject;
		}
	}

   #endregion

   //*********************************************************************
   //*     Public Methods                                                *
   //*********************************************************************
   #region Public Methods

	public virtual void SaveState()
	{
		if (gameObject == null)
		{
			// Retries the lookup for states whose target could not be found when the id was set.
			FindReplayTarget();
		}

		if (gameObject != null)
		{
			// hasData stays false until a GameObject is found, and ReplayManager leaves states
			// without data out of the frame.
			hasData = true;
		}
	}

	public virtual void RestoreState(float time, ReplayStateBase prevState)
	{
		if (gameObject == null)
		{
			FindReplayTarget();
		}
	}

   #endregion
}
