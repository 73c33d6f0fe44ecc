/*
 * Records one stroke: start and end pose, power, begin and end times and whether it left the
 * course, with Duration derived from the times. Level is left out of XML, so a loaded stroke has
 * none until one is assigned.
 */
using System.Xml.Serialization;

public class Stroke 
{
	#region Fields
	
	[XmlIgnore] public Level Level;
	public GameVector3 StartPosition;
	public GameVector3 EndPosition;
	public GameVector3 StartRotation;
	public GameVector3 EndRotation;
	public float StrokePower;
	public float BeginTime;
	public float EndTime;
	public bool CourseOut;

	#endregion
	
	#region Constructors
	
	public Stroke() : this(null)
	{
	}
	
	public Stroke(Level level)
	{
		this.Level = level;
		StartPosition = new GameVector3();
		EndPosition = new GameVector3();
		StartRotation = new GameVector3();
		EndRotation = new GameVector3();
		CourseOut = false;
	}
	
	#endregion
	
	#region Properties
	
	/// <summary>
	/// The first player's total score in the current session; 0 while there is no session or player.
	/// </summary>
	public static int score1
	{
		get
		{
			if (GameManager.Instance == null || GameManager.Instance.CurrentSession == null || GameManager.Instance.CurrentSession.Players.Count == 0)
			{
				return 0;
			}
			return ((Player)GameManager.Instance.CurrentSession.Players[0]).TotalScore;
		}
	}
	
	[XmlIgnore]
	public float Duration
	{
		// Example: BeginTime 2.5 and EndTime 4 give 1.5; not serialized.
		get { return EndTime - BeginTime; }
	}
	#endregion
}
