/*
 * A saved three-number value: the plain float triple that holes, strokes and balls keep for
 * positions and rotations, so that XmlSerializer can write and read them with the saved game.
 */
using System.Xml.Serialization;

public class GameVector3
{
	#region Fields
	
	public float X;
	public float Y;
	public float Z;
	
	#endregion
	
	#region Constructors
	
	public GameVector3() : this(0, 0, 0)
	{
	}
	
	public GameVector3(float x, float y, float z)
	{
		X = x;
		Y = y;
		Z = z;
	}
	
	#endregion
}
