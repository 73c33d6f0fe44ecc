/*
 * On Start, gives this transform to the score sheet calculator as Data, the parent of its labels.
 */
using UnityEngine;

public class RegisterScoreSheetData : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if (ScoreSheetCalculator.Instance != null)
		{
			ScoreSheetCalculator.Instance.Data = transform;
		}

	}
}
