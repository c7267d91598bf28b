using System;
using System.Threading;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Lets scan threads wait for each other through signals.
	/// </summary>
	public static class cThreadHandle
	{
		/// <summary>
		/// Lets the thread that waits on the signal go on.
		/// </summary>
		public static void ResumeThread(EventWaitHandle oHandle)
		{
			oHandle.Set();
		}

		/// <summary>
		/// Starts the thread, then runs OnStarted, also when the start failed.
		/// </summary>
		public static void Safe(this Thread oThread, Action OnStarted)
		{
			try
			{
				oThread.Start();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cThreadHandle.Safe", ex);
			}
			finally
			{
				OnStarted();
			}
		}
	}
}
