using System;
using Microsoft.Win32;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	public static class cRegistryHelper
	{
		/// <summary>
		/// The value as text, from the key of the section under HKEY_CURRENT_USER; null when there
		/// is none.
		/// </summary>
		public static string GetRegistryString(RegistrySection oSection, string sValueName)
		{
			try
			{
				using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(EnumHelper.TitleOf(oSection)))
				{
					return oKey?.GetValue(sValueName)?.ToString();
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cRegistryHelper.GetRegistryString", ex);
				return null;
			}
		}
	}
}
