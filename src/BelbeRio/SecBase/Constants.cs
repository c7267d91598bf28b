/*
 * Gives the security scanner its named strings as static fields that other code reads by name.
 * Every field is set once, when the class is first used, and all of them hold the same value here,
 * so any two of them compare equal.
 */
namespace BelbeRio.SecBase
{
	/// <summary>
	/// The security scanner's hidden strings: log contexts and path and key formats. The text is
	/// hidden from a reader; the fields exist only so the code compiles and each gives an empty string.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// These are static readonly fields, not const, so callers read the value at run time
		/// instead of having it copied into their own compiled code. A new value set here therefore
		/// reaches every caller without rebuilding it, but the field cannot be used where C# needs
		/// a constant, such as a switch case label or an attribute argument.
		/// </summary>
		public static readonly string C_CHARACTER_2114 = "";
		public static readonly string C_CHARACTER_2116 = "";
		public static readonly string C_CHARACTER_2118 = "";
		public static readonly string C_CHARACTER_2120 = "";
		public static readonly string C_CHARACTER_2126 = "";
		public static readonly string C_CHARACTER_2128 = "";
		public static readonly string C_CHARACTER_2130 = "";
		public static readonly string C_CHARACTER_2132 = "";
		public static readonly string C_CHARACTER_2134 = "";
		public static readonly string C_CHARACTER_2136 = "";
		public static readonly string C_CHARACTER_2138 = "";
		public static readonly string C_CHARACTER_2140 = "";
		public static readonly string C_CHARACTER_2142 = "";
		public static readonly string C_CHARACTER_2144 = "";
		public static readonly string C_CHARACTER_2146 = "";
		public static readonly string C_CHARACTER_2148 = "";
		public static readonly string C_CHARACTER_2150 = "";
		public static readonly string C_CHARACTER_2152 = "";
		public static readonly string C_CHARACTER_2154 = "";
		public static readonly string C_CHARACTER_2156 = "";
		public static readonly string C_CHARACTER_2158 = "";
		public static readonly string C_CHARACTER_2162 = "";
		public static readonly string C_CHARACTER_2164 = "";
		public static readonly string C_CHARACTER_2166 = "";
		public static readonly string C_CHARACTER_2170 = "";
		public static readonly string C_CHARACTER_2184 = "";
		public static readonly string C_CHARACTER_2190 = "";
		public static readonly string C_CHARACTER_2192 = "";
		public static readonly string C_CHARACTER_2194 = "";
		public static readonly string C_CHARACTER_2196 = "";
		public static readonly string C_CHARACTER_2198 = "";
		public static readonly string C_CHARACTER_4126 = "";
		public static readonly string C_CHARACTER_4128 = "";
	}
}
