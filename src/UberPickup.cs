using UnityEngine;
using System.Collections;

public class UberPickup : MonoBehaviour {
	
	public float ScaleMagnitude = 4;   // Gets multiplied by current ball size
	public float ScaleDuration = .25f; // How long it takes to get to magnitude
	public Transform ParticleEffect;  // Show when the player picks up their uber effect
	
	public PhysicMaterial NormalPhysics;  // Physics for normal ball
	public PhysicMaterial BouncePhysics;  // Physics for super high ball
	
	public Transform BounceParticleEffect;	
	
	protected float startScale;
	protected float startMaskScale;
	protected float startMaskY;
	protected GameObject ball;
	protected TikiPlayer player;
	protected bool scaling;
	protected bool collected;
	protected float EffectDuration = 30.0f;
	protected static UberPickup instance;
	protected UberPickupEffects Effect;

	public string AudioEffectNameGrow = "Vortext Hit";
	public string AudioEffectNameShrink = "Vortex Escape";
	public string AudioEffectNameSuperBounce = "Curse";
	public string AudioEffectNameGem = "Gem Pickup";

	public static float GlobalScaleMagnitude { get { return 4; } }

	void Awake() {
		instance = this;
	}
	
	void OnTriggerEnter(Collider collider) { 
		// If the pickup hasn't already been collected
		if (!collected) {
			// Get the ball 
			ball = collider.gameObject;
			startScale = ball.transform.localScale.x;
			
			// Find out which player we collided with
			player = TikiGamePlayManager.Instance.GetPlayerByBall(ball);
			if (player != null) {
				// Render particle effect so we know it was collected
				// We're rending it from the global position so that the effect isn't deleted as we translate this
				// game object off the board.
				Instantiate(ParticleEffect, transform.position, transform.rotation);
				
				// Hide pickup
				this.transform.Translate(0, -10000, 0);
				
				// Prevent more than 1 collision
				collected = true;
				
				// Start the uber effect
				if (!player.UberEffect) {
					StartEffect();
				}
			}
		}
	}
	
	protected void StartEffect() {
		// Start timeout
		StartCoroutine("EffectTimeout");
		
		// Set effect flag
		player.UberEffect = true;
		
		// Choose a random effect
		System.Random random = new System.Random();
		int enumLen = System.Enum.GetValues(typeof(UberPickupEffects)).Length;
		int effectIndex = random.Next(enumLen);
		Effect = (UberPickupEffects)effectIndex;
		
		// Trigger correct starter
		switch (Effect) {
			case UberPickupEffects.GiantBall:
				StartGiantBall();
				break;
				
			case UberPickupEffects.SuperBounce:
				StartSuperBounce();
				break;
				
			case UberPickupEffects.GemBonus5:
				AddGemBonus(5);
				break;
				
			case UberPickupEffects.GemBonus10:
				AddGemBonus(10);
				break;
		}
	}

	protected void AddGemBonus(int amount) {
		// We're done
		EffectDuration = 0.0f;
		
		// Sound
		AudioEntry sound = AudioManager.GetAudioEntryByName(AudioEffectNameGem);
		if (sound != null && sound.Source != null) {
			sound.Source.Play();
		}
					
		// Give bonus
		GemPickup.AddGems(player, amount);

		// Turn off uber
		player.UberEffect = false;
	}
	
	protected void StopEffect() {
		// Turn off uber
		player.UberEffect = false;
		
		// Trigger correct stopper
		switch (Effect) {
			case UberPickupEffects.GiantBall:
				StartCoroutine("ShrinkBall");
				break;
				
			case UberPickupEffects.SuperBounce:
				StopSuperBounce();
				break;
		}
	}
	
	protected void StartGiantBall() {
		// Set duration
		EffectDuration = 30.0f;

		// Grab audio
		AudioEntry sound = AudioManager.GetAudioEntryByName(AudioEffectNameGrow);
		if (sound != null && sound.Source != null) {
			sound.Source.Play();
		}
			
		// Grab starting values
		startMaskScale = ball.transform.Find("mask").transform.localScale.x;
		startMaskY = ball.transform.Find("mask").transform.localPosition.y;
		
		// Start timer
		StartCoroutine("GrowBall");
	}
	
	protected IEnumerator GrowBall() {
		if (ball != null) {
			// Set tween values
			float elapsedTime = 0.0f;
			scaling = true;
			float end = startScale * ScaleMagnitude;
			
			// Adjust mask so that it isn't skewed
			Transform mask = ball.transform.Find("mask");
			float maskScale = startMaskScale / ScaleMagnitude;
			mask.localScale = new Vector3(maskScale, maskScale, maskScale);
			mask.localPosition = new Vector3(mask.localPosition.x, mask.localPosition.y / ScaleMagnitude, mask.localPosition.z);							
			
			// Tween scale
			while (elapsedTime < ScaleDuration) {
				elapsedTime += Time.deltaTime;
		
				// Do scaling tween
				float currentScale = Tweening.Tween(TweeningTypes.EaseInOutQuadratic, elapsedTime, startScale, end - startScale, ScaleDuration);
				ball.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
			
				yield return 0;
			}
			
			ball.transform.localScale = new Vector3(end, end, end);
			scaling = false;
		}
	}
	
	protected IEnumerator ShrinkBall() {
		if (ball != null) {
			// Set tween values
			float elapsedTime = 0.0f;
			scaling = true;
			float end = startScale * ScaleMagnitude;			
			
			// Play sound
			AudioEntry sound = AudioManager.GetAudioEntryByName(AudioEffectNameShrink);
			if (sound != null && sound.Source != null) {
				sound.Source.Play();
			}
			else Debug.Log("No shrink sound found?");

			// Show particle effect
			Instantiate(ParticleEffect, ball.transform.position, ball.transform.rotation);
			
			// Tween scale
			while (elapsedTime < ScaleDuration) {
				elapsedTime += Time.deltaTime;
		
				// Do scaling tween
				float currentScale = Tweening.Tween(TweeningTypes.EaseInOutQuadratic, elapsedTime, end , startScale - end, ScaleDuration);
				ball.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
			
				yield return 0;
			}

			// Adjust mask so that it isn't skewed
			Transform mask = ball.transform.Find("mask");
			mask.localScale = new Vector3(startMaskScale, startMaskScale, startMaskScale);
			mask.localPosition = new Vector3(mask.localPosition.x, startMaskY, mask.localPosition.z);
			
			ball.transform.localScale = new Vector3(startScale, startScale, startScale);
			scaling = false;
		}
	}
	
	protected void StartSuperBounce() {
		// Set duration
		EffectDuration = 10.0f;
		
		// Grab audio
		AudioEntry sound = AudioManager.GetAudioEntryByName(AudioEffectNameSuperBounce);
		if (sound != null && sound.Source != null) {
			sound.Source.Play();
		}
		
		// Get sphere collider
		SphereCollider collider = (SphereCollider)ball.GetComponent(typeof(SphereCollider));
		collider.material = BouncePhysics;

		// Set cursed so we have a visual effect 
		player.Ball.Cursed = true;
		
		// Add influnce as the ball hits the physics
		int x, z;
		System.Random random = new System.Random();
		x = random.Next(5); 
		z = random.Next(5);
		ball.rigidbody.velocity = new Vector3(ball.rigidbody.velocity.x + x, ball.rigidbody.velocity.y + 5, ball.rigidbody.velocity.z+z);
	}
	
	protected void StopSuperBounce() {       
		// Get sphere collider
        SphereCollider collider = (SphereCollider)ball.GetComponent(typeof(SphereCollider));		
		collider.material = NormalPhysics;
		
		// Turn off cursed
		player.Ball.Cursed = false;
	}
	
	protected void StartLowGravity() {
		ball.rigidbody.mass = 0.010f;
	}
	
	protected void StopLowGravity() {
		ball.rigidbody.mass = 1;
	}
	
	protected IEnumerator EffectTimeout() {
		if (ball != null) {
			// Wait for duration, but make sure we still have a ball, so if player gets a hole-in-one, it doesn't break this code
			float elapsedTime = 0.0f;
			while (elapsedTime < EffectDuration) {
				if (TikiGamePlayManager.Instance != null && TikiGamePlayManager.Instance.ActiveBall != null) {
					// But make sure we are tracking the same ball, because the ball will be released from being active every time
					// a player completes a hole.
					if (ball == TikiGamePlayManager.Instance.ActiveBall) {
						elapsedTime += Time.deltaTime;
					}
				}
				
				yield return 0;			
			}
			
			// Stop effect
			StopEffect();
		}
	}
}
