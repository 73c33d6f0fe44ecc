/*
 * Runs a storm cycle that reschedules itself through Invoke. Start saves the light and camera
 * background colors and schedules the first strike. Each strike schedules thunder after a random
 * delay and flickers the light and sky tint for a short random time. It also turns rain emission
 * on for 20 seconds and schedules the next strike 6 to 18 seconds later by default.
 */
using UnityEngine;
using System.Collections;

public class LightningAndThunderEffect : MonoBehaviour {

    public ParticleEmitter EmitterToTrigger;

    public float minLightningPeriod = 6.0f;

    public float maxLightningPeriod = 18.0f;
    
    public float minLightningEventPeriod = 0.08f;
    
    public float maxLightningEventPeriod = 0.35f;
    
    public float minThunderDelay = 0.5f;
    
    public float maxThunderDelay = 3.0f;

    Color saveColor;

    Color skySaveColor;

    public ParticleEmitter LightningEmitter;

    public Transform Water;

    public Color skyTintColor;

    public Camera cameraToTintSky;

    // Use this for initialization
    void Start () 
	{
		// Saved colors are the base that the flicker scales and lerps from, and the sky color is
		// restored from this after each flash.
		saveColor = light.color;
		skySaveColor = cameraToTintSky.backgroundColor;
		Invoke("LightningStrike", Random.Range(minLightningPeriod, maxLightningPeriod));
	}
	
	IEnumerator LightningStrike () 
	{
	    //Invoke thunder after some short period of time so it sounds like the light and the sound happen together;
		Invoke("ThunderEvent", Random.Range(minThunderDelay, maxThunderDelay));
		StartCoroutine("LightingEvent", Random.Range(minLightningEventPeriod, maxLightningEventPeriod));
        StartCoroutine("RainEvent");
	    Invoke("LightningStrike", Random.Range(minLightningPeriod, maxLightningPeriod));
	    return null;
	}
	
	
	void ThunderEvent () {
		audio.Play();
        LightningEmitter.Emit();
        Water.animation.Play();
	}
	
	IEnumerator RainEvent() {
		EmitterToTrigger.emit = true;
		yield return new WaitForSeconds(20);
		EmitterToTrigger.emit = false;
	}
	
	IEnumerator LightingEvent (float length) {
		var endTimer = length;
		light.enabled = true;
		
		while (endTimer > 0) {
			// Light color is the saved color scaled by a factor from 0.3 to 1.3. The sky is lerped
			// a random amount toward skyTintColor, so each step looks different.
			light.color = saveColor * (Random.value + 0.3f);
			cameraToTintSky.backgroundColor = Color.Lerp(skySaveColor, skyTintColor, Random.Range(0.0f, 1.0f));
			
			endTimer -= Time.deltaTime;
			yield return new WaitForSeconds(0.014f);
		}
		
		light.enabled = false;
		cameraToTintSky.backgroundColor = skySaveColor;
	}
}
