using System;
using System.IO;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	public static class WindowsApi
	{
		/// <summary>
		/// The full path of the file or folder, in the case it was given in.
		/// </summary>
		public static string GetShortFullPathName(string sPath)
		{
			try
			{
				return Path.GetFullPath(sPath);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("WindowsApi.GetShortFullPathName", ex);
				return sPath;
			}
		}
	}
}
