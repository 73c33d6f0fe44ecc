using System;

[Serializable]
public class moveBallToStart : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform target;

	public moveBallToStart()
	{
	}

	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
		UnityEngine.Component ball = this.target;
		UnityEngine.Vector3 vector = new UnityEngine.Vector3(0.639f * -1f, 19.7049f, 38.397f * -1f);
		ball.transform.position = vector;
		if (collision.relativeVelocity.magnitude > 1f)
		{
			this.audio.Play();
		}
	}

	public void Main()
	{
	}
}
