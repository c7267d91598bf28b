using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Registry keys of the current user that hold settings the scans read; the Title is the key.
	/// </summary>
	public enum RegistrySection
	{
		[Title(@"Software\Microsoft\Internet Explorer\Main")]
		BrowserSettingIE
	}
}
