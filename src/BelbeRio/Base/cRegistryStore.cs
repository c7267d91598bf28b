/*
 * Reads, from the local machine's profile list, the folder of every user profile that Windows
 * records, walking one sub-key per SID; an error is logged and the folders gathered before it are
 * still returned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BelbeRio.Base
{
	/// <summary>
	/// Machine facts kept in the registry.
	/// </summary>
	public class cRegistryStore
	{
		private const string PROFILE_LIST_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";

		/// <summary>
		/// The folder of each user profile (ProfileList\&lt;SID&gt;\ProfileImagePath), expanded.
		/// </summary>
		public List<string> GetIdImagepaths()
		{
			List<string> lsPaths = new List<string>();
			try
			{
				using (RegistryKey oProfiles = Registry.LocalMachine.OpenSubKey(PROFILE_LIST_KEY))
				{
					// A missing ProfileList key gives no names, so the loop is skipped and an
					// empty list is returned.
					foreach (string sSid in oProfiles?.GetSubKeyNames() ?? new string[0])
					{
						using (RegistryKey oProfile = oProfiles.OpenSubKey(sSid))
						{
							// A missing or non-text value is skipped; expanding turns variables
							// such as %SystemDrive% into a usable path.
							if (oProfile?.GetValue("ProfileImagePath") is string sPath)
								lsPaths.Add(Environment.ExpandEnvironmentVariables(sPath));
						}
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cRegistryStore.GetIdImagepaths", ex);
			}
			return lsPaths;
		}
	}
}
