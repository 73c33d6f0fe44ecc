/*
 * Holds one game's state: untyped player and level lists, plus indexes that the current-player and
 * current-level properties resolve and GetNextPlayer advances.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;

public class GameSession {
	
	public string Name;
	public string Description;
	public DateTime CreationDate;
	public DateTime LastPlayedDate;
	
	public int CurrentPlayerIndex;
	public int CurrentLevelIndex;
	
	public bool IsNew = true;

    public readonly ArrayList Players;
    public readonly ArrayList Levels;


    public GameSession() : this("New Game") { }

    public GameSession(string name) : this(name, null) { }

    /// <summary>
    /// Both shorter constructors end here, so every session gets empty lists and a CreationDate set
    /// to construction time.
    /// </summary>
    public GameSession(string name, string description) {
		Name = name;
		Description = description;
        Players = new ArrayList();
        Levels = new ArrayList();
		CreationDate = DateTime.Now;
    }

	/// <summary>
	/// Computed from the list and index, so XML serialization skips it; an index past the end of
	/// the list throws.
	/// </summary>
	[XmlIgnore]
	[GameType]
	public Player CurrentPlayer {
		get{
			if( Players.Count == 0 ){
				return null;
			}
			return (Player)Players[CurrentPlayerIndex];
		}
	}

	[XmlIgnore]
	[GameType]
	public Level CurrentLevel {
		get{
			if( Levels.Count == 0 ){
				return null;
			}
			return (Level)Levels[CurrentLevelIndex];
		}
	}


	/// <summary>
	/// Round-robin: with three players, index 2 wraps back to 0.
	/// </summary>
	public Player GetNextPlayer()
	{
		if( CurrentPlayerIndex + 1 < Players.Count ){
			CurrentPlayerIndex++;
		}else{
			CurrentPlayerIndex = 0;
		}
		return (Player) Players[CurrentPlayerIndex];
	}

	public int GetPlayerIndex(Player player)
	{
		return Players.IndexOf(player);
	}

	public int GetLevelIndex(Level level)
	{
		return Levels.IndexOf(level);
	}
}
