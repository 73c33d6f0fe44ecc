/*
 * Holds one mask's textures and sounds and registers itself with MaskManager on Awake. Lookups by
 * emotion or sound go through string-keyed tables that are filled from the public fields on first
 * use.
 */
using UnityEngine;
using System.Collections;

public class MaskData : MonoBehaviour
{
	#region Fields
	
	public int MaskId;
	
	public Texture2D NormalTexture;
	public Texture2D HitTexture;
	public Texture2D FrownTexture;
	public Texture2D SmileTexture;
	public Texture2D SleepTexture;
	public Texture2D BallTexture;
	
	public AudioClip HitAudio;
	public AudioClip HappyAudio;
	public AudioClip SnoreAudio;

	protected Hashtable textureList;
	protected Hashtable audioList;
	
	#endregion
	
	#region Constructors
	
	public MaskData()
	{	
		textureList = new Hashtable();
		audioList = new Hashtable();
	}
	
	#endregion
	
	#region Methods
	
	void Awake()
	{
		MaskManager.RegisterMask(this);
	}
	
	protected void EnsureTextureList()
	{
		// The table is filled once; Hashtable counts entries whose value is null, so later changes
		// to the texture fields are not seen.
		if (textureList.Values.Count == 0)
		{
			textureList[MaskEmotions.Normal.ToString()] = NormalTexture;
			textureList[MaskEmotions.Hit.ToString()] = HitTexture;
			textureList[MaskEmotions.Frown.ToString()] = FrownTexture;
			textureList[MaskEmotions.Smile.ToString()] = SmileTexture;
			textureList[MaskEmotions.Sleepy.ToString()] = SleepTexture;
		}
	}
	
	public Texture2D GetTextureByEmotion(MaskEmotions emotion)
	{
		EnsureTextureList();
		// An emotion with no entry gives null.
		return (Texture2D)textureList[emotion.ToString()];
	}
	
	protected void EnsureAudioList()
	{
		// Filled once, like the texture table.
		if (audioList.Values.Count == 0)
		{
			audioList[MaskSounds.Hit.ToString()] = HitAudio;
			audioList[MaskSounds.Happy.ToString()] = HappyAudio;
			audioList[MaskSounds.Snore.ToString()] = SnoreAudio;
		}
	}
	
	public AudioClip GetAudioByType(MaskSounds sound)
	{
		EnsureAudioList();
		// A sound with no entry gives null.
		return (AudioClip)audioList[sound.ToString()];
	}
	
	public Texture2D GetBallTexture()
	{
		return BallTexture;
	}
	
	#endregion
}
