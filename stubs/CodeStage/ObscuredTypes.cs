// Stand-in for CodeStage Anti-Cheat's obscured types: plain value holders that convert to and from their value type (so its operators apply); nothing is hidden.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredDecimal
	{
		private decimal value;
		public static implicit operator ObscuredDecimal(decimal v) { return new ObscuredDecimal { value = v }; }
		public static implicit operator decimal(ObscuredDecimal v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredInt
	{
		private int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt v) { return v.value; }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	public struct ObscuredFloat
	{
		private float value;
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
		public static implicit operator float(ObscuredFloat v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}
}
