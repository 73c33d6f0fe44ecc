/*
 * Pairs a level name with an integer score value.
 */
using System;

public class Score
{
	public String LevelName;
	public int Value;

	public Score() : this(null, 0) {}

	public Score(String levelName, int score)
	{
		LevelName = levelName;
		Value = score;
	}
}
