using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BelbeRio.Base;
using BelbeRio.JunkBase;
using Microsoft.Win32;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Points the program's data folder at a temporary folder before a test touches it.
    /// </summary>
    internal static class TestEnvironment
    {
        public const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public const string IEMainKey = @"Software\Microsoft\Internet Explorer\Main";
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
        /// Writes the file, and the folders it needs.
        /// </summary>
        public static string WriteFile(string sPath, string sText = "")
        {
            Directory.CreateDirectory(Path.GetDirectoryName(sPath));
            File.WriteAllText(sPath, sText);
            return sPath;
        }

        /// <summary>
        /// Sets the environment variables, given as name, value, name, value...; the action it gives
        /// sets their old values back.
        /// </summary>
        public static Action SetVariables(params string[] arrNamesAndValues)
        {
            Dictionary<string, string> dicSaved = new Dictionary<string, string>();
            for (int n = 0; n < arrNamesAndValues.Length; n += 2)
            {
                dicSaved.Add(arrNamesAndValues[n], Environment.GetEnvironmentVariable(arrNamesAndValues[n]));
                Environment.SetEnvironmentVariable(arrNamesAndValues[n], arrNamesAndValues[n + 1]);
            }
            return () => dicSaved.ToList().ForEach(x => Environment.SetEnvironmentVariable(x.Key, x.Value));
        }

        /// <summary>
        /// A temporary user tree: USERPROFILE is the user's folder (in lower case, as the
        /// file-system scanner reads the profile's paths) and Mono's LocalApplicationData and
        /// ApplicationData (XDG_DATA_HOME, XDG_CONFIG_HOME) lie in it, so the scans find the test's
        /// own browser profiles and the trash of the recycle-bin stand-in. Under Mono backslashes
        /// are no separators, so each Windows sub-path is one folder name. Gives the user's folder;
        /// oRestore sets the variables back.
        /// </summary>
        public static string NewUserTree(out Action oRestore)
        {
            string sProfile = Path.Combine(NewFolder(), "users", Environment.UserName.ToLower());
            Action oRestoreVariables = SetVariables("USERPROFILE", sProfile, "XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(sProfile, "AppData", "Local")).FullName,
                "XDG_CONFIG_HOME", Path.Combine(sProfile, "AppData", "Roaming"));
            JunkPrivacyLocs.SystemUsers = null;
            oRestore = () => { oRestoreVariables(); JunkPrivacyLocs.SystemUsers = null; };
            return sProfile;
        }

        /// <summary>
        /// Sets a value in HKCU's Run key, a startup entry.
        /// </summary>
        public static void WriteRunValue(string sName, string sData)
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                oKey.SetValue(sName, sData);
            }
        }

        /// <summary>
        /// Called before the test writes to the Run key: the action it gives deletes the named Run
        /// values and the keys of its path that were missing.
        /// </summary>
        public static Action DeleteRunValuesLater(params string[] arrNames)
        {
            string sCreatedKey = FirstMissingKey(RunKey);
            return () =>
            {
                using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(RunKey, true))
                {
                    foreach (string sName in arrNames)
                        oKey?.DeleteValue(sName, false);
                }
                if (sCreatedKey != null)
                    Registry.CurrentUser.DeleteSubKeyTree(sCreatedKey, false);
            };
        }

        /// <summary>
        /// Called before the test sets Internet Explorer's start page: the action it gives sets its
        /// old value back and deletes the keys of its path that were missing.
        /// </summary>
        public static Action RestoreStartPageLater()
        {
            string sCreatedKey = FirstMissingKey(IEMainKey);
            object oStartPage = Registry.CurrentUser.OpenSubKey(IEMainKey)?.GetValue("Start Page");
            return () =>
            {
                using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(IEMainKey, true))
                {
                    if (oStartPage == null)
                        oKey?.DeleteValue("Start Page", false);
                    else
                        oKey.SetValue("Start Page", oStartPage);
                }
                if (sCreatedKey != null)
                    Registry.CurrentUser.DeleteSubKeyTree(sCreatedKey, false);
            };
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
        /// A new security database made from the shipped schema, with no cache files beside it,
        /// holding the rows given as table, id, data. The tests that use it share the collection
        /// "Security database".
        /// </summary>
        public static SQLiteConnection NewSecurityDatabase(params object[] arrRows)
        {
            foreach (string sFile in Directory.GetFiles(GlobalObjects.GetDatabasePath()))
                File.Delete(sFile);
            SQLiteConnection oConnection = new SQLiteConnection("Data Source=" + GlobalObjects.GetSecurityDBPath());
            oConnection.Open();
            Execute(oConnection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SecurityDB.sql")));
            for (int n = 0; n < arrRows.Length; n += 3)
                Execute(oConnection, "INSERT INTO " + arrRows[n] + " (Id, Data) VALUES (@p0, @p1)", arrRows[n + 1], arrRows[n + 2]);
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
