using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Facts about the system and the Windows calls that have no managed counterpart.
	/// </summary>
	public static class NativeWin32Calls
	{
		public const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern bool QueryFullProcessImageName(IntPtr hProcess, int dwFlags, StringBuilder lpExeName, ref int lpdwSize);

		[DllImport("psapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern int GetModuleFileNameEx(IntPtr hProcess, IntPtr hModule, StringBuilder lpFilename, int nSize);

		[DllImport("psapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern int GetProcessImageFileName(IntPtr hProcess, StringBuilder lpImageFileName, int nSize);

		/// <summary>
		/// The device name of a drive such as "C:" (\Device\HarddiskVolume2).
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern int QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);

		/// <summary>
		/// X64 on a 64-bit operating system, whatever the bitness of this process.
		/// </summary>
		public static cEnumsAll.PROC_ARCHITECTURE GetPlatform()
		{
			try
			{
				return Environment.Is64BitOperatingSystem ? cEnumsAll.PROC_ARCHITECTURE.X64 : cEnumsAll.PROC_ARCHITECTURE.X86;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("NativeWin32Calls.GetPlatform", ex);
				return cEnumsAll.PROC_ARCHITECTURE.Unknown;
			}
		}

		/// <summary>
		/// The folder of a shell folder id (CSIDL).
		/// </summary>
		public static string GetShFolderPath(cEnumsAll.CSIDL csidl)
		{
			return Utils.GetSpecialFolderPath((int)csidl);
		}

		/// <summary>
		/// The attributes of the file or folder; -1 (INVALID_FILE_ATTRIBUTES) when there is none.
		/// </summary>
		public static int GetFileAttributes(string sPath)
		{
			try
			{
				return PathFileExists(sPath) == 1 ? (int)File.GetAttributes(sPath) : -1;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("NativeWin32Calls.GetFileAttributes", ex);
				return -1;
			}
		}

		/// <summary>
		/// 1 when a file or folder is at the path, else 0.
		/// </summary>
		public static int PathFileExists(string sPath)
		{
			return File.Exists(sPath) || Directory.Exists(sPath) ? 1 : 0;
		}

		/// <summary>
		/// True for a UNC path (\\server\share\...).
		/// </summary>
		public static bool PathIsNetworkPath(string sPath)
		{
			try
			{
				return sPath.StartsWith(@"\\");
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("NativeWin32Calls.PathIsNetworkPath", ex);
				return false;
			}
		}
	}
}
