/*
 * Easing curves that take elapsed time, a start value, the total change and the duration; most
 * return the start at time 0 and start plus change when time equals duration. Tween picks a curve
 * by type. Most in-out variants count time in half durations and join two halves at the midpoint,
 * where they give start plus half the change.
 */
using System;

public class Tweening
{
	public Tweening()
	{
	}
	
	/// <summary>
	/// Unlisted types fall through to Linear, so a new enum value needs its own case here to get
	/// its curve.
	/// </summary>
	public static float Tween(TweeningTypes type, float time, float offset, float delta, float duration)
	{
		switch (type)
		{
		case TweeningTypes.None :
			return Tweening.None(time, offset, delta, duration);
		case TweeningTypes.Linear :
			return Tweening.Linear(time, offset, delta, duration);
		case TweeningTypes.EaseInQuadratic :
			return Tweening.EaseInQuadratic(time, offset, delta, duration);
		case TweeningTypes.EaseOutQuadratic :
			return Tweening.EaseOutQuadratic(time, offset, delta, duration);
		case TweeningTypes.EaseInOutQuadratic :
			return Tweening.EaseInOutQuadratic(time, offset, delta, duration);
		case TweeningTypes.EaseInCubic :
			return Tweening.EaseInCubic(time, offset, delta, duration);
		case TweeningTypes.EaseOutCubic :
			return Tweening.EaseOutCubic(time, offset, delta, duration);
		case TweeningTypes.EaseInOutCubic :
			return Tweening.EaseInOutCubic(time, offset, delta, duration);
		case TweeningTypes.EaseInQuartric :
			return Tweening.EaseInQuartric(time, offset, delta, duration);
		case TweeningTypes.EaseOutQuartric :
			return Tweening.EaseOutQuartric(time, offset, delta, duration);
		case TweeningTypes.EaseInOutQuartric :
			return Tweening.EaseInOutQuartric(time, offset, delta, duration);
		case TweeningTypes.EaseInQuintic :
			return Tweening.EaseInQuintic(time, offset, delta, duration);
		case TweeningTypes.EaseOutQuintic :
			return Tweening.EaseOutQuintic(time, offset, delta, duration);
		case TweeningTypes.EaseInOutQuintic :
			return Tweening.EaseInOutQuintic(time, offset, delta, duration);
		case TweeningTypes.EaseInSinusoidal :
			return Tweening.EaseInSinusoidal(time, offset, delta, duration);
		case TweeningTypes.EaseOutSinusoidal :
			return Tweening.EaseOutSinusoidal(time, offset, delta, duration);
		case TweeningTypes.EaseInOutSinusoidal :
			return Tweening.EaseInOutSinusoidal(time, offset, delta, duration);
		case TweeningTypes.EaseInExponential :
			return Tweening.EaseInExponential(time, offset, delta, duration);
		case TweeningTypes.EaseOutExponential :
			return Tweening.EaseOutExponential(time, offset, delta, duration);
		case TweeningTypes.EaseInOutExponential :
			return Tweening.EaseInOutExponential(time, offset, delta, duration);
		case TweeningTypes.EaseInCircular :
			return Tweening.EaseInCircular(time, offset, delta, duration);
		case TweeningTypes.EaseOutCircular :
			return Tweening.EaseOutCircular(time, offset, delta, duration);
		case TweeningTypes.EaseInOutCircular :
			return Tweening.EaseInOutCircular(time, offset, delta, duration);
		default :
			return Tweening.Linear(time, offset, delta, duration);
		}
	}
	
	public static float None(float time, float offset, float delta, float duration)
	{
		// Don't move
		return offset;
	}
	
	public static float Linear(float time, float offset, float delta, float duration)
	{
		// Linear no-acceleration
		return delta * time / duration + offset;
	}
	
	public static float EaseInQuadratic(float time, float offset, float delta, float duration)
	{
	     // time is normalised to 0..1 in place and squared; halfway gives start plus a quarter of
	     // the change.
	     return delta * (time /= duration) * time + offset;
	}
	
	public static float EaseOutQuadratic(float time, float offset, float delta, float duration)
	{
	     // With time normalised, -t(t - 2) is 2t - t², so halfway gives three quarters of the
	     // change and t = 1 gives all of it.
	     return -delta * (time /= duration) * (time - 2)+ offset;
	}
	
	public static float EaseInOutQuadratic(float time, float offset, float delta, float duration)
	{
	     // time is counted in half durations; below 1 it is the first half, otherwise it is
	     // shifted back by one to run the mirrored second half.
	     if ((time /= duration / 2) < 1) return delta / 2 * time * time + offset;
	     return -delta / 2 * ((--time) * (time - 2) - 1) + offset;
	}
	
	public static float EaseInCubic(float time, float offset, float delta, float duration)
	{
		// Example: a quarter of the way in gives 1/64 of the change.
		return delta * (float)Math.Pow(time / duration, 3) + offset;
	}
	
	public static float EaseOutCubic(float time, float offset, float delta, float duration)
	{
		// Shifting progress to t - 1, in -1..0, mirrors the ease-in, so the curve starts fast and
		// levels off at start plus change.
		return (delta * ((float)Math.Pow(time / duration - 1, 3) + 1)) + offset;
	}
	
	public static float EaseInOutCubic(float time, float offset, float delta, float duration)
	{
	     if ((time /= duration / 2) < 1) return delta / 2 * (float)Math.Pow(time, 3) + offset;
	     // In the second half t runs 1..2, so (t - 2)³ + 2 runs 1..2 and the result goes from half
	     // to all of the change.
	     return delta / 2 * ((float)Math.Pow(time - 2, 3) + 2) + offset;
	}

	public static float EaseInQuartric(float time, float offset, float delta, float duration)
	{
		return delta * (float)Math.Pow(time / duration, 4) + offset;
	}
	
	public static float EaseOutQuartric(float time, float offset, float delta, float duration)
	{
		// -((t - 1)^4 - 1) runs from 0 to 1 as progress goes from 0 to 1.
		return -delta * ((float)Math.Pow(time / duration - 1, 4) - 1) + offset;
	}
	
	public static float EaseInOutQuartric(float time, float offset, float delta, float duration)
	{
	     if ((time /= duration / 2) < 1) return delta / 2 * (float)Math.Pow(time, 4) + offset;
	     // (t - 2)^4 - 2 runs from -1 to -2, and the leading minus turns that into half to all of
	     // the change.
	     return -delta / 2 * ((float)Math.Pow(time - 2, 4) - 2) + offset;
	}
	
	public static float EaseInQuintic(float time, float offset, float delta, float duration)
	{
		return delta * (float)Math.Pow(time / duration, 5) + offset;
	}
	
	public static float EaseOutQuintic(float time, float offset, float delta, float duration)
	{
		return (delta * ((float)Math.Pow(time / duration - 1, 5) + 1)) + offset;
	}
	
	public static float EaseInOutQuintic(float time, float offset, float delta, float duration)
	{
	     if ((time /= duration / 2) < 1) return delta / 2 * (float)Math.Pow(time, 5) + offset;
	     return delta / 2 * ((float)Math.Pow(time - 2, 5) + 2) + offset;
	}

	public static float EaseInSinusoidal(float time, float offset, float delta, float duration)
	{
	     // One minus the cosine of a quarter turn scaled by progress: 0 at the start, 1 at the
	     // end.
	     return delta * (1 - (float)Math.Cos(time / duration * (Math.PI / 2))) + offset;
	}
	
	public static float EaseOutSinusoidal(float time, float offset, float delta, float duration)
	{
	     return delta * (float)Math.Sin(time / duration * (Math.PI / 2)) + offset;
	}
	
	public static float EaseInOutSinusoidal(float time, float offset, float delta, float duration)
	{
	     // Half a cosine cycle over the whole duration, without the half-duration split the other
	     // in-out curves use.
	     return delta/2 * (1 - (float)Math.Cos(Math.PI * time / duration)) + offset;
	}

	public static float EaseInExponential(float time, float offset, float delta, float duration)
	{
	     // At time 0 this returns start plus 2^-10 of the change, not the start exactly.
	     return delta * (float)Math.Pow(2, 10 * (time / duration - 1)) + offset;
	}
	
	public static float EaseOutExponential(float time, float offset, float delta, float duration)
	{
	     // The curve stops 2^-10 short of its end, and fades wait for the end itself.
	     if (time == duration) return delta + offset;
	     return delta * (float)(-Math.Pow(2, -10 * time / duration) + 1) + offset;
	}
	
	public static float EaseInOutExponential(float time, float offset, float delta, float duration)
	{
	     // Only the end is snapped; time 0 gives start plus 2^-11 of the change.
	     if (time == duration) return delta + offset;
	     if ((time /= duration / 2) < 1) return delta / 2 * (float)Math.Pow(2, 10 * (time - 1)) + offset;
	     // The pre-decrement moves the second half onto 0..1 before the exponent is taken.
	     return delta / 2 * (float)(-Math.Pow(2, -10 * --time) + 2) + offset;
	}

	public static float EaseInCircular(float time, float offset, float delta, float duration)
	{
	     // Quarter circle; progress above 1 makes the root's argument negative and Math.Sqrt
	     // returns NaN.
	     return -delta * ((float)Math.Sqrt(1 - (time /= duration) * time) - 1) + offset;
	}
	
	public static float EaseOutCircular(float time, float offset, float delta, float duration)
	{
	     // time is reused as progress minus one, in -1..0, so the root rises from 0 to 1.
	     return delta * (float)Math.Sqrt(1 - (time = time / duration - 1) * time) + offset;
	}
	
	public static float EaseInOutCircular(float time, float offset, float delta, float duration)
	{
	     if ((time /= duration / 2) < 1) return delta / 2 * (float)(1 - Math.Sqrt(1 - time * time)) + offset;
	     // time -= 2 moves the second half onto -1..0, mirroring the first half's quarter circle.
	     return delta / 2 * (float)(Math.Sqrt(1 - (time -= 2) * time) + 1) + offset;
	}
}
