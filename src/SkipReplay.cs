using UnityEngine;

public class SkipReplay : MonoBehaviour
{
	// TikiGamePlayManager ends each replay once, so a second click on the same replay does nothing.
	void OnMouseDown()
	{
		if (ReplayManager.Instance.State == PlaybackStates.Playing)
		{
			TikiGamePlayManager.Instance.ReplayFinished(this, Time.time);
		}
	}
}
