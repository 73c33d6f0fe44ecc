/*
 * On any collision, halts the target, moves it to a fixed position, emits its child particles and
 * plays its audio; faster hits add two sounds.
 */
using System;

[Serializable]
public class BallRespawnOnCollision : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform target;

	public UnityEngine.Transform dropSound;

	public BallRespawnOnCollision()
	{
	}

	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
		// Each axis is zeroed on a copied struct and assigned back, since editing the copy alone
		// changes nothing.
		UnityEngine.Vector3 velocity = this.target.rigidbody.velocity;
		velocity.x = 0f;
		this.target.rigidbody.velocity = velocity;
		UnityEngine.Vector3 velocity2 = this.target.rigidbody.velocity;
		velocity2.y = 0f;
		this.target.rigidbody.velocity = velocity2;
		UnityEngine.Vector3 velocity3 = this.target.rigidbody.velocity;
		velocity3.z = 0f;
		this.target.rigidbody.velocity = velocity3;
		this.target.transform.position = new UnityEngine.Vector3(-0.639061f, 19.7049f, -38.39701f);
		// Emit is called late-bound, by name, on the emitter found among the target's children.
		UnityScript.Lang.UnityRuntimeServices.Invoke(this.target.GetComponentInChildren(typeof(UnityEngine.ParticleEmitter)), "Emit", new object[0], typeof(UnityEngine.MonoBehaviour));
		this.target.audio.Play();
		if (collision.relativeVelocity.magnitude > 1f)
		{
			this.audio.Play();
			this.dropSound.audio.Play();
		}
	}

	public void Main()
	{
	}
}
