using UnityEngine;

/// <summary>
/// Simple mouse trigger listener monitors when this object is clicked and then starts a new game
/// </summary>
public class StartNewGame : MonoBehaviour
{
	public int NumberOfPlayers = 1;
	void OnMouseDown()
	{
		SceneFader fader = SceneFader.Instance;
		// Once, however often it is clicked.
		fader.SceneFadeEnd -= CreateNewGameSession;
		fader.SceneFadeEnd += CreateNewGameSession;
		fader.DisableCoverOnFinish = false;
		fader.FadeDuration = 1.0f;
		fader.FadeType = TweeningTypes.EaseOutQuadratic;
		fader.Fade(FadeDirections.Reverse);
	}

	public void CreateNewGameSession(object sender, float time)
	{	
		SceneFader.Instance.SceneFadeEnd -= CreateNewGameSession;
		GameManager manager = GameManager.Instance;
		
		GameSession session = manager.CreateGameSession(NumberOfPlayers, "new");
		manager.SetGameSession(session);
		manager.StartGameSession();
	}
}
