/// <summary>
/// Linear curve a * x + b, e.g. the spawn delay over the active missiles or a spawner's missile
/// count over the volleys so far.
/// </summary>
public class Function
{
	/// <summary>
	/// Set in the scene; read on every Value call.
	/// </summary>
	[System.Serializable]
	public class Parameters
	{
		public float a;
		public float b = 1f;
	}

	private Parameters parameters;

	private Function(Parameters parameters)
	{
		this.parameters = parameters;
	}

	public static Function GetFunction(Parameters parameters)
	{
		return new Function (parameters);
	}

	public float Value(float x)
	{
		return parameters.a * x + parameters.b;
	}
}
