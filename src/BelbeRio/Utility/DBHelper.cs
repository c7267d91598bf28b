using System;
using System.Collections.Generic;
using BelbeRio.Base;
using BelbeRio.SecScanner;

namespace BelbeRio.Utility
{
	public static class DBHelper
	{
		private static readonly Dictionary<string, cEnumsAll.eDatabaseUpdateTables> dicSections = new Dictionary<string, cEnumsAll.eDatabaseUpdateTables>
		{
			{ "CHROME EXTENSIONS", cEnumsAll.eDatabaseUpdateTables.ChromeExtentions },
			{ "CHROME FILES", cEnumsAll.eDatabaseUpdateTables.ChromeFiles },
			{ "FIREFOX EXTENSIONS", cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions },
			{ "FIREFOX FILES", cEnumsAll.eDatabaseUpdateTables.FirefoxFiles }
		};

		/// <summary>
		/// The signatures of a browser section ("CHROME EXTENSIONS", "CHROME FILES", "FIREFOX
		/// EXTENSIONS", "FIREFOX FILES") per malware id; empty when there are none.
		/// </summary>
		public static Dictionary<int, List<string>> GetSecurityRelatedItems(string sSection)
		{
			Dictionary<int, List<string>> dicItems = new Dictionary<int, List<string>>();
			try
			{
				new cInstallUpdate().DeSerializeDataFromFile(ref dicItems, dicSections[sSection]);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("DBHelper.GetSecurityRelatedItems", ex);
			}
			return dicItems;
		}
	}
}
