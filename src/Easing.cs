/*
 * Reshapes a linear progress value so that the motion starts and ends slowly; the easing kind
 * picks the curve or power.
 */
using UnityEngine;

public static class Easing
{
	// Maps t in 0..1 onto an ease-in-out curve of the given kind
	public static float EaseInOut(float t, EasingType ease)
	{
		t = Mathf.Clamp01(t);
		switch (ease)
		{
		case EasingType.Step:
			return t < 0.5f ? 0f : 1f;
		case EasingType.Linear:
			return t;
		case EasingType.Sine:
			return 0.5f - 0.5f * (float)System.Math.Cos(System.Math.PI * t);
		}
		// Quadratic, Cubic and Quartic take powers 2 to 4, and any other kind left over gets 5.
		// For example, Quadratic at t = 0.25 gives 0.5 × 0.5² = 0.125.
		int power = ease == EasingType.Quadratic ? 2 : ease == EasingType.Cubic ? 3 : ease == EasingType.Quartic ? 4 : 5;
		if (t < 0.5f)
		{
			return 0.5f * (float)System.Math.Pow(2f * t, power);
		}
		// The second half mirrors the first: Quadratic at t = 0.75 gives 1 − 0.5 × 0.5² = 0.875.
		return 1f - 0.5f * (float)System.Math.Pow(2f * (1f - t), power);
	}
}
