using System;
using System.IO;

namespace BelbeRio.Base
{
	/// <summary>
	/// Appends the program's exceptions and messages to the log file in the data folder.
	/// </summary>
	public class cAppLogger
	{
		private readonly object oLock = new object();

		public void LogException(string sMethod, Exception ex)
		{
			Write("ERROR " + sMethod + ": " + ex);
		}

		public void WriteLogVerbose(string sMessage, params object[] args)
		{
			Write("INFO " + (args != null && args.Length > 0 ? string.Format(sMessage, args) : sMessage));
		}

		public void LogScannerMessage(string sMessage)
		{
			Write("SCAN " + sMessage);
		}

		private void Write(string sLine)
		{
			try
			{
				lock (oLock)
				{
					string sPath = GlobalObjects.GetLogFilePath();
					Directory.CreateDirectory(Path.GetDirectoryName(sPath));
					File.AppendAllText(sPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + sLine + Environment.NewLine);
				}
			}
			catch
			{
				// The log itself has nowhere to report to.
			}
		}
	}
}
