using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	public class cHardwareManager
	{
		/// <summary>
		/// The accounts that services run under which have a profile folder in
		/// %windir%\ServiceProfiles (LocalService, NetworkService).
		/// </summary>
		public List<string> GetAllServiceUsers()
		{
			try
			{
				string sFolder = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_WINDOWS), "ServiceProfiles");
				return Directory.Exists(sFolder) ? Directory.GetDirectories(sFolder).Select(Path.GetFileName).ToList() : new List<string>();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cHardwareManager.GetAllServiceUsers", ex);
				return new List<string>();
			}
		}
	}
}
