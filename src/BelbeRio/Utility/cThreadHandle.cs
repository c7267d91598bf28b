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
		/// Runs the thread to its end, then OnEnd, also when it could not start.
		/// </summary>
		public static void Safe(this Thread oThread, Action OnEnd)
		{
			try
			{
				oThread.Start();
				oThread.Join();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cThreadHandle.Safe", ex);
			}
			finally
			{
				OnEnd();
			}
		}
	}
}
