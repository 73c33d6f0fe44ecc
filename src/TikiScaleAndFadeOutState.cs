/*
 * Extends the base intro with a hold and a fade-out, after which the object disables its own
 * state. The coroutine runs four phases in order, each timed by the shared time field reset to
 * zero: grow with fade-in, bounce back, wait StayOnScreen seconds, then fade out over
 * OutroDuration. Finally it asks StateManager to disable the state by Name.
 */
using UnityEngine;
using System.Collections;

public class TikiScaleAndFadeOutState : TikiScaleAndFadeState {

	public float StayOnScreen = 4.0f;			/*!< Time after opening effect is completed, for what the objects stay on the screen.*/
	public float OutroDuration = 0.5f;		/*!< Duration of closing effect.		*/

	/*! Controlls scaling and fading of the objects. */
	protected override IEnumerator StartEffect () {

		float yoyoValue = EndScale + BounceAmount;

		// time was cleared by Activate, so a re-activation replays the full intro instead of
		// starting at the value left by the outro.
		while (time < IntroDuration) 
		{
			time += Time.deltaTime;
			
			float t = Tweening.Tween (TweeningTypes.EaseInQuadratic,time,StartScale, yoyoValue - StartScale,IntroDuration);
			
			transform.localScale = new Vector3(t,t,t);
			
			float fd = Tweening.Tween (TweeningTypes.EaseInOutQuadratic,time,0.0f,0.5f,IntroDuration);
			
			Component[] textures = transform.gameObject.GetComponentsInChildren(typeof(GUITexture));
			
			for(int i = 0, length = textures.Length; i < length; i ++){
				
				GUITexture texture = (GUITexture)textures[i];
				if(texture.tag != "NoFade"){
					texture.color = new Color(texture.color.r,texture.color.g,texture.color.b,fd);
				}
			}
			
			fd = Tweening.Tween (TweeningTypes.EaseInOutQuadratic,time,0.0f,1.0f,IntroDuration);
			
			Component[] texts = transform.gameObject.GetComponentsInChildren(typeof(GUIText));
			
			for(int i = 0, length = texts.Length; i < length; i ++){
				
				GUIText guiText = (GUIText)texts[i];
				
				if(guiText.tag != "NoFade"){
					guiText.material.color = new Color(guiText.material.color.r,guiText.material.color.g,guiText.material.color.b,fd);
				}
			}
			
			yield return 0;
		}

		time = 0.0f;

		while (time < BounceBackDuration)
		{
			time += Time.deltaTime;

			float t = Tweening.Tween (TweeningTypes.EaseOutQuadratic,time,yoyoValue, -BounceAmount,BounceBackDuration);
			
			transform.localScale = new Vector3(t,t,t);
			
			yield return 0;
		}
	
		time = 0.0f;
		
		// Only lets time pass; nothing changes on screen during this hold.
		while (time < StayOnScreen)
		{
			time += Time.deltaTime;
			yield return 0;
		}

		time = 0.0f;
		
		while (time < OutroDuration) 
		{
			time += Time.deltaTime;

			// Alpha runs down to 0 from where the intro left it, 0.5 for GUITextures and 1 for
			// GUITexts; NoFade tags are not checked here, so every child fades.
			float fd = Tweening.Tween (TweeningTypes.EaseInOutQuadratic,time,0.5f,-0.5f,OutroDuration);
		
			Component[] textures = transform.gameObject.GetComponentsInChildren(typeof(GUITexture));

			for(int i = 0, length = textures.Length; i < length; i ++){

					GUITexture texture = (GUITexture)textures[i];
					texture.color = new Color(texture.color.r,texture.color.g,texture.color.b,fd);
			}

			fd = Tweening.Tween (TweeningTypes.EaseInOutQuadratic,time,1.0f,-1.0f,OutroDuration);

			Component[] texts = transform.gameObject.GetComponentsInChildren(typeof(GUIText));

			for(int i = 0, length = texts.Length; i < length; i ++){
				
				GUIText guiText = (GUIText)texts[i];
				guiText.material.color = new Color(guiText.material.color.r,guiText.material.color.g,guiText.material.color.b,fd);
				
			}

			yield return 0;
		}

		// Stops the coroutine by the same name Activate used to start it, then hides the state
		// through StateManager.
		StopCoroutine("StartEffect");
		StateManager.DisableState(Name);
	}
}
