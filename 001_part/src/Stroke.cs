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
	
	[XmlIgnore]
	public float Duration
	{
		get { return EndTime - BeginTime; }
	}
	#endregion
}
