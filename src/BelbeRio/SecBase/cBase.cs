namespace BelbeRio.SecBase
{
	/// <summary>
	/// The security scanner's hidden strings: separators and markers. The text is hidden from a
	/// reader; the fields exist only so the code compiles and each gives an empty string.
	/// </summary>
	public static class cBase
	{
		public static readonly string C_CHARACTER_160 = "";
		public static readonly string C_CHARACTER_2122 = "";
		public static readonly string C_CHARACTER_2124 = "";
		public static readonly string C_CHARACTER_2160 = "";
		public static readonly string C_CHARACTER_2174 = "";
		public static readonly string C_CHARACTER_2176 = "";
		public static readonly string C_CHARACTER_2178 = "";
		public static readonly string C_CHARACTER_2180 = "";
	}
}
