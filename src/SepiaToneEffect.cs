/*
 * Each rendered frame goes through the inherited material via RenderDistortion, with all
 * distortion arguments zero.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase{
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{

		ImageEffects.RenderDistortion (material, source, destination, 0.0f, Vector3.zero, 0.0f);
	}
}
