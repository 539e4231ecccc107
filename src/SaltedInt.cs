/// <summary>
/// An int stored XORed with a salt, so the plain number is never in memory.
/// </summary>
public struct SaltedInt
{
	private int salt;
	private int salted;

	public SaltedInt(int value, int salt)
	{
		this.salt = salt;
		this.salted = value ^ salt;
	}

	public int Value {
		get {
			return salted ^ salt;
		}
		set {
			salted = value ^ salt;
		}
	}

	public static explicit operator int(SaltedInt saltedInt)
	{
		return saltedInt.Value;
	}

	public static SaltedInt operator ++(SaltedInt saltedInt)
	{
		return new SaltedInt (saltedInt.Value + 1, saltedInt.salt);
	}
}
