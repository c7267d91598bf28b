using System;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Gives memory back between the steps of a long scan.
	/// </summary>
	public static class MemoryManagement
	{
		public static void FlushMemory()
		{
			try
			{
				GC.Collect();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("MemoryManagement.FlushMemory", ex);
			}
		}
	}
}
