namespace BelbeRio.Utility
{
	/// <summary>
	/// The prefixes of the browser settings signatures' keys: the rest of a key is the settings
	/// file's path in a profile of that browser.
	/// </summary>
	public static class cStaticMessagesAndStrings
	{
		public const string MOZILLA_FIREFOX = @"Firefox\";

		public const string GOOGLE_CHROME = @"Chrome\";
	}
}
