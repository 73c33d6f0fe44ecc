/*
 * Same grow, fade-in and bounce as the base, but first calls ResetTexture on every Button among
 * the object's children so they enter the intro from that reset state.
 */
using UnityEngine;
using System.Collections;

public class TikiScaleAndFadeTitleState : TikiScaleAndFadeState {

	/*! Controlls the scaling of the object and it child objects. */
	protected override IEnumerator StartEffect () {

		// Runs before the first yield, so the buttons are reset in the same frame as Activate.
		Component[] buttons = gameObject.GetComponentsInChildren(typeof(Button));

		for(int i = 0, length = buttons.Length; i < length; i ++){
		
			Button button = (Button)buttons[i];
			button.ResetTexture();
			 
		} 

		float yoyoValue = EndScale + BounceAmount;

		// time was cleared by Activate, so every run starts the intro from nothing.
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

			// Starts at yoyoValue and moves by -BounceAmount, for example from 1.1 down to 1.0
			// with the defaults.
			float t = Tweening.Tween (TweeningTypes.EaseOutQuadratic,time,yoyoValue, -BounceAmount,BounceBackDuration);
			
			transform.localScale = new Vector3(t,t,t);
			
			yield return 0;
		}
	}
}
