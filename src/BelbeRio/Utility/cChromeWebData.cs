using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using BelbeRio.Base;
using BelbeRio.DBObjects;

namespace BelbeRio.Utility
{
	/// <summary>
	/// The search engines of a Chrome profile, from its "Web Data" database (table keywords).
	/// </summary>
	public class cChromeWebData
	{
		private readonly string sWebDataPath;

		public cChromeWebData(string sWebDataPath)
		{
			this.sWebDataPath = sWebDataPath;
		}

		/// <summary>
		/// Every column of every search engine, in table order (ItemName is the column, as
		/// "prepopulate_id"); empty when the database can't be read.
		/// </summary>
		public List<cBrowserSearchItem> oGetData()
		{
			List<cBrowserSearchItem> lsItems = new List<cBrowserSearchItem>();
			cSQliteCore oSQliteCore = new cSQliteCore();
			try
			{
				oSQliteCore.CreateConnection(sWebDataPath, true, true, false, "", "");
				using (SQLiteDataReader oReader = oSQliteCore.SelectReader("SELECT * FROM keywords"))
				{
					while (oReader.Read())
					{
						for (int n = 0; n < oReader.FieldCount; n++)
							lsItems.Add(new cBrowserSearchItem { data = new cBrowserDataEntry { ItemName = oReader.GetName(n), Value = Convert.ToString(oReader.GetValue(n)) }, file = new FileInfo(sWebDataPath) });
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cChromeWebData.oGetData", ex);
			}
			finally
			{
				oSQliteCore.DatabaseConnection?.Close();
			}
			return lsItems;
		}
	}
}
