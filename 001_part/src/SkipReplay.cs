using UnityEngine;

public class SkipReplay : MonoBehaviour
{
	void Start()
	{
		clicked = false;
	}
	
	bool clicked;
	void OnMouseDown()
	{
		if (ReplayManager.Instance.State == PlaybackStates.Playing && !clicked)
		{
			TikiGamePlayManager.Instance.ReplayFinished(this, Time.time);
			clicked = true;
		}
	}
}
