/*
 * Builds per-table cache files from the rows of a SQLite definitions database and reads those
 * files back. SerializeDefinition walks every table enum value; each table kind has its own
 * Definition method that reads all rows, turns the stored blobs or text into typed dictionaries,
 * and hands them to SerializeDataInFile. DeSerializeDataFromFile reads one table's cache file and,
 * when that file is absent, first runs the matching Definition method to create it. All methods
 * share the single oSQliteCore instance, whose connection is opened lazily by the first caller and
 * released by CloseConnection. Errors are logged and swallowed at row, table and method level.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BelbeRio.Base;

namespace BelbeRio.SecScanner
{
    /// <summary>
    /// Turns database tables into cache files and loads them back. Callers use SerializeDefinition
    /// or DeSerializeDataFromFile, then CloseConnection.
    /// </summary>
    public class cInstallUpdate
    {
        /// <summary>
        /// Shared database wrapper for every Definition method. Its connection is created on first
        /// use in SerializeDefinition or DeSerializeDataFromFile, not here.
        /// </summary>
        private DBObjects.cSQliteCore oSQliteCore;

        /// <summary>
        /// If the wrapper cannot be built, the error is only logged and the field stays null. Later
        /// calls then fail inside their own try blocks and are logged as well.
        /// </summary>
        public cInstallUpdate()
        {
            try
            {
                // No connection is opened here. Opening is deferred until a read is actually
                // requested.
                oSQliteCore = new DBObjects.cSQliteCore();
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("cInstallUpdate constructor", ex); }
        }

        /// <summary>
        ///     Serialize all definitions into files
        /// </summary>
        internal void SerializeDefinition()
        {
            try
            {
                // The connection is reused once open. Repeated calls on the same instance
                // therefore do not reconnect, and the Definition methods below assume this
                // connection exists.
                if (oSQliteCore.DatabaseConnection == null)
                    oSQliteCore.CreateConnection(GlobalObjects.GetSecurityDBPath(), false, true, true, "", "");
                // Every enum value is visited, so a full pass rewrites each table's cache file.
                // Unknown, DatabaseDetail and SoftwaresEntry have none.
                foreach (Base.cEnumsAll.eDatabaseUpdateTables oTable in Enum.GetValues(typeof(Base.cEnumsAll.eDatabaseUpdateTables)))
                {
                    // A failure in one table is logged and the loop moves on, so the remaining
                    // cache files are still written.
                    try
                    {
                        // Each case must match the switch in DeSerializeDataFromFile. A table
                        // added to only one of them would be rebuilt on one path but not the
                        // other.
                        switch (oTable)
                        {
                            // Malware details are stored as separate text and number columns, not
                            // as one blob, so they get their own reader.
                            case Base.cEnumsAll.eDatabaseUpdateTables.MalwareDetails:
                                DefinitionMalwareDetails();
                                break;
                            // The hash table holds lists of long values, which is why it needs a
                            // different element type from the string tables.
                            case Base.cEnumsAll.eDatabaseUpdateTables.Md5Hash:
                                DefinitionCRC(oTable);
                                break;
                            // Registry rows carry delimited strings that are split into four
                            // fields each.
                            case Base.cEnumsAll.eDatabaseUpdateTables.Registry:
                                DefinitionRegistry();
                                break;
                            // Each of these tables stores one serialized List<string> per row, so
                            // a single generic reader handles all of them.
                            case Base.cEnumsAll.eDatabaseUpdateTables.CLSID:
                            case Base.cEnumsAll.eDatabaseUpdateTables.Plugins:
                            case Base.cEnumsAll.eDatabaseUpdateTables.ChromeFiles:
                            case Base.cEnumsAll.eDatabaseUpdateTables.ChromeExtentions:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FirefoxFiles:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions:
                            case Base.cEnumsAll.eDatabaseUpdateTables.URLS:
                            case Base.cEnumsAll.eDatabaseUpdateTables.IEExtension:
                            case Base.cEnumsAll.eDatabaseUpdateTables.Services:
                            case Base.cEnumsAll.eDatabaseUpdateTables.StartupTask:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FolderNames:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FoldersPath:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FileNames:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FilesPath:
                            case Base.cEnumsAll.eDatabaseUpdateTables.IESearch:
                            case Base.cEnumsAll.eDatabaseUpdateTables.ChromeSearch:
                            case Base.cEnumsAll.eDatabaseUpdateTables.FirefoxSearch:
                            case Base.cEnumsAll.eDatabaseUpdateTables.ProductIds:
                            case Base.cEnumsAll.eDatabaseUpdateTables.HostFiles:
                                DefinitionString(oTable);
                                break;
                            // Registry settings use five delimited fields, one more than Registry,
                            // so they have their own parser.
                            case Base.cEnumsAll.eDatabaseUpdateTables.RegistrySetting:
                                DefinitionRegistrySettings();
                                break;
                            // Browser data is keyed by string rather than by row Id, so it needs a
                            // separate reader.
                            case Base.cEnumsAll.eDatabaseUpdateTables.Browsers:
                                DefinitionBrowserSettings(oTable);
                                break;
                            // These three values produce no cache file.
                            case Base.cEnumsAll.eDatabaseUpdateTables.Unknown:
                                break;
                            case Base.cEnumsAll.eDatabaseUpdateTables.DatabaseDetail:
                                break;
                            case Base.cEnumsAll.eDatabaseUpdateTables.SoftwaresEntry:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("SerializeDefinition method - table", ex);
                    }
                }
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("SerializeDefinition method", ex); }
        }

        /// <summary>
        ///     Add MalwareDetail
        /// </summary>
        private void DefinitionMalwareDetails()
        {
            // The reader is declared outside try so that finally can close it, whether the method
            // returns normally or throws.
            SQLiteDataReader sqlReader = null;
            Base.SecScanner.cMalwareDetail oDetail = null;
            Dictionary<int, Base.SecScanner.cMalwareDetail> oMalwareDetails = null;

            // Rows become a dictionary keyed by the Id column. For example, a row with Id 7 and
            // ThreatLevel 3 becomes entry 7 with ThreatLevel 3.
            try
            {
                oMalwareDetails = new Dictionary<int, Base.SecScanner.cMalwareDetail>();
                string sCmdText = string.Format("SELECT * FROM {0}", Base.cEnumsAll.eDatabaseUpdateTables.MalwareDetails.ToString());
                sqlReader = oSQliteCore.SelectReader(sCmdText);
                // All columns of the table are read with SELECT *. The code relies on the column
                // names used below rather than on column order.
                while (sqlReader.Read())
                {
                    // A bad row is logged and skipped; the other rows are still collected.
                    try
                    {
                        oDetail = new Base.SecScanner.cMalwareDetail();
                        // A null database value becomes an empty string through Convert.ToString
                        // before EncryptDecryptString is applied. Every text column goes through
                        // the same call.
                        oDetail.MalwareCategory = GlobalObjects.EncryptDecryptString(Convert.ToString(sqlReader["MalwareCategory"]));
                        oDetail.MalwareCategoryDescription = GlobalObjects.EncryptDecryptString(Convert.ToString(sqlReader["MalwareCategoryDescription"]));
                        oDetail.MalwareName = GlobalObjects.EncryptDecryptString(Convert.ToString(sqlReader["MalwareName"]));
                        // A null or non-numeric ThreatLevel throws at this point. The row is then
                        // dropped before it is added.
                        oDetail.ThreatLevel = Convert.ToInt32(sqlReader["ThreatLevel"]);
                        // Dictionary.Add throws on a repeated Id. The first row with that Id is
                        // kept and later duplicates are logged and skipped.
                        oMalwareDetails.Add(Convert.ToInt32(sqlReader["Id"]), oDetail);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("End of Malware Detail method", ex);                        
                    }
                }
                // The reader is closed before the file is written, and on the exception path in
                // finally.
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();
                // The dictionary is written even when it is empty. A table with no readable rows
                // still produces a cache file.
                SerializeDataInFile(oMalwareDetails, Base.cEnumsAll.eDatabaseUpdateTables.MalwareDetails);
                // This return still runs finally. Closing the reader there a second time comes
                // after the explicit close above.
                return;
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("Malware Detail method", ex); }
            finally
            {
                // Only the local references are cleared. The written file is unaffected.
                oMalwareDetails = null;
                oDetail = null;
                sqlReader?.Close();
                sqlReader = null;
            }
        }

        /// <summary>
        ///     Retrieving CLSID, Plugin and other string tables
        /// </summary>
        private void DefinitionString(Base.cEnumsAll.eDatabaseUpdateTables oTable)
        {
            Dictionary<int, List<string>> oStrTable = null;
            SQLiteDataReader sqlReader = null;
            try
            {
                // Keys are row Ids and values are the deserialized string lists.
                oStrTable = new Dictionary<int, List<string>>();

                // The table name comes from the enum value's name. Each enum name used here must
                // therefore equal a table name in the database.
                string sCmdText = string.Format("SELECT * FROM {0}", oTable.ToString());
                sqlReader = oSQliteCore.SelectReader(sCmdText);
                while (sqlReader.Read())
                {
                    try
                    {
                        // A null Data column fails the byte[] cast, and an unreadable blob fails
                        // in ByteArrayToObject. Either way the row is logged and skipped; a
                        // repeated Id is skipped the same way.
                        oStrTable.Add(Convert.ToInt32(sqlReader["Id"]),
                                GlobalObjects.ByteArrayToObject<List<string>>((byte[])sqlReader["Data"]));
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("DefinitionString method - " + oTable.ToString() + " - ", ex);
                    }
                }
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();

                // Rows whose list is empty are removed. For example, {1:["a"], 2:[]} is written as
                // {1:["a"]}.
                oStrTable = oStrTable.Where(kvp => kvp.Value.Count > 0).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // The file name is derived from the same enum value, so DeSerializeDataFromFile
                // finds this file by table.
                SerializeDataInFile(oStrTable, oTable);
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("DefinitionString method", ex); }
            finally
            {
                oStrTable = null;
                sqlReader?.Close();
                sqlReader = null;
            }
        }

        /// <summary>
        ///     Add browser settings
        /// </summary>
        private void DefinitionBrowserSettings(Base.cEnumsAll.eDatabaseUpdateTables oTable)
        {
            // The result is keyed by the string keys found inside each row's blob, not by row Id.
            // Entries from all rows are merged into this one dictionary.
            Dictionary<string, List<Base.SecScanner.cBrowserSettingsDetails>> dicComplete = null;
            SQLiteDataReader sqlReader = null;
            try
            {                
                dicComplete = new Dictionary<string, List<Base.SecScanner.cBrowserSettingsDetails>>();

                string sCmdText = string.Format("SELECT * FROM {0}", oTable.ToString());
                sqlReader = oSQliteCore.SelectReader(sCmdText);
                while (sqlReader.Read())
                {
                    try
                    {
                        Dictionary<string, List<string>> dicDetails = new Dictionary<string, List<string>>();
                        // The freshly created dictionary on the previous line is replaced at once
                        // by the deserialized one.
                        dicDetails = GlobalObjects.ByteArrayToObject<Dictionary<string, List<string>>>((byte[])sqlReader["Data"]);
                        // All with a lambda that always returns true serves as a for-each here. It
                        // never stops early, so every key is visited.
                        dicDetails.All(kvp=>
                        {                                                        
                            List<Base.SecScanner.cBrowserSettingsDetails> lstItem = null;
                            try
                            {                                
                                lstItem = new List<Base.SecScanner.cBrowserSettingsDetails>();
                                kvp.Value.All(oValue =>
                                 {
                                     List<string> lstDetail = null;
                                     try
                                     {
                                         // Each value holds fields separated by "$$#$$". For
                                         // example, "12$$#$$x$$#$$y" splits into ["12", "x", "y"].
                                         lstDetail = oValue.Split(new[] { "$$#$$" }, StringSplitOptions.None).ToList();
                                         // Only values with exactly three parts are kept. Values
                                         // with two or four parts are dropped silently, without a
                                         // log entry.
                                         if (lstDetail.Count == 3)
                                         {
                                             Base.SecScanner.cBrowserSettingsDetails oDetails = new Base.SecScanner.cBrowserSettingsDetails();
                                             // The first part must be an integer. A value such as
                                             // "ab$$#$$x$$#$$y" throws here and is logged and
                                             // skipped.
                                             oDetails.nMalwareId = Convert.ToInt32(lstDetail[0]);
                                             oDetails.sBadData = lstDetail[1];
                                             oDetails.sGoodData = lstDetail[2];
                                             lstItem.Add(oDetails);
                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         GlobalObjects.AppLogger.LogException("DefinitionBrowserSettings method - " + oTable.ToString() + " - ", ex);
                                     }
                                     finally { lstDetail = null; }
                                     return true;
                                 });
                                // Keys whose parsed list is empty are never added. If the same key
                                // appears in another row, Add throws, and that later list is
                                // logged and lost.
                                if (lstItem.Count > 0)
                                    dicComplete.Add(kvp.Key, lstItem);
                            }
                            catch (Exception ex1)
                            {
                                GlobalObjects.AppLogger.LogException("DefinitionBrowserSettings method - " + oTable.ToString() + " - ", ex1);
                            }
                            finally { lstItem = null; }
                            return true;
                        });
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("DefinitionBrowserSettings method - " + oTable.ToString() + " - ", ex);
                    }
                }
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();
                
                // Only non-empty lists pass this filter. This matches the rule used by the string
                // and hash tables.
                dicComplete = dicComplete.Where(kvp => kvp.Value.Count > 0).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                SerializeDataInFile(dicComplete, oTable);
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("DefinitionBrowserSettings method", ex); }
            finally
            {
                dicComplete = null;
                sqlReader?.Close();
                sqlReader = null;
            }
        }

        /// <summary>
        ///     Add CRC
        /// </summary>
        private void DefinitionCRC(Base.cEnumsAll.eDatabaseUpdateTables oTable)
        {
            SQLiteDataReader sqlReader = null;
            Dictionary<int, List<long>> oCRC = null;
            try
            {
                oCRC = new Dictionary<int, List<long>>();

                string sCmdText = string.Format("SELECT * FROM {0}", oTable.ToString());
                sqlReader = oSQliteCore.SelectReader(sCmdText);
                while (sqlReader.Read())
                {
                    try
                    {
                        // This is the same row handling as DefinitionString, but each blob is read
                        // as a list of long values.
                        oCRC.Add(Convert.ToInt32(sqlReader["Id"]),
                                GlobalObjects.ByteArrayToObject<List<long>>((byte[])sqlReader["Data"]));
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("DefinitionString method - " + oTable.ToString() + " - ", ex);
                    }
                }
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();

                // Ids with an empty hash list are left out of the file.
                oCRC = oCRC.Where(kvp => kvp.Value.Count > 0).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                SerializeDataInFile(oCRC, oTable);
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("DefinitionCRC method", ex); }
            finally
            {
                oCRC = null;
                sqlReader?.Close();
                sqlReader = null;
            }
        }

        /// <summary>
        ///     Add cRegistry
        /// </summary>
        private void DefinitionRegistry()
        {
            // Each row Id maps to its list of parsed registry entries. The list is re-created for
            // every row.
            List<Base.SecScanner.cRegistryDetail> lstRegistry = null;
            Dictionary<int, List<Base.SecScanner.cRegistryDetail>> oRegistry = null;
            SQLiteDataReader sqlReader = null;
            try
            {
                oRegistry = new Dictionary<int, List<Base.SecScanner.cRegistryDetail>>();
                string sCmdText = string.Format("SELECT * FROM {0}", Base.cEnumsAll.eDatabaseUpdateTables.Registry.ToString());
                sqlReader = oSQliteCore.SelectReader(sCmdText);
                while (sqlReader.Read())
                {        
                    // Id is reset for each row, so a failure inside the row cannot carry over the
                    // previous row's Id.
                    int Id = 0;
                    try
                    {
                        lstRegistry = new List<Base.SecScanner.cRegistryDetail>();
                        Id = Convert.ToInt32(sqlReader["Id"]);
                        // Every string in the row's blob is parsed. A blob that cannot be cast or
                        // deserialized makes the whole row fail and be skipped.
                        GlobalObjects.ByteArrayToObject<List<string>>((byte[])sqlReader["Data"]).ForEach(X => 
                        {
                            Base.SecScanner.cRegistryDetail oRegistryDetail = null;
                            try
                            {
                                // Null or empty entries are skipped without logging, unlike
                                // DefinitionRegistrySettings, which attempts them and logs the
                                // failure.
                                if (!string.IsNullOrEmpty(X))
                                {
                                    oRegistryDetail = new Base.SecScanner.cRegistryDetail();
                                    // At least four parts are required: hive, key, value name and
                                    // value data. For example,
                                    // "HKLM$$#$$Software\\A$$#$$Run$$#$$x.exe" fills all four.
                                    // Fewer parts throw, and the entry is logged and skipped;
                                    // extra parts are ignored.
                                    List<string> lstDetail = X.Split(new string[] { "$$#$$" }, StringSplitOptions.None).ToList();
                                    oRegistryDetail.Hive = lstDetail[0];
                                    oRegistryDetail.Key = lstDetail[1];
                                    oRegistryDetail.ValueName = lstDetail[2];
                                    oRegistryDetail.ValueData = lstDetail[3];
                                    lstRegistry.Add(oRegistryDetail);
                                }
                            }
                            catch (Exception ex)
                            { GlobalObjects.AppLogger.LogException("End of registry method " + X + " - ", ex); }
                            finally { oRegistryDetail = null; }
                        });
                        // Rows are added even when none of their entries parsed. Registry does not
                        // filter empty lists the way the string and hash tables do.
                        oRegistry.Add(Id, lstRegistry);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("End of registry method ", ex);                        
                    }
                }
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();
                SerializeDataInFile(oRegistry, Base.cEnumsAll.eDatabaseUpdateTables.Registry);
                return;
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("Registry method", ex); }
            finally
            {
                oRegistry = null;
                lstRegistry = null;
                sqlReader?.Close();
                sqlReader = null;
            }
        }

        /// <summary>
        ///     Add cRegistry settings
        /// </summary>
        private void DefinitionRegistrySettings()
        {            
            // This follows the structure of DefinitionRegistry, with a fifth field for the good
            // value data.
            List<Base.SecScanner.cRegistryDetail> lstRegistry = null;
            Dictionary<int, List<Base.SecScanner.cRegistryDetail>> oRegistry = null;
            SQLiteDataReader sqlReader = null;
            try
            {
                oRegistry = new Dictionary<int, List<Base.SecScanner.cRegistryDetail>>();                

                string sCmdText = string.Format("SELECT * FROM {0}", Base.cEnumsAll.eDatabaseUpdateTables.RegistrySetting.ToString());
                sqlReader = oSQliteCore.SelectReader(sCmdText);
                while (sqlReader.Read())
                {
                    int Id = 0;
                    try
                    {
                        lstRegistry = new List<Base.SecScanner.cRegistryDetail>();
                        Id = Convert.ToInt32(sqlReader["Id"]);
                        // The data blob for each row is deserialized and parsed entry by entry. A
                        // row whose blob fails is skipped whole.
                        GlobalObjects.ByteArrayToObject<List<string>>((byte[])sqlReader["Data"]).ForEach(X =>
                        {
                            Base.SecScanner.cRegistryDetail oRegistryDetail = null;
                           
                            try
                            {                                
                                // There is no empty check here. An empty string splits into one
                                // part, so reading index 1 throws and the entry is logged. A null
                                // entry throws on Split.
                                oRegistryDetail = new Base.SecScanner.cRegistryDetail();
                                List<string> lstDetail = X.Split(new string[] { "$$#$$" }, StringSplitOptions.None).ToList();
                                oRegistryDetail.Hive = lstDetail[0];
                                oRegistryDetail.Key = lstDetail[1];
                                oRegistryDetail.ValueName = lstDetail[2];
                                oRegistryDetail.ValueBadData = lstDetail[3];
                                // Five parts are needed: hive, key, value name, bad data and good
                                // data. Entries with only four parts, as in Registry, throw here
                                // and are skipped.
                                oRegistryDetail.ValueGoodData = lstDetail[4];
                                lstRegistry.Add(oRegistryDetail);
                            }
                            catch (Exception ex)
                            { GlobalObjects.AppLogger.LogException("End of RegistrySettings method " + X + " - ", ex); }
                            finally { oRegistryDetail = null; }                            
                        });
                        // A repeated Id throws on Add, and that row is logged and dropped. Rows
                        // with empty lists are still added.
                        oRegistry.Add(Id, lstRegistry);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("End of RegistrySettings method ", ex);
                    }
                }
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();                

                SerializeDataInFile(oRegistry, Base.cEnumsAll.eDatabaseUpdateTables.RegistrySetting);
                return;
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("RegistrySettings method", ex); }
            finally
            {
                oRegistry = null;
                lstRegistry = null;
                sqlReader?.Close();
                sqlReader = null;
            }
        }

        /// <summary>
        ///     Write definition data to its encrypted file
        /// </summary>
        private void SerializeDataInFile<T>(T oInput, Base.cEnumsAll.eDatabaseUpdateTables oTable)
        {
            try
            {
                // The file name is the enum title, placed in the database folder. Writing the same
                // table again replaces the same path.
                string sFilePath = Path.Combine(GlobalObjects.GetDatabasePath(), EnumHelper.TitleOf(oTable));
                // SerializeDataEnc takes its input by ref, so the parameter is passed by
                // reference. The caller's variable itself is not.
                GlobalObjects.SERIALIZE_DATA.SerializeDataEnc<T>(ref oInput, sFilePath);
                // This runs only after a successful write. Failures are logged and not rethrown,
                // so callers cannot tell whether the file was written.
                Utility.MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("SerializeDataInFile method", ex); }
        }

        /// <summary>
        ///     Read definition data from its encrypted file, creating the file first when missing
        /// </summary>
        internal bool DeSerializeDataFromFile<T>(ref T oInput, Base.cEnumsAll.eDatabaseUpdateTables oTable)
        {
            // Stays false unless a read by DeserializeDataEnc reports success.
            bool bResult = false;
            try
            {
                // When no connection exists and the database file is absent, the method returns
                // false before checking for a cache file. An existing cache file is then not read.
                if (oSQliteCore.DatabaseConnection == null)
                {
                    if (Utility.cFileSystemHelper.FileExists(GlobalObjects.GetSecurityDBPath()))
                        oSQliteCore.CreateConnection(GlobalObjects.GetSecurityDBPath(), false, true, true, "", "");
                    else
                        return bResult;
                }

                // This is the same path rule as SerializeDataInFile, so a file written there is
                // found here.
                string sFilePath = Path.Combine(GlobalObjects.GetDatabasePath(), EnumHelper.TitleOf(oTable));
                // An existing file is read directly, with no comparison against the database
                // contents. Calling SerializeDefinition is what refreshes it.
                if (File.Exists(sFilePath))
                {
                    bResult = GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc<T>(ref oInput, sFilePath);
                }
                else
                {
                    // This is the same table-to-method mapping as SerializeDefinition. It
                    // regenerates only the requested table.
                    switch (oTable)
                    {
                        case Base.cEnumsAll.eDatabaseUpdateTables.MalwareDetails:
                            DefinitionMalwareDetails();
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.Md5Hash:
                            DefinitionCRC(oTable);
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.Registry:
                            DefinitionRegistry();
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.CLSID:
                        case Base.cEnumsAll.eDatabaseUpdateTables.Plugins:
                        case Base.cEnumsAll.eDatabaseUpdateTables.ChromeFiles:
                        case Base.cEnumsAll.eDatabaseUpdateTables.ChromeExtentions:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FirefoxFiles:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions:
                        case Base.cEnumsAll.eDatabaseUpdateTables.URLS:
                        case Base.cEnumsAll.eDatabaseUpdateTables.IEExtension:
                        case Base.cEnumsAll.eDatabaseUpdateTables.Services:
                        case Base.cEnumsAll.eDatabaseUpdateTables.StartupTask:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FolderNames:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FoldersPath:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FileNames:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FilesPath:
                        case Base.cEnumsAll.eDatabaseUpdateTables.IESearch:
                        case Base.cEnumsAll.eDatabaseUpdateTables.ChromeSearch:
                        case Base.cEnumsAll.eDatabaseUpdateTables.FirefoxSearch:
                        case Base.cEnumsAll.eDatabaseUpdateTables.ProductIds:
                        case Base.cEnumsAll.eDatabaseUpdateTables.HostFiles:
                            DefinitionString(oTable);
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.RegistrySetting:
                            DefinitionRegistrySettings();
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.Browsers:
                            DefinitionBrowserSettings(oTable);
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.Unknown:
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.DatabaseDetail:
                            break;
                        case Base.cEnumsAll.eDatabaseUpdateTables.SoftwaresEntry:
                            break;
                    }
                    // The read is attempted even if generation failed or wrote no file, as with
                    // Unknown. The result then depends only on DeserializeDataEnc.
                    bResult = GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc<T>(ref oInput, sFilePath);
                }
                Utility.MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("DeSerializeDataFromFile method", ex); }
            // False means no database file, a failed read, or an exception that was logged. The
            // value of oInput is meaningful only when this is true.
            return bResult;
        }

        /// <summary>
        ///     Closes the database connection that the reads opened
        /// </summary>
        internal void CloseConnection()
        {
            try
            {
                // When no connection was ever opened, the null-conditional call skips Dispose.
                oSQliteCore.DatabaseConnection?.Dispose();
            }
            catch (Exception ex)
            { GlobalObjects.AppLogger.LogException("cInstallUpdate.CloseConnection", ex); }
        }
    }
}
