/*
 * Starting a session loads the saved current level's scene when resuming a loaded game, otherwise
 * the player setup scene; creating one returns null.
 */
using UnityEngine;

public class TikiGameSessionManager : MonoBehaviour, IGameSessionManager
{
	#region IGameSessionManager Members
	
	public GameSession CreateGameSession( int numPlayers, string sessionid )
	{
		return null;
	}
	
	public void StartGameSession( GameSession session )
	{
		Application.LoadLevel(GameManager.Instance.IsLoadedGame ? session.CurrentLevel.UnityName : "PlayerConfig");
	}
	
	#endregion 
}
