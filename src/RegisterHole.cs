/*
 * On Start, gives this object to the gameplay manager as its Flag, if a manager exists.
 */
using UnityEngine;

public class RegisterHole : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if (TikiGamePlayManager.Instance != null)
		{
			TikiGamePlayManager.Instance.Flag = transform.gameObject;
		}
	}
}
