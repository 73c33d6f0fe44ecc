/*
 * A Level for one golf hole: par, the ball's start position and rotation, and the start offset,
 * end offset and duration of a fly-over. Every constructor chains into the five-argument one, so
 * each hole is playable and gets the same fly-over defaults; the parameterless one gives par 3 and
 * no names.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Hole : Level
{
	#region Fields
	
	public int Par;
	public GameVector3 StartPosition;
	public GameVector3 StartRotation;

	public GameVector3 FlyOverStartOffset;
	public GameVector3 FlyOverEndOffset;
	public float FlyOverDuration;
		
	#endregion
	
	#region Constructors
	
	public Hole() : this(3)
	{
	}
	
	public Hole(int par) : this(par, new GameVector3(), new GameVector3())
	{
	}

	public Hole(string name, string unityName, int par) : this(name, unityName, par, new GameVector3(), new GameVector3())
	{
	}
	
	public Hole(int par, GameVector3 startPos, GameVector3 startRot) : this(null, null, par, startPos, startRot)
	{
	}
	
	public Hole(string name, string unityName, int par, GameVector3 startPos, GameVector3 startRot)
	{
		Name = name;
		UnityName = unityName;
		Par = par;
		StartPosition = startPos;
		StartRotation = startRot;
		IsPlayable = true;
		
		FlyOverStartOffset = new GameVector3(0, 5, -10);
		FlyOverEndOffset = new GameVector3(0, 5, 10);
		FlyOverDuration = 15;
	}
	
	#endregion
}
