using UnityEngine;

public class TikiLoadGamesState : TikiScaleAndFadeState {
	
	
	public override void Activate ()
	{
		// Load the saved games
		TikiLoadGameManager.LoadGameData();
		
		base.Activate ();
	}
}
