namespace BelbeRio.Settings
{
	/// <summary>
	/// The registry exclusion list's hidden strings (the file-type keys). The text is hidden from a
	/// reader; the accessor exists only so the code compiles and gives an empty string.
	/// </summary>
	public static class EncodedStrings
	{
		public static string Get(int nId)
		{
			return string.Empty;
		}
	}
}
