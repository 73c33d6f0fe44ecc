/*
 * On Start, gives this transform to the score sheet calculator as Objects, the holder of its
 * tiles.
 */
using UnityEngine;

public class RegisterScoreSheetObjects : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		if (ScoreSheetCalculator.Instance != null)
		{
			ScoreSheetCalculator.Instance.Objects = transform;
		}
	}
}
