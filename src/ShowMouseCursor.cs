using UnityEngine;

public class ShowMouseCursor : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		Screen.showCursor = true;
	}
}
