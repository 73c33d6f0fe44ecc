using UnityEngine;

public class SkipReplay : MonoBehaviour
{
	void Start()
	{
		clicked = false;
	}
	
	bool clicked;
	
	// The state is hidden and shown again for the next replay, so the click is freed whenever no replay plays.
	void Update()
	{
		if (ReplayManager.Instance.State != PlaybackStates.Playing)
		{
			clicked = false;
		}
	}
	
	void OnMouseDown()
	{
		if (ReplayManager.Instance.State == PlaybackStates.Playing && !clicked)
		{
			TikiGamePlayManager.Instance.ReplayFinished(this, Time.time);
			clicked = true;
		}
	}
}
