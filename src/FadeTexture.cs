/*
 * Drives an alpha change on a GUITexture and an optional volume ramp on an AudioSource, and can
 * then load a scene. StartFade calls ResetFade to set the timers, starting alpha and volume, then
 * raises the fading flag that Update polls. Update waits out FadeDelay, turns the remaining time
 * into delta, and writes alpha and volume from it. When no alpha branch applies, it calls StopFade
 * and, if LoadOnFinish and LevelName are set, loads that level.
 */
using UnityEngine;

public class FadeTexture : MonoBehaviour {

	public enum AudioFadeModes {
		FadeIn = 0,
		FadeOut = 1
	}
	
	public enum FadeModes {
		ToOpaque = 1,
		ToTransparent = 0
	}
	
    /// <summary>
    /// Applies only to ToTransparent: when that fade ends, the texture's object is deactivated.
    /// </summary>
    public bool  HideWhenFinished = true;

    /// <summary>
    /// Supplies the RGB of every color written here; only alpha is changed.
    /// </summary>
    private Color initColor;

    private bool fading;

    public bool FadeOnStart;

    public GUITexture Texture;

    public bool LoadOnFinish;

    public string LevelName;

    public bool FadeAudio;

    public AudioSource AudioClip;

    public AudioFadeModes AudioFadeMode;

    public float FadeDelay;

    /// <summary>
    /// Counts down from FadeDelay; alpha and volume stay untouched until it reaches zero.
    /// </summary>
    private float delay;

    /// <summary>
    /// Counts down from FadeDuration and is clamped at 0. delta is its share of the duration, so it
    /// is 1 at the start and 0 at the end.
    /// </summary>
    private float timeLeft;

    public float FadeDuration = 2.0f;

    public FadeModes FadeMode;

    private float delta = 0;

    // Awake, so the colour is taken before any Start (TestScript's) can send StartFade.
    void Awake()
    {
        if (Texture != null)
        {
            initColor = Texture.color;
        }
    }

    void Start()
    {
        if (FadeOnStart)
        {
            StartFade();
        }
    }

    void Update()
    {
        if (fading)
        {
            if (delay > 0)
            {
                delay -= Time.deltaTime;
            }
            else
            {
                timeLeft -= Time.deltaTime;

                if (timeLeft < 0)
                {
                    timeLeft = 0;
                }

                // With FadeDuration 2 and 0.5 s elapsed, delta is 1.5 / 2 = 0.75. In ToOpaque mode
                // that writes alpha 0.5 - 0.375 = 0.125.
                delta = timeLeft / FadeDuration;

                // Each branch runs only while alpha is short of its limit: below 0.5 for ToOpaque,
                // above 0 for ToTransparent. Otherwise the else branch ends the fade.
                if (Texture != null && FadeMode == FadeModes.ToOpaque && Texture.color.a < .5f)
                {
                    Texture.color = new Color(initColor.r, initColor.g, initColor.b, .5f - delta / 2);
                }
                else if (Texture != null && FadeMode == FadeModes.ToTransparent && Texture.color.a > 0)
                {
                    Texture.color = new Color(initColor.r, initColor.g, initColor.b, delta / 2);
                }
                else
                {
                    if (Texture != null && FadeMode == FadeModes.ToTransparent && HideWhenFinished)
                    {
                        Texture.gameObject.active = false;
                    }

                    StopFade();

                    if (LoadOnFinish)
                    {
                        if (LevelName != null && LevelName.Length > 0)
                        {
                            Application.LoadLevel(LevelName);
                        }
                    }
                }

                // Volume follows the same delta, so FadeOut goes from 1 to 0 and FadeIn from 0 to
                // 1 over the same duration.
                if (FadeAudio)
                {
                    if (AudioClip != null)
                    {
                        if (AudioFadeMode == AudioFadeModes.FadeOut)
                        {
                            AudioClip.volume = delta;
                        }
                        else if (AudioFadeMode == AudioFadeModes.FadeIn)
                        {
                            AudioClip.volume = 1 - delta;
                        }
                    }
                }
            }
        }
    }

    public void StartFade()
    {
        // Calls made while a fade is running are ignored, so the timers are not restarted.
        if (!fading)
        {
            ResetFade();

            fading = true;

            if (Texture != null)
            {
                Texture.gameObject.active = true;
            }

            // For FadeIn, a clip that is not playing is started, and one already playing starts
            // over, so the ramp from volume 0 is heard.
            if (FadeAudio && AudioFadeMode == AudioFadeModes.FadeIn && !AudioClip.isPlaying)
            {
                AudioClip.Play();
            }
            else if (FadeAudio && AudioFadeMode == AudioFadeModes.FadeIn && AudioClip.isPlaying)
            {
                AudioClip.Play();
            }
        }
    }

    public void ResetFade()
    {
        fading = false;

        timeLeft = FadeDuration;

        delay = FadeDelay;

        // This delta only sets the alpha written below; Update recomputes it from timeLeft.
        delta = FadeMode == FadeModes.ToOpaque ? 0 : .5f;

        if (Texture != null)
        {
            Texture.color = new Color(initColor.r, initColor.g, initColor.b, delta);
        }

        if (FadeAudio && AudioClip != null)
        {
            AudioClip.volume = AudioFadeMode == AudioFadeModes.FadeOut ? 1 : 0;
        }
    }

    /// <summary>
    /// Clears the fading flag so Update does nothing more. A FadeOut clip is also stopped at
    /// whatever volume it reached.
    /// </summary>
    public void StopFade()
    {
        fading = false;
        
        if (FadeAudio && AudioClip != null && AudioFadeMode == AudioFadeModes.FadeOut)
        {
            AudioClip.Stop();
        }
    }
}
