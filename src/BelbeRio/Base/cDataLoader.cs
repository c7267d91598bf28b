/*
 * Reads values from the SQLite security database at the path GlobalObjects gives.
 * GetDatabaseVersion opens its own connection for one scalar query and returns 0 if anything
 * throws. FilldataFromDB reuses the loader's shared dbManager to read every row of the table named
 * by the scan type's title, and closes the reader and connection in finally. Both log failures
 * through GlobalObjects.AppLogger and do not rethrow.
 */
using BelbeRio.DBObjects;
using BelbeRio.SecBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace BelbeRio.Base
{
	public class cDataLoader
	{
		private cSQliteCore dbManager;

		public cDataLoader()
		{
			// Made once per loader and reused by each FilldataFromDB call.
			this.dbManager = new cSQliteCore();
		}

		public int GetDatabaseVersion()
		{
			cSQliteCore oCore = null;
			int result;
			try
			{
				oCore = new cSQliteCore();
				oCore.CreateConnection(GlobalObjects.GetSecurityDBPath(), true, true, true, "", "");
				result = oCore.getScalar("SELECT Version FROM DatabaseDetail");
				// The connection is closed here on success, and in the catch after an exception.
				if (oCore.DatabaseConnection.State == ConnectionState.Open)
				{
					oCore.DatabaseConnection.Close();
				}
			}
			catch (Exception ex)
			{
				// oCore is still null if the cSQliteCore constructor threw, hence the
				// null-conditional calls.
				oCore?.DatabaseConnection?.Close();
				oCore = null;
				GlobalObjects.AppLogger.LogException("GetDatabaseVersion", ex);
				result = 0;
			}
			return result;
		}

		/// <summary>
		/// Only lists of string are filled: for any other T the rows are read, nothing is added,
		/// and it still returns true. WhereCondition is added after the table name as written, so
		/// it must be a whole clause such as "WHERE ..."; empty selects all rows.
		/// </summary>
		public bool FilldataFromDB<T>(ref List<T> lsInput, eSecScanType _type, bool ConvertToLower = false, string WhereCondition = "")
		{
			// The list is emptied or created before anything can fail, so after false it is empty,
			// or holds the rows read before an exception.
			if (lsInput == null)
			{
				lsInput = new List<T>();
			}
			else
			{
				lsInput.Clear();
			}
			SQLiteDataReader oReader = null;
			try
			{
				// A missing file returns false without logging; finally still runs and closes the
				// shared connection.
				if (!File.Exists(GlobalObjects.GetSecurityDBPath()))
				{
					return false;
				}
				this.dbManager.CreateExistingConnection(GlobalObjects.GetSecurityDBPath());
				oReader = this.dbManager.SelectReader("SELECT * FROM " + EnumHelper.TitleOf(_type) + " " + WhereCondition);
				while (oReader.Read())
				{
					if (typeof(T).Equals(typeof(string)))
					{
						// Only the first column of each row is used.
						string text = oReader.GetString(0);
						if (ConvertToLower)
						{
							text = text.ToLower();
						}
						lsInput.Add((T)Convert.ChangeType(text, typeof(string)));
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("FilldataFromDB", ex);
				return false;
			}
			finally
			{
				if (oReader != null)
				{
					oReader.Dispose();
				}
				if (this.dbManager.DatabaseConnection != null)
				{
					this.dbManager.DatabaseConnection.Close();
				}
			}
			// Reached only on success; the early return and the catch path skip it.
			GC.Collect();
			return true;
		}
	}
}
