using System;
using System.IO;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Walks the files of a folder and of its subfolders, down to a depth (1: the folder itself).
	/// </summary>
	public class BuildFileInfoList
	{
		private readonly string sFolder;
		private readonly int nDepth;

		public BuildFileInfoList(ref string sFolder, int nDepth)
		{
			this.sFolder = sFolder;
			this.nDepth = nDepth;
		}

		public void FSFolderFileSearch(Action<string> OnFile)
		{
			Search(sFolder, nDepth, OnFile);
		}

		private static void Search(string sFolder, int nDepth, Action<string> OnFile)
		{
			try
			{
				if (nDepth < 1 || !Directory.Exists(sFolder))
					return;
				foreach (string sFile in Directory.GetFiles(sFolder))
					OnFile(sFile);
				foreach (string sSubFolder in Directory.GetDirectories(sFolder))
					Search(sSubFolder, nDepth - 1, OnFile);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("BuildFileInfoList.Search", ex);
			}
		}
	}
}
