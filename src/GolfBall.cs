/*
 * Holds one player's ball: its type, position and rotation are serialized, while the player, scene
 * model and timers exist only at runtime. Setting State, Cursed or GhostedEnabled switches named
 * children of the model on or off, so the model must be assigned before those setters change
 * anything on screen. GhostedEnabled works by feeding State back into its own setter.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;


public class GolfBall 
{
	public GolfBallTypes Type;
	public GameVector3 Position;
	public GameVector3 Rotation;
	
	/// <summary>
	/// Left out of XML, so a loaded ball starts uncursed.
	/// </summary>
	[XmlIgnore]
	protected bool cursed;
	
	[XmlIgnore] public Player Player;
	[XmlIgnore] public GameObject Model;
	[XmlIgnore] public float ContactTime;
	[XmlIgnore] public float PanicTime;
	
	private GolfBallStates state;
	private bool ghostedEnabled = true;
	private bool alwaysOnTop;
	
	public GolfBall() : this(GolfBallTypes.Normal)
	{
	}
	
	public GolfBall(GolfBallTypes type)
	{
		Type = type;
		Position = new GameVector3();
		Rotation = new GameVector3();
	}
	
	[XmlIgnore]
	public bool Cursed
	{
		get { return cursed; }
		set 
		{
			cursed = value;
			
			// The SuperBounce child is shown when cursed and hidden otherwise; with no model or no
			// such child only the flag changes.
			if (cursed && Model != null && Model.transform.Find("SuperBounce") != null && Model.transform.Find("SuperBounce").gameObject != null)
			{
				Model.transform.Find("SuperBounce").gameObject.SetActiveRecursively(true);
			}
			else if (Model!=null && Model.transform.Find("SuperBounce")!=null && Model.transform.Find("SuperBounce").gameObject != null)
			{
				Model.transform.Find("SuperBounce").gameObject.SetActiveRecursively(false);	
			}
		}
	}
	
	public bool GhostedEnabled
	{
		get { return ghostedEnabled; }
		set 
		{
			ghostedEnabled = value;
			
			// Reassigning State reruns its setter so the guide and ghost children pick up the new
			// flag.
			if (Model != null)
				State = State;
		}
	}
	
	public GolfBallStates State
	{
		get { return state; }
		set
		{
			// The value is stored only while a model exists; a State set before Model is assigned
			// is dropped and the getter keeps the old value.
			if (Model != null)
			{
				// Hilight, hidden, etc
				state = value;
				
				// Basic visibilites
				Model.transform.gameObject.active = (state != GolfBallStates.HiddenNoMask && state != GolfBallStates.HiddenWithMask);
				Model.transform.Find("ball").gameObject.active = (state != GolfBallStates.HiddenNoMask && state != GolfBallStates.HiddenWithMask);
				Model.transform.Find("shadow").Find("ballShadow").gameObject.active = (state != GolfBallStates.HiddenNoMask && state != GolfBallStates.HiddenWithMask);
				// The mask stays shown in HiddenWithMask; only HiddenNoMask hides it.
				Model.transform.Find("mask").gameObject.active = (state != GolfBallStates.HiddenNoMask);
				
				// Ghosted projections
				if (ghostedEnabled)
				{
					// Guide and ghost appear only in the Ghosted state, and never while ghosting
					// is disabled.
					Model.transform.Find("guide").gameObject.active = (state == GolfBallStates.Ghosted);
					Model.transform.Find("ghost").gameObject.active = (state == GolfBallStates.Ghosted);
				} 
				else
				{
					Model.transform.Find("guide").gameObject.active = false;
					Model.transform.Find("ghost").gameObject.active = false;
				}
			}
		}
	}
}
