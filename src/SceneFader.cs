/*
 * Fades a full-screen GUITexture cover from one color to another over a set duration after a
 * delay, and can fade audio levels at the same time. Awake stores the component as a static
 * instance. Start sets up the cover, hides it and may begin a forward fade. Fade restarts the
 * BeginFade coroutine, which tweens each color channel every frame until the cover reaches the end
 * color or Stop clears isFading, then raises SceneFadeEnd. A backward fade swaps the begin and end
 * colors and volumes.
 */
using UnityEngine;
using System.Collections;

public class SceneFader : MonoBehaviour
{
	public GUITexture	TargetGUITexture;
	public float		TextureDepth;
	public TweeningTypes FadeType;
	public Color		BeginColor;
	public Color		EndColor;
	public bool			FadeOnStart;
	public bool			DisableCoverOnFinish;
	public float		FadeDelay;
	public float		FadeDuration;
	public bool			FadeSceneAudio;
	public float		BeginVolume;
	public float		EndVolume;
	public string		FadeAudioList;

	private GUITexture fadeTexture;
	private bool isFading = false;

	public bool IsFading
	{
		get { return isFading; }
	}

	/// <summary>
	/// The last SceneFader to run Awake; Instance returns it.
	/// </summary>
	static	SceneFader		instance;

	public event SceneFadeEventHandler SceneFadeBegin;
	public event SceneFadeEventHandler SceneFadeEnd;

	#region Class Properties

	public static SceneFader Instance
	{
		get { return instance; }
	}

	#endregion

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		fadeTexture = TargetGUITexture;

		fadeTexture.transform.position = new Vector3(fadeTexture.transform.position.x, fadeTexture.transform.position.y, TextureDepth);
		fadeTexture.transform.localScale = new Vector3(100.0f, 100.0f, 100.0f);
		fadeTexture.texture = new Texture2D(32, 32, TextureFormat.RGB24, false);

		// The cover starts fully transparent and disabled, so nothing is drawn until a fade
		// begins.
		fadeTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		fadeTexture.enabled = false;

		if (FadeOnStart)
		{
			Fade(FadeDirections.Forward);
		}
	}

	public void Fade( FadeDirections direction )
	{
		if (fadeTexture != null)
		{
			// A new fade takes over from one still running.
			StopCoroutine("BeginFade");
			StartCoroutine("BeginFade", direction);
		}
	}

	public void Stop()
	{
		isFading = false;
	}

	private IEnumerator BeginFade( FadeDirections direction )
	{
		if (SceneFadeBegin != null)
		{
			SceneFadeBegin(this, Time.time);
		}

		fadeTexture.enabled = true;

		Color beginColor = (direction == FadeDirections.Forward ? BeginColor : EndColor);
		Color endColor = (direction == FadeDirections.Forward ? EndColor : BeginColor);

		fadeTexture.color = new Color(beginColor.r, beginColor.g, beginColor.b, beginColor.a);

		float time = 0.0f;
		float elapsed = 0.0f;

		// The change in each channel, passed to Tweening.Tween together with that channel's begin
		// value.
		float redDiff = endColor.r - beginColor.r;
		float greenDiff = endColor.g - beginColor.g;
		float blueDiff = endColor.b - beginColor.b;
		float alphaDiff = endColor.a - beginColor.a;

		float redCurrent = 0.0f;
		float greenCurrent = 0.0f;
		float blueCurrent = 0.0f;
		float alphaCurrent = 0.0f;

		isFading = true;

		if (FadeSceneAudio)
		{
			float beginningLevel = (direction == FadeDirections.Forward ? BeginVolume : EndVolume);
			float endLevel = (direction == FadeDirections.Forward ? EndVolume : BeginVolume);
			AudioManager.Fade( beginningLevel, endLevel, FadeDuration, FadeAudioList );
		}
		
		// If Stop sets isFading to false, the loop exits early, the cover keeps its current color
		// and SceneFadeEnd is still raised.
		while (isFading && (fadeTexture.color.r != endColor.r || fadeTexture.color.g != endColor.g
			|| fadeTexture.color.b != endColor.b || fadeTexture.color.a != endColor.a))
		{			
			time += Time.deltaTime;
			// Elapsed counts from the end of the delay and is capped at FadeDuration. With
			// FadeDelay 1 and FadeDuration 2, elapsed is 0.5 at time 1.5 and stays at 2 from time
			// 3 onward.
			elapsed = time - FadeDelay;

			if (elapsed > FadeDuration)
			{
				elapsed = FadeDuration;
			}

			// Until the delay has passed, the cover keeps beginColor.
			if (time >= FadeDelay)
			{
				redCurrent = Tweening.Tween(FadeType, elapsed, beginColor.r, redDiff, FadeDuration);
				greenCurrent = Tweening.Tween(FadeType, elapsed, beginColor.g, greenDiff, FadeDuration);
				blueCurrent = Tweening.Tween(FadeType, elapsed, beginColor.b, blueDiff, FadeDuration);
				alphaCurrent = Tweening.Tween(FadeType, elapsed, beginColor.a, alphaDiff, FadeDuration);
				// The last step lands exactly on endColor, which ends the loop.
				fadeTexture.color = elapsed < FadeDuration ? new Color(redCurrent, greenCurrent, blueCurrent, alphaCurrent) : endColor;
			}

			yield return 0;
		}

		isFading = false;

		// When this flag is false, the cover stays enabled at its final color.
		if (DisableCoverOnFinish)
		{
			fadeTexture.enabled = false;
		}

		if (SceneFadeEnd != null)
		{
			SceneFadeEnd(this, Time.time);
		}
	}
}
