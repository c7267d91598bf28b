using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BelbeRio.Base;
using Microsoft.Win32;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Points the program's data folder at a temporary folder before a test touches it.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "talrevik.tests." + Guid.NewGuid().ToString("N"));

        static TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            GlobalObjects.DataFolder = Path.Combine(Root, "Data");
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(Root, true);
        }

        public static void Init()
        {
        }

        public static string NewFolder()
        {
            string sFolder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        /// <summary>
        /// The first key of the path that is missing, which the test then creates and deletes
        /// again (null when all exist): in HKCU from Software\Microsoft down, as Software itself is
        /// shared, under another root from its top.
        /// </summary>
        public static string FirstMissingKey(string sPath, RegistryKey oRoot = null)
        {
            string[] lsParts = sPath.Split('\\');
            for (int n = oRoot == null ? 2 : 1; n <= lsParts.Length; n++)
            {
                string sKey = string.Join("\\", lsParts.Take(n));
                using (RegistryKey oKey = (oRoot ?? Registry.CurrentUser).OpenSubKey(sKey))
                {
                    if (oKey == null)
                        return sKey;
                }
            }
            return null;
        }

        /// <summary>
        /// A new security database made from the shipped schema, with no cache files beside it.
        /// The tests that use it share the collection "Security database".
        /// </summary>
        public static SQLiteConnection NewSecurityDatabase()
        {
            foreach (string sFile in Directory.GetFiles(GlobalObjects.GetDatabasePath()))
                File.Delete(sFile);
            SQLiteConnection oConnection = new SQLiteConnection("Data Source=" + GlobalObjects.GetSecurityDBPath());
            oConnection.Open();
            Execute(oConnection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SecurityDB.sql")));
            return oConnection;
        }

        /// <summary>
        /// Runs the SQL with the values as the parameters @p0, @p1, ...; an object that is not a
        /// string or number is stored in binary form, as the database's Data columns are.
        /// </summary>
        public static void Execute(SQLiteConnection oConnection, string sSql, params object[] arrValues)
        {
            using (SQLiteCommand oCommand = new SQLiteCommand(sSql, oConnection))
            {
                for (int n = 0; n < arrValues.Length; n++)
                    oCommand.Parameters.AddWithValue("@p" + n, arrValues[n] is string || arrValues[n] is int ? arrValues[n] : ToBytes(arrValues[n]));
                oCommand.ExecuteNonQuery();
            }
        }

        private static byte[] ToBytes(object oValue)
        {
            using (MemoryStream oStream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(oStream, oValue);
                return oStream.ToArray();
            }
        }
    }
}
