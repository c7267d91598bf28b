namespace BelbeRio.Base.Data
{
	public static class AppConstants
	{
		/// <summary>
		/// The paths of compressed files (zip and rar archives), lowercase as the scanner lists them.
		/// </summary>
		public const string sCompressFilePath_Regex = @"\.(zip|rar)$";
	}
}
