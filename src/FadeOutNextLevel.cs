/*
 * Waits for the first SceneFader fade to end, holds for three seconds, then runs the fade in
 * reverse and loads NextLevelName once that second fade ends.
 */
using UnityEngine;
using System.Collections;

public class FadeOutNextLevel:MonoBehaviour {
    public string NextLevelName;
	// Use this for initialization
	void Start () {
        SceneFader.Instance.SceneFadeEnd += StartFadeOut;
	}

    protected void StartFadeOut(object sender,float time)
    {
        SceneFader.Instance.SceneFadeEnd-=StartFadeOut;
       
        StartCoroutine("Wait");
        
    }

    protected IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        // Subscribed only now, so the end of the first fade cannot trigger the level load.
        SceneFader.Instance.SceneFadeEnd+=FinishFade;
        SceneFader.Instance.Fade(FadeDirections.Reverse);

    }

    protected void FinishFade(object sender,float time)
    {
        StopCoroutine("Wait");
        SceneFader.Instance.SceneFadeEnd-=FinishFade;
        Application.LoadLevel(NextLevelName);
    }
	
	
}
