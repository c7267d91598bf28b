using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;

namespace BelbeRio.CrmScan
{
	/// <summary>
	/// The extensions of a browser profile: each entry of its Extensions folder. Chrome keeps a
	/// folder per extension id; Firefox keeps an "id.xpi" file (or an "id" folder).
	/// </summary>
	public class cMozillaExtensions
	{
		public List<cExtensionItem> ExtensionList = new List<cExtensionItem>();

		public cMozillaExtensions(string sProfilePath)
		{
			try
			{
				string sFolder = Path.Combine(sProfilePath, "Extensions");
				if (Directory.Exists(sFolder))
				{
					ExtensionList = Directory.GetFileSystemEntries(sFolder).Select(x => new cExtensionItem
					{
						sExtensionId = Directory.Exists(x) ? Path.GetFileName(x) : Path.GetFileNameWithoutExtension(x),
						sFilePath = x
					}).ToList();
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cMozillaExtensions", ex);
			}
		}
	}
}
