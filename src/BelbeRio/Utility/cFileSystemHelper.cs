using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Base.SecScanner;

namespace BelbeRio.Utility
{
	/// <summary>
	/// File checks, deletes and the folders the security scan searches.
	/// </summary>
	public static class cFileSystemHelper
	{
		public static bool FileExists(string sPath)
		{
			try
			{
				return File.Exists(sPath);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.FileExists", ex);
				return false;
			}
		}

		public static bool DirectoryExists(string sPath)
		{
			try
			{
				return Directory.Exists(sPath);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.DirectoryExists", ex);
				return false;
			}
		}

		/// <summary>
		/// The folders in which the security scan looks for its listed files and folders: the
		/// program, data, system and startup folders and the temporary folder, each that exists,
		/// once.
		/// </summary>
		public static List<string> GetSearchDirectoryList()
		{
			try
			{
				Environment.SpecialFolder[] arrFolders =
				{
					Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86,
					Environment.SpecialFolder.CommonProgramFiles, Environment.SpecialFolder.CommonProgramFilesX86,
					Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolder.ApplicationData,
					Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolder.Windows,
					Environment.SpecialFolder.System, Environment.SpecialFolder.SystemX86,
					Environment.SpecialFolder.Startup, Environment.SpecialFolder.CommonStartup
				};
				return arrFolders.Select(Environment.GetFolderPath).Concat(new[] { Path.GetTempPath() })
					.Where(Directory.Exists).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.GetSearchDirectoryList", ex);
				return new List<string>();
			}
		}

		public static void DeleteDirectoryRecursive(string sPath)
		{
			try
			{
				if (Directory.Exists(sPath))
					Directory.Delete(sPath, true);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.DeleteDirectoryRecursive", ex);
			}
		}

		/// <summary>
		/// The browser settings signatures (Browsers.bin) of Firefox's settings files, keyed by the
		/// MOZILLA_FIREFOX prefix and the file's path in a profile.
		/// </summary>
		public static Dictionary<string, List<cBrowserSettingsDetails>> GetMozillaDetails()
		{
			return GetBrowserDetails(cStaticMessagesAndStrings.MOZILLA_FIREFOX);
		}

		/// <summary>
		/// As GetMozillaDetails, for Chrome (GOOGLE_CHROME prefix).
		/// </summary>
		public static Dictionary<string, List<cBrowserSettingsDetails>> GetChromeDetails()
		{
			return GetBrowserDetails(cStaticMessagesAndStrings.GOOGLE_CHROME);
		}

		private static Dictionary<string, List<cBrowserSettingsDetails>> GetBrowserDetails(string sPrefix)
		{
			try
			{
				return DBHelper.GetSignatures<Dictionary<string, List<cBrowserSettingsDetails>>>(cEnumsAll.eDatabaseUpdateTables.Browsers).Where(x => x.Key.StartsWith(sPrefix, StringComparison.OrdinalIgnoreCase)).ToDictionary(x => x.Key, x => x.Value);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.GetBrowserDetails", ex);
				return new Dictionary<string, List<cBrowserSettingsDetails>>();
			}
		}

		/// <summary>
		/// Deletes the file now, or, when it is in use, has Windows delete it at the next start.
		/// True when the file is gone or queued.
		/// </summary>
		public static bool DeleteFileWithReboot(string sPath)
		{
			try
			{
				File.Delete(sPath);
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.DeleteFileWithReboot", ex);
			}
			try
			{
				return NativeWin32Calls.MoveFileEx(sPath, null, NativeWin32Calls.MOVEFILE_DELAY_UNTIL_REBOOT);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cFileSystemHelper.DeleteFileWithReboot", ex);
				return false;
			}
		}
	}
}
