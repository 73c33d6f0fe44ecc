/*
 * A Score that adds the gems collected on a level and the strokes taken off; StrokesOff is left at
 * 0 by both constructors.
 */
using System.Xml.Serialization;

public class TikiScore : Score
{
	#region Fields
	
	public int Gems;
	public int StrokesOff;
	
	#endregion
	
	#region Constructors
	
	public TikiScore() : this(null, 0, 0)
	{
	}
	
	public TikiScore(string levelName, int score, int gems) : base(levelName, score)
	{
		this.Gems = gems;
	}
	
	#endregion
}
