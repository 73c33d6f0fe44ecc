/*
 * Closes the score sheet once, on the first click made while the Score Sheet state is current and
 * no scene fade runs.
 */
using UnityEngine;

public class LoadNextHole : MonoBehaviour
{
	public bool clicked;
	
	void Start()
	{
		clicked = false;
	}
	
	void OnMouseDown()
	{
		if (!clicked && TikiGamePlayManager.Instance != null && StateManager.GetCurrentState().Name == "Score Sheet" && SceneFader.Instance != null && !SceneFader.Instance.IsFading )
		{
			TikiGamePlayManager.Instance.CloseScoreSheet();
			clicked = true;
		}
	}
}
