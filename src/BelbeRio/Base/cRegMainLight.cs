using System;
using Microsoft.Win32;

namespace BelbeRio.Base
{
	/// <summary>
	/// Registry roots, and checks for keys and values in the default registry view. The member
	/// names are the roots' full names, as in a key's Name.
	/// </summary>
	public class cRegMainLight
	{
		public enum ROOT_KEY
		{
			HKEY_CLASSES_ROOT,
			HKEY_CURRENT_USER,
			HKEY_LOCAL_MACHINE
		}

		/// <summary>
		/// The root of a full root name such as "HKEY_LOCAL_MACHINE"; throws for any other text.
		/// </summary>
		public static ROOT_KEY GetRootKeyFromString(string sRoot)
		{
			try
			{
				return (ROOT_KEY)Enum.Parse(typeof(ROOT_KEY), sRoot.Trim(), true);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cRegMainLight.GetRootKeyFromString", ex);
				throw;
			}
		}

		public bool KeyExists(ROOT_KEY oRoot, string sSubKey)
		{
			try
			{
				using (RegistryKey oKey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(oRoot).OpenSubKey(sSubKey))
				{
					return oKey != null;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cRegMainLight.KeyExists", ex);
				return false;
			}
		}

		public bool ValueExists(ROOT_KEY oRoot, string sSubKey, string sValueName)
		{
			try
			{
				using (RegistryKey oKey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(oRoot).OpenSubKey(sSubKey))
				{
					return oKey != null && oKey.GetValue(sValueName) != null;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cRegMainLight.ValueExists", ex);
				return false;
			}
		}
	}
}
