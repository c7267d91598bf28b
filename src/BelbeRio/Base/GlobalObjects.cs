using System;
using System.Configuration;
using System.IO;

namespace BelbeRio.Base
{
	/// <summary>
	/// The program's shared objects and paths. Every path lies under one data folder: the App.config
	/// setting DataFolder when set, else a folder under LocalApplicationData.
	/// </summary>
	public static class GlobalObjects
	{
		public static string DataFolder = GetDefaultDataFolder();

		public static cAppLogger AppLogger = new cAppLogger();

		public static cAppHelper oHelper = new cAppHelper();

		public static cTaskSchedulerHelper oTaskScheduler = new cTaskSchedulerHelper();

		private static string GetDefaultDataFolder()
		{
			string sFolder = ConfigurationManager.AppSettings["DataFolder"];
			if (string.IsNullOrEmpty(sFolder))
			{
				sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TALREVIK");
			}
			return Environment.ExpandEnvironmentVariables(sFolder);
		}

		public static string GetLogFilePath()
		{
			return Path.Combine(DataFolder, "Logs", "TALREVIK.log");
		}

		/// <summary>
		/// The folder of the startup items' icon files, emptied by every startup scan.
		/// </summary>
		public static string GetIconSavePath()
		{
			return Directory.CreateDirectory(Path.Combine(DataFolder, "Icons")).FullName;
		}

		/// <summary>
		/// The program's own scheduled scan task.
		/// </summary>
		public static string GetScheduleName()
		{
			return "TALREVIK Scan";
		}

		/// <summary>
		/// The program's own task that starts it at logon.
		/// </summary>
		public static string GetLogonScheduleName()
		{
			return "TALREVIK Logon";
		}
	}
}
