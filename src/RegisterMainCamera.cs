/*
 * On Start, gives this transform to the gameplay manager as MainCamera, if a manager exists.
 */
using UnityEngine;

public class RegisterMainCamera : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if (TikiGamePlayManager.Instance != null)
		{
			TikiGamePlayManager.Instance.MainCamera = transform;
		}
	}
}
