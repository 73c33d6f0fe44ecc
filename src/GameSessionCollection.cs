/*
 * Holds a list of game sessions and an index that picks the current one. CurrentSession returns
 * null when the list is empty and otherwise casts the entry at CurrentSessionIndex to GameSession,
 * so whoever sets the index must keep it in range.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class GameSessionCollection
{
	#region Fields

	[IgnoreChildGameTypes]
	public ArrayList Sessions;

	#endregion

	//*********************************************************************
	//*     Constructors                                                  *
	//*********************************************************************
	#region Constructors

	public GameSessionCollection()
	{
		Sessions = new ArrayList();
	}

	#endregion

	//*********************************************************************
	//*     Fields                                                        *
	//*********************************************************************
	#region Public Fields

	public int			CurrentSessionIndex;

	#endregion

	//*********************************************************************
	//*     Properties                                                    *
	//*********************************************************************
	#region Public Properties

	[XmlIgnore]
	public GameSession CurrentSession
	{
		get 
		{ 
			if (Sessions.Count == 0)
			{
				return null;
			}
			else
			{
				// There is no range check here: a negative index, or one at Sessions.Count or
				// above, makes the ArrayList indexer throw, and an entry that is not a GameSession
				// fails the cast.
				return (GameSession)Sessions[CurrentSessionIndex]; 
			}
		}
	}

	#endregion

	//*********************************************************************
	//*     Public Methods                                                *
	//*********************************************************************
	#region Public Methods

	public int					GetIndexOfSession				( GameSession session )
	{
		// Returns -1 when the session is not in the list.
		return Sessions.IndexOf( session );
	}

	#endregion
}
