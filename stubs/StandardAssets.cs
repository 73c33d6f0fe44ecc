/*
 * Stand-in for the few Standard Assets image effects the game's scripts use: ImageEffectBase with
 * its material, MotionBlur with enabled and blurAmount, and ImageEffects.RenderDistortion, which
 * records the frame it was asked to render instead of drawing it.
 */
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	private Material effectMaterial;

	/// <summary>The effect's own material, made on first use.</summary>
	protected Material material
	{
		get
		{
			if (effectMaterial == null)
			{
				effectMaterial = new Material();
			}
			return effectMaterial;
		}
	}
}

public class MotionBlur : ImageEffectBase
{
	public float blurAmount = 0.8f;
}

public class ImageEffects
{
	/// <summary>The material, source and destination of the last frame rendered.</summary>
	public static Material LastMaterial;
	public static RenderTexture LastSource;
	public static RenderTexture LastDestination;

	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, float radius)
	{
		LastMaterial = material;
		LastSource = source;
		LastDestination = destination;
	}
}
