/*
 * On collision, moves the target to a fixed position while keeping its velocity, and plays this
 * object's audio only when relative speed exceeds 1.
 */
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
		this.target.transform.position = new UnityEngine.Vector3(-0.639f, 19.7049f, -38.397f);
		if (collision.relativeVelocity.magnitude > 1f)
		{
			this.audio.Play();
		}
	}

	public void Main()
	{
	}
}
