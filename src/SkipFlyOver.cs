/*
 * A click asks the gameplay manager, if present, to skip the fly-over.
 */
using UnityEngine;

public class SkipFlyOver : MonoBehaviour
{
	void OnMouseDown()
	{
		if (TikiGamePlayManager.Instance != null)
		{
			TikiGamePlayManager.Instance.SkipFlyOver();
		}
	}
}
