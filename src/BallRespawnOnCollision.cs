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
		int num = 0;
		UnityEngine.Vector3 velocity = this.target.rigidbody.velocity;
		velocity.x = (float)num;
		this.target.rigidbody.velocity = velocity;
		num = 0;
		UnityEngine.Vector3 velocity2 = this.target.rigidbody.velocity;
		velocity2.y = (float)num;
		this.target.rigidbody.velocity = velocity2;
		num = 0;
		UnityEngine.Vector3 velocity3 = this.target.rigidbody.velocity;
		velocity3.z = (float)num;
		this.target.rigidbody.velocity = velocity3;
		UnityEngine.Component ball = this.target;
		UnityEngine.Vector3 vector = new UnityEngine.Vector3(0.639061f * -1f, 19.7049f, 38.39701f * -1f);
		ball.transform.position = vector;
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
