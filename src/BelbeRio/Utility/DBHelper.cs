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
			try
			{
				return GetSignatures<Dictionary<int, List<string>>>(dicSections[sSection]);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("DBHelper.GetSecurityRelatedItems", ex);
				return new Dictionary<int, List<string>>();
			}
		}

		/// <summary>
		/// The rows of a signature table as its definition cache gives them; empty when there are
		/// none. The connection that the read opens is closed after it.
		/// </summary>
		public static T GetSignatures<T>(cEnumsAll.eDatabaseUpdateTables oTable) where T : new()
		{
			T oItems = new T();
			cInstallUpdate oInstallUpdate = new cInstallUpdate();
			try
			{
				oInstallUpdate.DeSerializeDataFromFile(ref oItems, oTable);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("DBHelper.GetSignatures", ex);
			}
			finally
			{
				oInstallUpdate.CloseConnection();
			}
			return oItems;
		}
	}
}
