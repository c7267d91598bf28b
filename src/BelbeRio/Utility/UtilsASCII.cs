namespace BelbeRio.Utility
{
	/// <summary>
	/// Fixed texts of path handling.
	/// </summary>
	public static class UtilsASCII
	{
		/// <summary>
		/// The search pattern of every file.
		/// </summary>
		public const string sAllFilesPattern = "*";

		/// <summary>
		/// The file types the file-table listing keeps: all of them.
		/// </summary>
		public const string sMFTFileFilter = "*";

		public const string sPathSuffix = "\\";
	}
}
