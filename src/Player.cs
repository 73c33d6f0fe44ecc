/*
 * Keeps a player's scores in an untyped list; CurrentScore reads the entry at CurrentScoreIndex,
 * and TotalScore sums every Value.
 */
using UnityEngine;
using System.Collections;

public class Player {
	
	public int CurrentScoreIndex;
	public readonly ArrayList ScoreList;
	
	public string Name;
	public int PlayerNumber;
	
	public bool Finished;

    public Player() : this("Player", 0) { }

    public Player(string name) : this(name, 0) { }

    public Player(string name, int number) {
		Name = name;
		PlayerNumber = number;
        ScoreList = new ArrayList();
    }

	public Score CurrentScore{
		get{
			return (Score)ScoreList[CurrentScoreIndex];
		}
	}
	
	/// <summary>
	/// Recomputed by summing on each read; an empty list gives 0.
	/// </summary>
	public virtual int TotalScore{
		get{
			int scoreTotal = 0;
			foreach( Score score in ScoreList ){
				scoreTotal += score.Value;
			}
			return scoreTotal;
		}
	}
	
	
}
