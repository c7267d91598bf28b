namespace BelbeRio.Base.Data
{
	public static class AppEnums
	{
		/// <summary>
		/// What a file-system signature matched: a folder (by name or path), a file name or a file path.
		/// </summary>
		public enum LINKSCANNERTYPE
		{
			DIRECTORYNAME,
			FILENAME,
			FILEPATH
		}
	}
}
