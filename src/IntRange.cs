/// <summary>
/// A [min, max] range of ints; MissileSpawner reads a negative max as "no upper end".
/// </summary>
[System.Serializable]
public struct IntRange
{
	public int min;
	public int max;

	public IntRange(int min, int max)
	{
		this.min = min;
		this.max = max;
	}
}
