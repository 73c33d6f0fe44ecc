/*
 * At startup, sends StartFade to Target, such as an object carrying FadeTexture.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	public GameObject Target;
	
	// Use this for initialization
	void Start () {		
		Target.SendMessage("StartFade");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
