// Stands in for the AvoEx value-protection plug-in: each Enc* holds its value as is, and
// EncryptManager's cheat detection does nothing.
using AvoEx.EncryptType;

namespace AvoEx
{
	public static class EncryptManager
	{
		public static void StartDetecting() { }
	}
}

namespace AvoEx.EncryptType
{
	public struct EncInt : IEncryptor<int>
	{
		int m_value;
		public int ToSystemType() { return m_value; }
		public void SetValue(int value) { m_value = value; }
		public override string ToString() { return m_value.ToString(); }
		public static implicit operator EncInt(int value) { return new EncInt { m_value = value }; }
		public static implicit operator int(EncInt enc) { return enc.m_value; }
	}

	public struct EncBool : IEncryptor<bool>
	{
		bool m_value;
		public bool ToSystemType() { return m_value; }
		public void SetValue(bool value) { m_value = value; }
		public override string ToString() { return m_value.ToString(); }
		public static implicit operator EncBool(bool value) { return new EncBool { m_value = value }; }
		public static implicit operator bool(EncBool enc) { return enc.m_value; }
	}

	public struct EncDouble : IEncryptor<double>
	{
		double m_value;
		public double ToSystemType() { return m_value; }
		public void SetValue(double value) { m_value = value; }
		public override string ToString() { return m_value.ToString(); }
		public static implicit operator EncDouble(double value) { return new EncDouble { m_value = value }; }
		public static implicit operator double(EncDouble enc) { return enc.m_value; }
	}
}
