using System.Collections.Generic;

namespace BelbeRio.SecBase
{
	/// <summary>
	/// The registry keys under which the security scan looks for a listed sub-key (a CLSID, a
	/// software or product entry) or reads start-page values. Each key ends with a backslash, so
	/// the listed name is appended to it directly. The *64* lists are read in the 32-bit view of
	/// 64-bit Windows, which redirects the same key names to their 32-bit copies.
	/// </summary>
	public static class cScanLocations
	{
		public static List<string> Ls_HKCU_GUID_Keys = new List<string>
		{
			@"Software\Classes\CLSID\",
			@"Software\Microsoft\Windows\CurrentVersion\Ext\Settings\",
			@"Software\Microsoft\Windows\CurrentVersion\Ext\Stats\"
		};

		public static List<string> Ls_HKLM_GUID_Keys = new List<string>
		{
			@"Software\Classes\CLSID\",
			@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\",
			@"Software\Microsoft\Windows\CurrentVersion\Ext\PreApproved\"
		};

		public static List<string> Ls_HKLM64_GUID_Keys = Ls_HKLM_GUID_Keys;

		public static List<string> LS_HKCU_SoftwareKeys = new List<string>
		{
			@"Software\",
			@"Software\Microsoft\Windows\CurrentVersion\Uninstall\"
		};

		public static List<string> Ls_HKLM_SoftwareKeys = LS_HKCU_SoftwareKeys;

		public static List<string> Ls_HKLM64_SoftwareKeys = LS_HKCU_SoftwareKeys;

		public static List<string> Ls_HKLM_ProductKeys = new List<string>
		{
			@"Software\Classes\Installer\Products\",
			@"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\",
			@"Software\Microsoft\Windows\CurrentVersion\Uninstall\"
		};

		public static List<string> Ls_HKLM64_ProductKeys = Ls_HKLM_ProductKeys;

		public static List<string> LS_HKCU_IEUrlLoc = new List<string>
		{
			@"Software\Microsoft\Internet Explorer\Main"
		};

		public static List<string> LS_HKLM_IEUrlLoc = LS_HKCU_IEUrlLoc;

		public static List<string> LS_HKLM64_IEUrlLoc = LS_HKCU_IEUrlLoc;
	}
}
