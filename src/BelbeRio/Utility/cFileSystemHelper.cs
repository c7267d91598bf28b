using System;
using System.IO;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// File checks and deletes.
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

		/// <summary>
		/// The check through the managed file API, which FileExists uses too.
		/// </summary>
		public static bool FileExistsManaged(string sPath)
		{
			return FileExists(sPath);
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
