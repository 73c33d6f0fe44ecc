/*
 * Sits on the hole: when a collider enters its trigger outside replay mode it fires the effect
 * particles, plays the par sound and reports the entering object to the gameplay manager.
 * GhostedEnabled shows or hides the guide child and the guide camera.
 */
using UnityEngine;

public class HoleTarget : MonoBehaviour
{
	private bool isReplayMode;
	private bool ghostedEnabled = false;
	private static HoleTarget instance;
	
	public HoleTarget()
	{
		// Set in the constructor, so Instance is the most recently created HoleTarget.
		instance = this;
	}

	public bool IsReplayMode
	{
		get { return isReplayMode; }
		set { isReplayMode = value; }
	}
	
	public bool GhostedEnabled
	{
		get { return ghostedEnabled; }
		set
		{
			ghostedEnabled = value;
			transform.Find("guide").gameObject.SetActiveRecursively(value);
			if (RegisterGuideCamera.Instance != null)
			{
				RegisterGuideCamera.Instance.active = value;
			}
		}
	}
	
	public static HoleTarget Instance
	{
		get { return instance; }
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (!isReplayMode)
		{
			DoHoleEffects();
			TikiGamePlayManager.Instance.FinishHole(collider.gameObject);
		}
	}
	
	public void DoHoleEffects()
	{
		// Fire off the effect particles
		ParticleEmitter pe;
		foreach (Component c in transform.Find("effects").GetComponentsInChildren(typeof(ParticleEmitter)))
		{
			pe = (ParticleEmitter)c;
			pe.Emit();
		}
		
		// Play the sound if it has a source
		AudioEntry entry = AudioManager.GetAudioEntryByName("Hole Par");
		if (entry != null && entry.Source != null)
			entry.Source.Play();
	}
}
