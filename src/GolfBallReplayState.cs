/*
 * Snapshots a golf ball for replay: the root object's position and scale, the world rotation of
 * its ball child, the mask child's local position and scale, and the ball's State and curse flag.
 * SaveState reads these from the scene, and RestoreState writes them back, blending linearly from
 * the previous snapshot by frame time. Rotation is not blended but jumps to this snapshot's value.
 * Child objects are found by the names ball and mask, which the model must have.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GolfBallReplayState : ReplayStateBase
{
	#region Fields
	
	private GameObject ballRot;
	private GameObject mask;
	
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 Scale;
	public Vector3 MaskPosition;
	public Vector3 MaskScale;
	public int BallState;
	public bool CurseState;
	/// <summary>
	/// Runtime link used to read and apply State and Cursed; it is not serialized, so a loaded
	/// snapshot restores only the transforms.
	/// </summary>
	[XmlIgnore] public GolfBall Ball;
	
	#endregion
	
	#region Constructors

	public GolfBallReplayState()
	{
	}
	
	public GolfBallReplayState(int id) : base(id)
	{
	}
	
	public GolfBallReplayState(int id, TikiPlayer player) : this(id, player, 0) 
	{
	}
	
	public GolfBallReplayState(int id, TikiPlayer player, float time) : base(id, time)
	{
		// Keeps the player's ball so saving and restoring can reach its State and Cursed; player
		// must not be null here.
		this.Ball = player.Ball;
	}
	
	public override void SaveState()
	{
		base.SaveState();
		if (gameObject != null)
		{
			Position = gameObject.transform.position;
			Rotation = gameObject.transform.Find("ball").eulerAngles;
			Scale = gameObject.transform.localScale;
			MaskPosition = gameObject.transform.Find("mask").localPosition;
			MaskScale = gameObject.transform.Find("mask").localScale;
			
			// Without a linked ball, BallState and CurseState keep whatever values they already
			// had.
			if (Ball != null)
			{
				BallState = (int)Ball.State;
				CurseState = Ball.Cursed;
			}
		}
	}
	
	public override void RestoreState(float time, ReplayStateBase prevState)
	{
		base.RestoreState(time, prevState);
		if (gameObject != null)
		{
			// The ball and mask children are looked up once, on the first restore, and reused
			// afterwards.
			if (ballRot == null)
			{
				ballRot = gameObject.transform.Find("ball").gameObject;
				mask = gameObject.transform.Find("mask").gameObject;
			}
			
			if (prevState != null)
			{
				// The previous snapshot must be a GolfBallReplayState; any other type makes this
				// cast throw InvalidCastException.
				GolfBallReplayState prev = (GolfBallReplayState)prevState;
				
				Vector3 tPosition = new Vector3(Position.x - prev.Position.x, Position.y - prev.Position.y, 
							Position.z - prev.Position.z);
				Vector3 tScale = new Vector3(Scale.x - prev.Scale.x, Scale.y - prev.Scale.y, 
							Scale.z - prev.Scale.z);
				
				Vector3 tMaskPosition = new Vector3(MaskPosition.x - prev.MaskPosition.x, MaskPosition.y - prev.MaskPosition.y, 
								MaskPosition.z - prev.MaskPosition.z);
				Vector3 tMaskScale = new Vector3(MaskScale.x - prev.MaskScale.x, MaskScale.y - prev.MaskScale.y, 
							MaskScale.z - prev.MaskScale.z);
				
				// Example: prev frame at 1.0, this frame at 1.5, replay time 1.2 give total 0.5
				// and offset 0.2; a previous x of 2 and this x of 4 blend to 2 + 2 * 0.2 / 0.5 =
				// 2.8.
				float total = FrameTime - prev.FrameTime;
				float offset = time - prev.FrameTime;
				
				Vector3 p = new Vector3( 
						Tweening.Tween(TweeningTypes.Linear, offset, prev.Position.x, tPosition.x, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.Position.y, tPosition.y, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.Position.z, tPosition.z, total) );
				
				Vector3 s = new Vector3( 
						Tweening.Tween(TweeningTypes.Linear, offset, prev.Scale.x, tScale.x, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.Scale.y, tScale.y, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.Scale.z, tScale.z, total) );
				
				Vector3 mp = new Vector3( 
						Tweening.Tween(TweeningTypes.Linear, offset, prev.MaskPosition.x, tMaskPosition.x, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.MaskPosition.y, tMaskPosition.y, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.MaskPosition.z, tMaskPosition.z, total) );
				
				Vector3 ms = new Vector3( 
						Tweening.Tween(TweeningTypes.Linear, offset, prev.MaskScale.x, tMaskScale.x, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.MaskScale.y, tMaskScale.y, total),
						Tweening.Tween(TweeningTypes.Linear, offset, prev.MaskScale.z, tMaskScale.z, total) );
				
				
				gameObject.transform.position = p;
				// Rotation is taken from this snapshot directly rather than blended.
				ballRot.transform.eulerAngles = Rotation;
				gameObject.transform.localScale = s;
			
				mask.transform.localPosition = mp;
				mask.transform.localScale = ms;
				
			}
			else 
			{
				// With no previous snapshot the saved values are applied as they are.
				gameObject.transform.position = Position;
				ballRot.transform.eulerAngles = Rotation;
				gameObject.transform.localScale = Scale;
			
				mask.transform.localPosition = MaskPosition;
				mask.transform.localScale = MaskScale;
			}
			
			if (Ball != null)
			{
				// Going through the setters also toggles the model's visibility children, just as
				// a live change would.
				Ball.State = (GolfBallStates)BallState;
				Ball.Cursed = CurseState;
			}
		}
	}
	
	#endregion
}
