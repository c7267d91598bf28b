using System;
using System.Data.SQLite;
using BelbeRio.Base;

namespace BelbeRio.DBObjects
{
	/// <summary>
	/// One connection to a SQLite database and the queries run on it. Failures are logged and
	/// thrown on to the caller.
	/// </summary>
	public class cSQliteCore
	{
		public SQLiteConnection DatabaseConnection { get; private set; }

		/// <summary>
		/// Opens the database as DatabaseConnection and disposes the one it replaces. A missing file
		/// fails whatever bFailIfMissing says: no caller needs a database created. The passwords are
		/// applied when not empty.
		/// </summary>
		public void CreateConnection(string sDataSource, bool bFailIfMissing, bool bReadOnly, bool bForeignKeys, string sPassword, string sTextPassword)
		{
			try
			{
				SQLiteConnectionStringBuilder oBuilder = new SQLiteConnectionStringBuilder
				{
					DataSource = sDataSource,
					FailIfMissing = true,
					ReadOnly = bReadOnly,
					ForeignKeys = bForeignKeys
				};
				if (!string.IsNullOrEmpty(sPassword))
					oBuilder.Password = sPassword;
				if (!string.IsNullOrEmpty(sTextPassword))
					oBuilder.TextPassword = sTextPassword;
				SQLiteConnection oConnection = new SQLiteConnection(oBuilder.ConnectionString);
				oConnection.Open();
				DatabaseConnection?.Dispose();
				DatabaseConnection = oConnection;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSQliteCore.CreateConnection", ex);
				throw;
			}
		}

		/// <summary>
		/// Opens a database that must already exist.
		/// </summary>
		public void CreateExistingConnection(string sDataSource)
		{
			CreateConnection(sDataSource, true, false, false, "", "");
		}

		public SQLiteDataReader SelectReader(string sQuery)
		{
			try
			{
				return new SQLiteCommand(sQuery, DatabaseConnection).ExecuteReader();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSQliteCore.SelectReader", ex);
				throw;
			}
		}

		/// <summary>
		/// The first column of the first row as an int; 0 when there is no row.
		/// </summary>
		public int getScalar(string sQuery)
		{
			try
			{
				using (SQLiteCommand oCommand = new SQLiteCommand(sQuery, DatabaseConnection))
				{
					return Convert.ToInt32(oCommand.ExecuteScalar());
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSQliteCore.getScalar", ex);
				throw;
			}
		}

		/// <summary>
		/// The number of rows that selecting sColumns from sTables gives.
		/// </summary>
		public int getCount(string sTables, string sColumns)
		{
			return getScalar("SELECT COUNT(*) FROM (SELECT " + sColumns + " FROM " + sTables + ")");
		}
	}
}
