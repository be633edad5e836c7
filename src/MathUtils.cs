/*
 * Rounds floats to n decimal places and parses strings with a fallback value.
 */
using UnityEngine;

public static class MathUtils
{
	public static float Round(float f, int n)
	{
		float t = Mathf.Pow(10, n);
		// Round(3.14159f, 2): t = 100, 314.159 rounds to 314, giving 3.14.
		return Mathf.Round(f * t) / t;
	}

	public static float ParseFloat(string s, float d)
	{
		float v;
		if (float.TryParse(s, out v))
		{
			return v;
		}
		return d;
	}
}
