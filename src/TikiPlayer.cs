/*
 * Extends Player with the ball, stroke history, pickups, mask id and gem counters. Mask changes go
 * through MaskState, which forwards each real change to MaskManager; gaining gems sets it to
 * Happy.
 */
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;


public class TikiPlayer : Player
{

	#region Fields
	
	public GolfBall Ball;
	public ArrayList Strokes;
	public ArrayList PickUpItems;
	public int MaskId = -1;
	[XmlIgnore] public bool UberEffect;
	
	protected int totalGems;
	protected int gemsToGo = GemPickup.FreeStrokeCount;

	protected MaskStates maskState;
	
	#endregion
	
	#region Constructors
	
	public TikiPlayer() : this("Player", 1)
	{
	}
	
	public TikiPlayer(string name, int playerNumber) : base(name, playerNumber)
	{
		Ball = new GolfBall();
		Strokes = new ArrayList();
		PickUpItems = new ArrayList();
	}
	
	#endregion
	
	#region Properties
	
	public Stroke CurrentStroke
	{
		get 
		{ 
			if (Strokes.Count > 0)
			{
				// The last stroke added is the current one; null before any stroke.
				return (Stroke)Strokes[Strokes.Count-1];
			}
			
			return null;
		}
	}

	public int TotalGems
	{
		get { return totalGems; }
		set
		{
			totalGems = value;
			
			// show HAPPY mask when player get a first gem.
			if (value > 0) {
				// Any positive total sets Happy, but MaskState ignores a repeat, so MaskManager
				// hears of it only when the state actually changes.
				MaskState = MaskStates.Happy;	
			}
 		}
	}

	
	public int GemsToGo
	{
		get { return gemsToGo; }
		set { gemsToGo = value; }
	}
	

	
	public int TotalStrokesOff
	{
		get 
		{
			int total = 0;
			// Every ScoreList entry must be a TikiScore; any other type throws
			// InvalidCastException in this loop.
			foreach (TikiScore score in ScoreList)
			{
				total += score.StrokesOff;
			}
				
			return total;
		}
	}
	
	[XmlIgnore]
	public MaskStates MaskState
	{
		get { return maskState; }
		set
		{
			if (maskState != value)
			{
				maskState = value;
				MaskManager.SetMaskState(this, maskState);
			}
		}
	}
	
	#endregion

}
