/*
 * Publishes this object's camera through the static Instance, which stays null until Start runs.
 */
using UnityEngine;

public class RegisterGuideCamera : MonoBehaviour 
{
    protected static Camera instance;

    public static Camera Instance
    {
        get
        {
            return instance;
        }
    }

	// Use this for initialization
	void Start () {
        instance = transform.camera;
	}
}
