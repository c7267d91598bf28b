using System;
using System.Diagnostics;
using BelbeRio.Utility;
using Microsoft.Win32;

namespace BelbeRio.Base
{
	/// <summary>
	/// Process and registry-root helpers (GlobalObjects.oHelper).
	/// </summary>
	public class cAppHelper
	{
		/// <summary>
		/// Ends every process whose program is the given file, so the file can be deleted.
		/// </summary>
		public void KillProcess(string sPath)
		{
			try
			{
				foreach (Process oProcess in Process.GetProcesses())
				{
					try
					{
						if (string.Equals(oProcess.MainModule.FileName, sPath, StringComparison.OrdinalIgnoreCase))
							oProcess.Kill();
					}
					catch (Exception)
					{
						// Processes of other users or of the system cannot be read.
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cAppHelper.KillProcess", ex);
			}
		}

		/// <summary>
		/// The hive of a root name such as "HKEY_CURRENT_USER".
		/// </summary>
		public RegistryHive GetRootHiveFromString(string sRoot)
		{
			try
			{
				return (RegistryHive)Enum.Parse(typeof(RegistryHive), sRoot.Trim().Substring("HKEY_".Length).Replace("_", ""), true);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cAppHelper.GetRootHiveFromString", ex);
				throw;
			}
		}

		/// <summary>
		/// The open root key of a root name such as "HKEY_CURRENT_USER".
		/// </summary>
		public RegistryKey GetRootKeyFromString(string sRoot)
		{
			try
			{
				return RegistryKey.OpenBaseKey(GetRootHiveFromString(sRoot), RegistryView.Default);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cAppHelper.GetRootKeyFromString", ex);
				return null;
			}
		}

		/// <summary>
		/// True when a product is installed: when its path exists, a registry key such as
		/// "HKEY_LOCAL_MACHINE\SOFTWARE\Maker\Product" when bInstallTypeReg is set, else a file or
		/// folder (environment variables expanded).
		/// </summary>
		public bool CheckPathInstalled(string sInstalledPath, bool bInstallTypeReg)
		{
			try
			{
				if (string.IsNullOrEmpty(sInstalledPath))
					return false;
				string sPath = Environment.ExpandEnvironmentVariables(sInstalledPath);
				if (bInstallTypeReg)
				{
					int nRootEnd = sPath.IndexOf('\\');
					return new cRegMainLight().KeyExists(cRegMainLight.GetRootKeyFromString(sPath.Substring(0, nRootEnd)), sPath.Substring(nRootEnd + 1));
				}
				return cFileSystemHelper.FileExists(sPath) || cFileSystemHelper.DirectoryExists(sPath);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cAppHelper.CheckPathInstalled", ex);
				return false;
			}
		}

		public RegistryHive GetRootRegHiveFromEnumROOT(cRegMainLight.ROOT_KEY oRoot)
		{
			return GetRootHiveFromString(oRoot.ToString());
		}

		public RegistryKey GetRootRegKeyFromEnumROOT(cRegMainLight.ROOT_KEY oRoot)
		{
			return GetRootKeyFromString(oRoot.ToString());
		}
	}
}
