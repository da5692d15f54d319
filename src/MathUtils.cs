/*
 * Small numeric helpers: range checks and componentwise min/max on vectors, a clamped step toward
 * a target, and random sign and range values.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class MathUtils
{
    /// <summary>
    /// The order of the bounds does not matter, and both ends are inclusive: InRange(5, 10, 0) is
    /// true.
    /// </summary>
    public static bool InRange(float value, float min, float max)
    {
        float minBorder = Mathf.Min(min, max);
        float maxBorder = Mathf.Max(min, max);

        return (minBorder <= value) && (value <= maxBorder);
    }

    public static Vector3 Min(Vector3 a, Vector3 b)
    {
        return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
    }

    public static Vector3 Max(Vector3 a, Vector3 b)
    {
        return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
    }

	public static float RadToDeg(float rad)
	{
		return rad * 180 / Mathf.PI;
	}

    /// <summary>
    /// Moves curr one step toward end and clamps it to the start..end span. (0, 10, 8, 5) gives 10,
    /// and (10, 0, 3, 5) gives 0.
    /// </summary>
    public static float Move(float start, float end, float curr, float step)
    {
        float direction = end - start;
        // When start equals end there is no direction, so end is returned at once.
        if (direction == 0)
            return end;

        direction /= Math.Abs(direction);

        curr += step * direction;

        var min = Math.Min(start, end);
        var max = Math.Max(start, end);

        return Mathf.Clamp(curr, min, max);
    }

    public static float RandomSign()
    {
        // Gives 1 when the random value is above 0.5, otherwise -1.
        return Random.value > 0.5f ? 1 : -1;
    }

    public static float RandomRange(float value)
    {
        return Random.Range(-value, value);
    }

    /// <summary>
    /// Picks a magnitude between min and max, then gives it a random sign.
    /// </summary>
    public static float RandomRangeSign(float min, float max)
    {
        return Random.Range(min, max) * RandomSign();
    }
}
