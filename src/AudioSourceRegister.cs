/*
 * Stops the target source at Start and registers it with AudioManager under RegisteredName,
 * recording its current volume.
 */
using UnityEngine;

public class AudioSourceRegister : MonoBehaviour {
	
	public AudioSource TargetAudioSource;
	
	public string RegisteredName = "Audio Clip";
	
	void Start() {
		
		if (TargetAudioSource != null)
		{
			//atualmente eh pra parar todos os audios no inicio do jogo!
			TargetAudioSource.Stop();
			AudioManager.RegisterAudio(RegisteredName, new AudioEntry(TargetAudioSource));
		}
		
	}
}
