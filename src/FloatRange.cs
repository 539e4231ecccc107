/// <summary>
/// A [min, max] range of floats, e.g. spawn distances or angles in degrees.
/// </summary>
[System.Serializable]
public struct FloatRange
{
	public float min;
	public float max;

	public FloatRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public float Spread()
	{
		return max - min;
	}

	/// <summary>
	/// Scales both ends; (80, 90) * 1.5 gives (120, 135).
	/// </summary>
	public static FloatRange operator *(FloatRange range, float multiplier)
	{
		return new FloatRange (range.min * multiplier, range.max * multiplier);
	}

	/// <summary>
	/// Shifts both ends; (80, 90) + -10 gives (70, 80).
	/// </summary>
	public static FloatRange operator +(FloatRange range, float offset)
	{
		return new FloatRange (range.min + offset, range.max + offset);
	}
}
