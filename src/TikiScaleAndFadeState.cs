/*
 * Grows the object from zero to just past EndScale while fading its child GUITextures and GUITexts
 * in, then settles it back to EndScale in a short bounce. Activate zeroes the scale and time and
 * starts StartEffect by name as a coroutine, so subclasses change the whole sequence by overriding
 * that one method. The shared time field drives each phase and is set back to zero between phases.
 */
using UnityEngine;
using System.Collections;

public class TikiScaleAndFadeState : State {

	public float StartScale = 0.0f;				/*!< Scale size at the begining. 			*/
	public float EndScale = 1.0f;				/*!< Scale size before bounce.				*/
	public float BounceAmount = 0.1f;			/*!< Bounce hight.							*/

	public float IntroDuration = 1.0f;			/*!< Duration of effect.					*/
	public float BounceBackDuration = 0.2f;		/*!< Duration of bounce.					*/

	/// <summary>
	/// Shared with subclasses; Activate sets it back to zero, so each run starts its intro anew.
	/// </summary>
	protected float time = 0.0f;				/*!< Timer used to liniarly increment effect.*/
						
	/*! Set initial scale. */
	public override void Activate () {

		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		time = 0.0f;

		base.Activate ();
		
		StartCoroutine ("StartEffect");
	}

	/*! NOP. */
	public override void Deactivate () {
		base.Deactivate ();
	}

	/*! Controlls scalling and fading of the current objects. */
	protected virtual IEnumerator StartEffect () {

		// With the defaults 1.0 and 0.1 this is 1.1, the overshoot peak; the bounce then subtracts
		// BounceAmount to land on EndScale.
		float yoyoValue = EndScale + BounceAmount;

		while (time < IntroDuration) 
		{
			time += Time.deltaTime;
			
			float t = Tweening.Tween (TweeningTypes.EaseInQuadratic,time,StartScale, yoyoValue - StartScale,IntroDuration);
			
			transform.localScale = new Vector3(t,t,t);
			
			// GUITextures fade in only to alpha 0.5 while GUITexts reach 1.0; children tagged
			// NoFade keep their alpha.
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
	}
	
}
