using System;
using System.Data.SQLite;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;
using BelbeRio.Base.SecScanner;
using BelbeRio.Utility;

namespace BelbeRio.Base
{
	/// <summary>
	/// What the scanners share: the recent-scan hooks, file sizes, and the removal of files,
	/// folders and services.
	/// </summary>
	public class cCleanerBase
	{
		/// <summary>
		/// The scanners keep no results of an earlier scan to show again, so there is no
		/// recent-scan state to prepare.
		/// </summary>
		public void InitBaseForRecentScan()
		{
		}

		/// <summary>
		/// True when a finding must not be recorded because the results of a recent scan are
		/// shown instead; none are kept, so every finding is recorded.
		/// </summary>
		public bool IgnoreAddingIfRecentScan(bool bIgnore)
		{
			return false;
		}

		/// <summary>
		/// The length of the file in bytes; 0 when it can't be read.
		/// </summary>
		public long GetFileSize(string sPath)
		{
			try
			{
				return new FileInfo(sPath).Length;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cCleanerBase.GetFileSize", ex);
				return 0;
			}
		}

		/// <summary>
		/// The size in the largest unit that keeps it at 1 or more: 512 bytes, 1.5 KB, 2.25 MB.
		/// </summary>
		public string GetFormattedSize(long nSize)
		{
			try
			{
				string[] arrUnits = { "bytes", "KB", "MB", "GB", "TB" };
				double dSize = nSize;
				int nUnit = 0;
				while (dSize >= 1024 && nUnit < arrUnits.Length - 1)
				{
					dSize /= 1024;
					nUnit++;
				}
				return string.Format("{0:0.##} {1}", dSize, arrUnits[nUnit]);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cCleanerBase.GetFormattedSize", ex);
				return nSize.ToString();
			}
		}

		/// <summary>
		/// Deletes the file, or, when it is in use, leaves it to Windows to delete at the next start
		/// and sets GlobalObjects.ISREBOOTCLEANINGREQUIRED. True when the file is gone or queued; a
		/// file that is not there, as one in a folder that an earlier finding removed, is gone.
		/// </summary>
		public bool TryDeleteFile(string sPath)
		{
			try
			{
				bool bDone = !File.Exists(sPath) || cFileSystemHelper.DeleteFileWithReboot(sPath);
				if (bDone && File.Exists(sPath))
					GlobalObjects.ISREBOOTCLEANINGREQUIRED = true;
				return bDone;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cCleanerBase.TryDeleteFile", ex);
				return false;
			}
		}

		/// <summary>
		/// Deletes the finding's file as TryDeleteFile does. A Firefox extension (bIsFirefoxExtension)
		/// is a file or a folder in the profile; a folder is removed with all it holds.
		/// </summary>
		public bool DeleteMainFile(ScanResult oItem, bool bIsFirefoxExtension = false)
		{
			if (bIsFirefoxExtension && Directory.Exists(oItem.FullPath))
				return DeleteMainFolder(oItem);
			return TryDeleteFile(oItem.FullPath);
		}

		/// <summary>
		/// Deletes the finding's folder with all it holds; false when it is not all gone. A path
		/// that is no folder, as a file of a Chrome extension, is deleted as TryDeleteFile does.
		/// </summary>
		public bool DeleteMainFolder(ScanResult oItem)
		{
			if (!Directory.Exists(oItem.FullPath))
				return TryDeleteFile(oItem.FullPath);
			try
			{
				Directory.Delete(oItem.FullPath, true);
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cCleanerBase.DeleteMainFolder", ex);
				return false;
			}
		}

		/// <summary>
		/// Sets a hijacked page back in the file it was found in (BrowserSettings.sFilePath): the
		/// text found there is replaced by the signature's good value, "" when it gives none. An
		/// address found in Firefox's history is deleted from it instead; true when a row was.
		/// </summary>
		public bool SetBackBrowserSetting(ScanResult oItem)
		{
			try
			{
				cBrowserSettings oSettings = oItem.BrowserSettings;
				if (oSettings.sFilePath.EndsWith(cEnumsAll.cConstants.FirefoxDatabasePath, StringComparison.OrdinalIgnoreCase))
					using (SQLiteConnection oConnection = new SQLiteConnection("Data Source=" + oSettings.sFilePath))
					using (SQLiteCommand oCommand = new SQLiteCommand("DELETE FROM moz_places WHERE url = @url", oConnection))
					{
						oConnection.Open();
						oCommand.Parameters.AddWithValue("@url", oSettings.sFoundItem);
						return oCommand.ExecuteNonQuery() > 0;
					}
				File.WriteAllText(oSettings.sFilePath, File.ReadAllText(oSettings.sFilePath).Replace(oSettings.sFoundItem, oSettings.sGoodData));
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cCleanerBase.SetBackBrowserSetting", ex);
				return false;
			}
		}

		/// <summary>
		/// Stops the finding's service (its Name) where the service control manager answers, then
		/// removes its registration under cServiceController.SERVICES_KEY; false when the service
		/// is not registered.
		/// </summary>
		public bool DeleteService(ScanResult oItem)
		{
			try
			{
				// An empty name would name the whole Services key.
				if (oItem.Name == string.Empty)
					return false;
				try
				{
					using (ServiceController oService = new ServiceController(oItem.Name))
					{
						oService.Stop();
					}
				}
				catch (Exception ex)
				{
					// Not running, or no service control manager (Mono).
					GlobalObjects.AppLogger.LogException("cCleanerBase.DeleteService", ex);
				}
				using (RegistryKey oServices = Registry.LocalMachine.OpenSubKey(cServiceController.SERVICES_KEY, true))
				{
					oServices.DeleteSubKeyTree(oItem.Name);
				}
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cCleanerBase.DeleteService", ex);
				return false;
			}
		}
	}
}
