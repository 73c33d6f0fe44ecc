/*
 * Eases a point from one position to another with Tweening's curves: the ease-in mode shapes the
 * start, the ease-out mode the end, and with both the first half eases in and the second eases
 * out. None and None is a straight line.
 */
using UnityEngine;

public class EasingFunction
{
	/// <summary>
	/// The point between from and to at the fraction, which is clamped to 0..1.
	/// </summary>
	public static Vector3 Ease(EasingModes easeIn, EasingModes easeOut, Vector3 from, Vector3 to, float fraction)
	{
		float t = Mathf.Clamp01(fraction);
		float eased = t;
		
		if (easeIn != EasingModes.None && easeOut != EasingModes.None)
		{
			eased = t < 0.5f
				? Tweening.Tween(Curve(easeIn), t, 0, 0.5f, 0.5f)
				: Tweening.Tween(Curve(easeOut) + 1, t - 0.5f, 0.5f, 0.5f, 0.5f);
		}
		else if (easeIn != EasingModes.None)
		{
			eased = Tweening.Tween(Curve(easeIn), t, 0, 1, 1);
		}
		else if (easeOut != EasingModes.None)
		{
			eased = Tweening.Tween(Curve(easeOut) + 1, t, 0, 1, 1);
		}
		
		return from + (to - from) * eased;
	}
	
	/// <summary>
	/// The ease-in tweening of a mode; the ease-out one follows it.
	/// </summary>
	protected static TweeningTypes Curve(EasingModes mode)
	{
		switch (mode)
		{
		case EasingModes.Quadratic :
			return TweeningTypes.EaseInQuadratic;
		case EasingModes.Cubic :
			return TweeningTypes.EaseInCubic;
		case EasingModes.Quartric :
			return TweeningTypes.EaseInQuartric;
		case EasingModes.Quintric :
			return TweeningTypes.EaseInQuintic;
		case EasingModes.Sinusoidal :
			return TweeningTypes.EaseInSinusoidal;
		case EasingModes.Exponential :
			return TweeningTypes.EaseInExponential;
		default :
			return TweeningTypes.EaseInCircular;
		}
	}
}
