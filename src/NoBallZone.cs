/*
 * On any collision, asks the gameplay manager, when present, to redrop the colliding object, then
 * plays the source of the named surface sound if that entry and source exist.
 */
using UnityEngine;

public class NoBallZone : MonoBehaviour
{
    public string SurfaceSoundName = "Ball Splash";

    void OnCollisionEnter(Collision collision)
    {
        if (TikiGamePlayManager.Instance != null)
        {
            TikiGamePlayManager.Instance.RedropBall(collision.gameObject);
        }

    	AudioEntry entry = AudioManager.GetAudioEntryByName(SurfaceSoundName);
		if (entry != null)
		{
			if (entry.Source != null)
				entry.Source.Play();
		}
    }
}
