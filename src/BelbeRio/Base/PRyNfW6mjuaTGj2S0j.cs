namespace BelbeRio.Base
{
	/// <summary>
	/// The file-system scanner's hidden strings (log contexts, a path format, search texts). The
	/// text is hidden from a reader; the accessor exists only so the code compiles and gives an
	/// empty string.
	/// </summary>
	public static class PRyNfW6mjuaTGj2S0j
	{
		public static class x2e4SAFyXo7xT4t2H1
		{
			public static string x18ZyIKtY(int nId)
			{
				return string.Empty;
			}
		}
	}
}
