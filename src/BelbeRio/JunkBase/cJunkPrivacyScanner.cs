/*
 * Scans a fixed set of privacy and junk locations for removable traces, then cleans the results
 * the caller passes back. StartPrivacyAndJunkScan runs both phases in order on the caller's
 * thread. It resets the result lists, copies the ten Disk_* toggles into DtScanSection, and sends
 * each JunkPrivacyLocs privacy path to ScanPrivacyPath and each junk path to ScanJunkPath, which
 * act by the item's ePathType. Every hit goes through AddFoundItems, which stores it and raises
 * JunkPrivItemFound; folder hits also write their file list to a log named by FileDetails.
 * RemoveJunkPrivTraces later works through ScanResult items by path type, sets each item's Cleaned
 * flag, and checks PauseClean and StopClean before each item.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;

using System.Security.AccessControl;
using System.Security.Principal;
using static BelbeRio.Utility.NativeWin32Calls;
using BelbeRio.Utility;
using BelbeRio.Base;
using BelbeRio.DBObjects;
using Microsoft.Win32;

namespace BelbeRio.JunkBase
{
    /// <summary>
    /// Uses TryDeleteFile, GetFileSize, GetFormattedSize and the recent-scan checks from
    /// cCleanerBase. One instance keeps the result lists, section dictionary and SQLite manager
    /// across a scan and the clean that follows it.
    /// </summary>
    public class cJunkPrivacyScanner : cCleanerBase
    {
        #region Events
        #region Delegates

        //Scan Related
        public delegate void delScanInitiated();
        /// <summary>
        /// Raised once at the start of each phase, with Disk_Privacy_Cleaner and then with
        /// Disk_Junk_Cleaner.
        /// </summary>
        public delegate void delSectionScanChanged(eBaseSections oType);
        /// <summary>
        /// path is a file-system path, or the text System_RecycleBin during the recycle-bin query;
        /// oType receives the TraceType of the scan item or found item.
        /// </summary>
        public delegate void delScanProgress(string path, object oType);
        /// <summary>
        /// Raised by StartPrivacyAndJunkScan after each phase finishes, even when that phase
        /// stopped early on cancellation.
        /// </summary>
        public delegate void delSectionScanCompleted(object oType);
        public delegate void delScanCompleted();
        public delegate void delItemFound(ScanResult oFoundItem);

        //Clean Related
        public delegate void delCleanInitialized(bool Initiated, long nTotalSize);
        /// <summary>
        /// itemCount is the 1-based position of the item and is raised before that item is
        /// processed, so the first call carries 1.
        /// </summary>
        public delegate void delCleanProgress(int itemCount, ScanResult oData);
        public delegate void delCleanCompleted(bool RebootRequired);    //For junk scan reboot may required to finish operation
        #endregion
        #region Event Call Back

        public event delScanInitiated JunkPrivScanInitiated;
        public event delSectionScanChanged JunkPrivSectionScanChanged;
        public event delScanProgress JunkPrivScanProgress;        
        public event delSectionScanCompleted JunkPrivSectionScanCompleted;
        public event delScanCompleted JunkPrivScanCompleted;
        public event delItemFound JunkPrivItemFound;
        /// <summary>
        /// Raised with true and the sum of FileSize over every junk and privacy item, before any
        /// item is touched.
        /// </summary>
        public event delCleanInitialized JunkPrivCleanInitiated;
        public event delCleanProgress JunkPrivCleanProgress;
        /// <summary>
        /// Raised from a finally block, so it fires after a stop, a completed loop or a logged
        /// exception alike.
        /// </summary>
        public event delCleanCompleted JunkPrivCleanCompleted;
        #endregion
        #endregion

        #region Properties
        
        /// <summary>
        /// Filled by AddFoundItems and cleared by initvars at each scan start. Subscribers to
        /// JunkPrivItemFound get a different ScanResult that wraps the same found item, so changes
        /// to one wrapper don't show in the other.
        /// </summary>
        public List<ScanResult> LsPrivFoundItems;
        public List<ScanResult> LsJunkFoundItems;

        /// <summary>
        /// Shared by the Sqlite scan path and DeleteSqliteRows; each use disposes
        /// DatabaseConnection afterwards, so every use opens its own connection.
        /// </summary>
        private cSQliteCore oManager = null;

        //Junk Privacy Section

        private bool _IsDisk_IETrace = false;
        /// <summary>
        /// Each toggle maps to one eSubTypes key in DtScanSection. A change only takes effect at
        /// the next scan, when FillScanSettingsDict copies the values.
        /// </summary>
        private bool _IsDisk_FFTrace = false;
        private bool _IsDisk_CGTrace = false;
        private bool _IsDisk_System = false;
        private bool _IsDisk_TempFiles = false;
        private bool _IsDisk_OldPrefetch = false;
        private bool _IsDisk_LogFilesActivityTrace = false;
        private bool _IsDisk_WPFFont = false;
        private bool _IsDisk_RLogFiles = false;
        private bool _IsDisk_ThumbCache = false;

        public bool PrintAllPaths = true;

        /// <summary>
        /// Read by the clean loop before each item; while it is true the loop sleeps in 250 ms
        /// steps and starts nothing new.
        /// </summary>
        private bool _PauseClean = false;
        /// <summary>
        /// Ends the clean loop before the next item. Nothing in this class sets it back to false,
        /// so while it stays true every later clean stops at its first item.
        /// </summary>
        private bool _StopClean = false;

        public BelbeRio.Settings.cLstScanSett oLastScanResults;

        /// <summary>
        /// Set only by StartPrivacyAndJunkScan. Every scan helper reads CancellationPending from
        /// it, so ScanPrivacyItems and ScanJunkItems need that call first.
        /// </summary>
        private BackgroundWorker _oProcessAsyncBackgroundWorker;

        /// <summary>
        /// A scan item whose SubType is missing here or maps to false is skipped. The constructor
        /// leaves it empty, so no path is scanned until FillScanSettingsDict has run.
        /// </summary>
        public Dictionary<eSubTypes, bool> DtScanSection;

        public bool Disk_IETrace
        {
            get { return _IsDisk_IETrace; }
            set { _IsDisk_IETrace = value; }
        }
        public bool Disk_FFTrace
        {
            get { return _IsDisk_FFTrace; }
            set { _IsDisk_FFTrace = value; }
        }
        public bool Disk_CGTrace
        {
            get { return _IsDisk_CGTrace; }
            set { _IsDisk_CGTrace = value; }
        }
        public bool Disk_System
        {
            get { return _IsDisk_System; }
            set { _IsDisk_System = value; }
        }
        public bool Disk_TempFiles
        {
            get { return _IsDisk_TempFiles; }
            set { _IsDisk_TempFiles = value; }
        }
        public bool Disk_OldPrefetch
        {
            get { return _IsDisk_OldPrefetch; }
            set { _IsDisk_OldPrefetch = value; }
        }
        public bool Disk_LogFilesActivityTrace
        {
            get { return _IsDisk_LogFilesActivityTrace; }
            set { _IsDisk_LogFilesActivityTrace = value; }
        }
        public bool Disk_WPFFont
        {
            get { return _IsDisk_WPFFont; }
            set { _IsDisk_WPFFont = value; }
        }
        public bool Disk_RLogFiles
        {
            get { return _IsDisk_RLogFiles; }
            set { _IsDisk_RLogFiles = value; }
        }
        public bool Disk_ThumbCache
        {
            get { return _IsDisk_ThumbCache; }
            set { _IsDisk_ThumbCache = value; }
        }

        //Junk System Section

        public bool PauseClean
        {
            get { return _PauseClean; }
            set { _PauseClean = value; }
        }
        /// <summary>
        /// Has no effect on a scan; only the clean loop reads it.
        /// </summary>
        public bool StopClean
        {
            get { return _StopClean; }
            set { _StopClean = value; }
        }

        #endregion

        /// <summary>
        /// Counts the toggles that are on, from 0 to 10; for example, only TempFiles and ThumbCache
        /// on gives 2. It reads the fields directly, so it reflects changes made since the last
        /// scan started.
        /// </summary>
        public int GetScanSectionCount()
        {
            int nRetVal = 0;
            if (_IsDisk_IETrace)
            {
                nRetVal++;
            }
            if (_IsDisk_FFTrace)
            {
                nRetVal++;
            }
            if (_IsDisk_CGTrace)
            {
                nRetVal++;
            }
            if (_IsDisk_System)
            {
                nRetVal++;
            }
            if (_IsDisk_TempFiles)
            {
                nRetVal++;
            }
            if (_IsDisk_OldPrefetch)
            {
                nRetVal++;
            }
            if(_IsDisk_LogFilesActivityTrace)
            {
                nRetVal++;
            }
            if (_IsDisk_WPFFont)
            {
                nRetVal++;
            }
            if(_IsDisk_RLogFiles)
            {
                nRetVal++;
            }
            if(_IsDisk_ThumbCache)
            {
                nRetVal++;
            }
            return nRetVal;
        }

        /// <summary>
        /// Creates the SQLite manager and the empty lists and dictionary. No worker is assigned
        /// here, so scan helpers can't run until a scan starts.
        /// </summary>
        public cJunkPrivacyScanner(): base()
		{
            oManager = new cSQliteCore();
            initvars();
		}

		/// <summary>
		/// Rebuilds the dictionary from the current toggles, always with exactly ten entries. The
		/// Clear is needed because Dictionary.Add throws on a key that is already present.
		/// </summary>
		public void FillScanSettingsDict()
		{
            if (DtScanSection != null)
            {
                DtScanSection.Clear();
            }
            else
            {
                DtScanSection = new Dictionary<eSubTypes, bool>();    //Section reset for clean after scan done
            }
            
            DtScanSection.Add(eSubTypes.Disk_IETrace, _IsDisk_IETrace);
            DtScanSection.Add(eSubTypes.Disk_FFTrace, _IsDisk_FFTrace);
            DtScanSection.Add(eSubTypes.Disk_CGTrace, _IsDisk_CGTrace);
            DtScanSection.Add(eSubTypes.Disk_System, _IsDisk_System);
            DtScanSection.Add(eSubTypes.Disk_TempFiles, _IsDisk_TempFiles);
            DtScanSection.Add(eSubTypes.Disk_OldPrefetch, _IsDisk_OldPrefetch);
            DtScanSection.Add(eSubTypes.Disk_LogFilesActivityTrace, _IsDisk_LogFilesActivityTrace);
            DtScanSection.Add(eSubTypes.Disk_WPFFont, _IsDisk_WPFFont);
            DtScanSection.Add(eSubTypes.Disk_RLogFiles, _IsDisk_RLogFiles);
            DtScanSection.Add(eSubTypes.Disk_ThumbCache, _IsDisk_ThumbCache);
        }
        /// <summary>
        /// Clears existing collections instead of replacing them, so a caller holding a reference
        /// to a list sees it emptied.
        /// </summary>
        private void initvars()
        {
            if (LsPrivFoundItems != null)
            {
                LsPrivFoundItems.Clear();
            }
            else
            {
                LsPrivFoundItems = new List<ScanResult>();
            }

            if(LsJunkFoundItems != null)
            {
                LsJunkFoundItems.Clear();
            }
            else
            {
                LsJunkFoundItems = new List<ScanResult>();
            }
            if (DtScanSection != null)
            {
                DtScanSection.Clear();
            }
            else
            {
                DtScanSection = new Dictionary<eSubTypes, bool>();    //Section reset for clean after scan done
            }
        }

        /// <summary>
        /// Event order is ScanInitiated, then SectionScanChanged, ItemFound events and
        /// SectionScanCompleted for privacy, the same three for junk, and ScanCompleted last. It
        /// returns false only when cancellation is pending at one of the two checks. Otherwise it
        /// returns true, even after a logged exception. The ref worker is stored, never reassigned.
        /// </summary>
        public bool StartPrivacyAndJunkScan(ref BackgroundWorker oProcessAsyncBackgroundWorker)
        {
            bool bValidation = false;
            try
            {
                initvars();
                _oProcessAsyncBackgroundWorker = oProcessAsyncBackgroundWorker;
                // When cancellation is already pending, JunkPrivScanInitiated never fires, but
                // JunkPrivScanCompleted still does through the finally block.
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return bValidation;
                }
                // Snapshots the toggles after initvars has cleared the dictionary, so changing a
                // toggle during the scan doesn't change which sections are scanned.
                FillScanSettingsDict();
                // Runs before any item can reach AddFoundItems, which consults the base class's
                // recent-scan check.
                InitBaseForRecentScan();

                JunkPrivScanInitiated?.Invoke();
                //Inform ui about scan type
                ScanPrivacyItems();

                JunkPrivSectionScanCompleted?.Invoke(eBaseSections.Disk_Privacy_Cleaner);

                // Checked between phases, so a cancel during the privacy phase skips the whole
                // junk phase.
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return bValidation;
                }

                ScanJunkItems();

                JunkPrivSectionScanCompleted?.Invoke(eBaseSections.Disk_Junk_Cleaner);

                Thread.Sleep(207);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.StartPrivacyAndJunkScan()", ex);
            }
            finally
            {
                JunkPrivScanCompleted?.Invoke();
            }
            return true;
       }

        /// <summary>
        /// Always returns false. GetPrivacyPathsToScan(false) reloads the path list, and each item
        /// goes to ScanPrivacyPath in list order. An exception that escapes ScanPrivacyPath ends
        /// the loop and is logged here.
        /// </summary>
        public bool ScanPrivacyItems()
        {
            bool bRetVal = false;
            try
            {
                JunkPrivacyLocs.GetPrivacyPathsToScan(false);
                //Inform ui about scan type
                if (JunkPrivSectionScanChanged != null)
                {
                    JunkPrivSectionScanChanged(eBaseSections.Disk_Privacy_Cleaner);
                }
                // Cancellation is not checked in this loop. Once it is pending, each
                // ScanPrivacyPath call returns at once, so the remaining items are visited but not
                // scanned.
                JunkPrivacyLocs.LsPrivacyPathList.ForEach(scanItem => ScanPrivacyPath(scanItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.StartPrivacyScan()", ex);
            }
            return bRetVal;
        }

        /// <summary>
        /// Dispatch uses the static type T, not the runtime type. An item passed through a variable
        /// typed as object or a base type matches neither branch and is dropped without a log
        /// entry.
        /// </summary>
        public void AddFoundItems<T>(T oFoundItem)
        {
            try
            {
                // When the base check returns true, the item is neither stored nor announced.
                if (IgnoreAddingIfRecentScan(true))
                {
                    return;
                }

                if (typeof(T) == typeof(cPrivacyFoundItem))
                {
                    cPrivacyFoundItem oPrivacyFoundItem = oFoundItem as cPrivacyFoundItem;
                    ScanResult oResult = new ScanResult() { SubCategory = oPrivacyFoundItem.SubType, PrivacyFoundItem = oPrivacyFoundItem };
                    LsPrivFoundItems.Add(oResult);  //For Final Total Only
                    JunkPrivItemFound?.Invoke(new ScanResult() { SubCategory = oPrivacyFoundItem.SubType, PrivacyFoundItem = oPrivacyFoundItem });
                    
                    // Only privacy items are written to the trace listener, as sub-type, count and
                    // formatted size.
                    System.Diagnostics.Trace.WriteLine(string.Format("{0} {1} {2}", oPrivacyFoundItem.SubType, oPrivacyFoundItem.TotalItem, GetFormattedSize(oPrivacyFoundItem.FileSize)));
                }
                else if (typeof(T) == typeof(cJunkFoundItem))
                {
                    cJunkFoundItem oJunkFoundItem = oFoundItem as cJunkFoundItem;
                    ScanResult oResult = new ScanResult() { SubCategory = oJunkFoundItem.SubType, JunkFoundItem = oJunkFoundItem };
                    LsJunkFoundItems.Add(oResult);  //For Final Total Only
                    JunkPrivItemFound?.Invoke(new ScanResult() { SubCategory = oJunkFoundItem.SubType, JunkFoundItem = oJunkFoundItem });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.AddFoundItems()", ex);
            }
        }

        /// <summary>
        /// Builds a System/Disk_System ShellFolder item and fills its count and size from the
        /// shell's SHQueryRecycleBin. A null root path asks for the recycle bins of all drives
        /// together. On an exception the item is still returned, with whatever fields were set by
        /// then.
        /// </summary>
        public cPrivacyFoundItem GetRecycleBinItems()
        {
            cPrivacyFoundItem oPrivacyFoundItem = null;
            try
            {
                oPrivacyFoundItem = new cPrivacyFoundItem();
                oPrivacyFoundItem.SubTraceType = eSubPrivacyTraceType.System_RecycleBin;
                oPrivacyFoundItem.TraceType = ePrivacyTraceType.System;
                oPrivacyFoundItem.SubType = eSubTypes.Disk_System;
                oPrivacyFoundItem.PathType = ePathType.ShellFolder;

                // The struct layout is picked by platform: cRecycleBin's for X64,
                // cRecycleBin32Bit's otherwise. The API needs cbSize set to the marshalled size
                // before the call.
                if (BelbeRio.Utility.NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                {
                    cRecycleBin.SHQUERYRBINFO pSHQueryRBInfo = new cRecycleBin.SHQUERYRBINFO();
                    pSHQueryRBInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(pSHQueryRBInfo.GetType());
                    cRecycleBin.SHQueryRecycleBin(null, ref pSHQueryRBInfo);
                    System.Console.WriteLine("Size of structure: " + pSHQueryRBInfo.cbSize);
                    System.Console.WriteLine("Total Recycle Bin size in bytes: " + pSHQueryRBInfo.i64Size);
                    System.Console.WriteLine("Number of items in the Recycle Bin: " + pSHQueryRBInfo.i64NumItems);
                    // The call's return value is not read. The counts come only from the struct,
                    // which starts zeroed, so a failed query reports 0 items and ScanPrivacyPath
                    // then adds nothing.
                    oPrivacyFoundItem.TotalItem = (long)pSHQueryRBInfo.i64NumItems;
                    oPrivacyFoundItem.FileSize = (long)pSHQueryRBInfo.i64Size;
                }
                else
                {
                    cRecycleBin32Bit.SHQUERYRBINFO pSHQueryRBInfo = new cRecycleBin32Bit.SHQUERYRBINFO();
                    pSHQueryRBInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(pSHQueryRBInfo.GetType());
                    cRecycleBin32Bit.SHQueryRecycleBin(null, ref pSHQueryRBInfo);
                    oPrivacyFoundItem.TotalItem = (long)pSHQueryRBInfo.i64NumItems;
                    oPrivacyFoundItem.FileSize = (long)pSHQueryRBInfo.i64Size;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.GetRecycleBinItems()", ex);
            }
            return oPrivacyFoundItem;
        }
        /// <summary>
        /// Always returns false. Mirrors ScanPrivacyItems: it reloads the junk path list, announces
        /// the phase, and sends each item to ScanJunkPath in order.
        /// </summary>
        public bool ScanJunkItems()
        {
            bool bRetVal = false;
            try
            {
                JunkPrivacyLocs.GetJunkPathsToScan();

                //Inform ui about scan type

                if (JunkPrivSectionScanChanged != null)
                {
                    JunkPrivSectionScanChanged(eBaseSections.Disk_Junk_Cleaner);
                }

                cHardwareManager oHardwareManager = new cHardwareManager();

                JunkPrivacyLocs.LsJunkPathList.ForEach(scanItem => ScanJunkPath(scanItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.StartJunkScan()", ex);
            }
            return bRetVal;
        }

        /// <summary>
        /// Removes every entry ending in .exe from the caller's list in place. The comparison is
        /// case-sensitive, so "SETUP.EXE" stays. A null list does nothing.
        /// </summary>
        public void ExludeJunkItems(ref List<string> LsFilesScanned)
        {
            try
            {
                if (LsFilesScanned != null)
                {
                    LsFilesScanned.RemoveAll(delegate (string x)
                    {
                        if (x.EndsWith(@".exe"))
                        {
                            Trace.Write("Why this file is here: {0}");
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.ExludeJunkItems()", ex);
            }
        }

        /// <summary>
        /// Returns true only when at least one Read rule allows and none denies, across all
        /// identities in the directory's ACL and not only the current user. The directory must also
        /// not be a reparse point, so recursion doesn't follow junctions or symbolic links. A
        /// missing path or unreadable ACL throws from GetAccessControl, and the callers' catch
        /// blocks handle that.
        /// </summary>
        public bool CanRead(string path)
        {
            bool allow = false;
            bool inheritedDeny = false;

            DirectorySecurity sec = System.IO.Directory.GetAccessControl(path);
            if (sec == null)
            {
                return false;
            }

            // Explicit and inherited rules are both included, so inheritedDeny is also set by an
            // explicit deny.
            var authRules = sec.GetAccessRules(true, true, typeof(SecurityIdentifier));
            if (authRules == null)
            {
                return false;
            }

            var accessRules = authRules.OfType<FileSystemAccessRule>();
            if (accessRules == null)
            {
                return false;
            }

            foreach (FileSystemAccessRule rule in accessRules)
            {
                // A rule counts only if it carries every bit of FileSystemRights.Read.
                // ReadAndExecute and FullControl count; a rule with only ReadData is skipped.
                if ((FileSystemRights.Read & rule.FileSystemRights) != FileSystemRights.Read)
                    continue;

                // One matching Deny anywhere in the ACL outweighs any number of Allows. For
                // example, Allow-Read for Users plus Deny-Read for Guests gives false.
                if (rule.AccessControlType == AccessControlType.Allow)
                    allow = true;
                else if (rule.AccessControlType == AccessControlType.Deny)
                    inheritedDeny = true;
            }

            if (allow == true && inheritedDeny == false)
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(path);
                return ((dir.Attributes & FileAttributes.ReparsePoint) == 0);
            }

            return (allow == true && inheritedDeny == false);
        }

        /// <summary>
        /// Returns full path strings for files matching pattern at every depth. Each level checks
        /// cancellation and CanRead first. An exception at one level keeps the files already
        /// gathered there and drops the rest of that level.
        /// </summary>
        List<string> GetFiles(string path, string pattern)
        {
            List<string> files = new List<string>();
            try
            {
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return files;
                }
                if (CanRead(path))
                {
                    files.AddRange(System.IO.Directory.GetFiles(path, pattern, SearchOption.TopDirectoryOnly));
                    foreach (string subDir in System.IO.Directory.GetDirectories(path))
                    {
                        files.AddRange(GetFiles(subDir, pattern));
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception)
            {
            }

            return files;
        }

        /// <summary>
        /// Returns FileInfo objects for matching files, recursing only when bRecursive is true. The
        /// pattern filters files only; every subdirectory is walked. itemType must be a
        /// cPrivacyFoundItem or cJunkFoundItem, because any other type ends in the general catch
        /// below with nothing from that directory.
        /// </summary>
        List<FileInfo> GetFilesInfo<T>(string path, string pattern, T itemType, bool bRecursive = true, int nCounter = 0)
        {
            List<FileInfo> files = new List<FileInfo>();
            try
            {
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return files;
                }
                // nCounter is the depth, not a count of directories. Each call increments its own
                // copy and passes it down, so the root is 1 (no event), its children 2 (event),
                // and grandchildren 3 (no event). Progress therefore fires only for directories at
                // even depth.
                nCounter++;
                if ((nCounter % 2) == 0)
                {
                    if (itemType is cPrivacyFoundItem)
                    {
                        JunkPrivScanProgress?.Invoke(path, (itemType as cPrivacyFoundItem).TraceType);
                    }
                    else
                    {
                        JunkPrivScanProgress?.Invoke(path, (itemType as cJunkFoundItem).TraceType);
                    }
                }

                if (CanRead(path))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(path);
                    // "*.*" also matches files with no extension, so the callers' default takes
                    // every file.
                    files.AddRange(dInfo.GetFiles(pattern, SearchOption.TopDirectoryOnly));
                    if (bRecursive == true)
                    {
                        foreach (var subDir in dInfo.GetDirectories())
                        {
                            files.AddRange(GetFilesInfo(subDir.FullName, pattern, itemType, bRecursive, nCounter));
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return files;
        }

        /// <summary>
        /// Deletes the rows of the table that the privacy scan counted in the found database (the
        /// Sqlite scan item of its path and kind); the file stays. False when that fails.
        /// </summary>
        private bool DeleteSqliteRows(cPrivacyFoundItem oFoundItem)
        {
            // Needs a connection opened per call; the finally block disposes it whether or not the
            // delete succeeded.
            try
            {
                // First throws InvalidOperationException when no Sqlite scan item matches this
                // path and SubTraceType, for example after the path list was reloaded without it.
                // The catch block then returns false.
                cPrivacyScanItem oScanItem = JunkPrivacyLocs.LsPrivacyPathList.First(x => x.PathType == ePathType.Sqlite && x.PathToScan == oFoundItem.FileDetails && x.SubTraceType == oFoundItem.SubTraceType);
                oManager.CreateExistingConnection(oFoundItem.FileDetails);
                // The table name is joined into the statement text as is, so SqliteTableNames has
                // to be one table name that is valid after DELETE FROM.
                using (SQLiteCommand oCommand = new SQLiteCommand("DELETE FROM " + oScanItem.SqliteTableNames, oManager.DatabaseConnection))
                {
                    oCommand.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.DeleteSqliteRows", ex);
                return false;
            }
            finally
            {
                oManager.DatabaseConnection?.Dispose();
            }
        }

        /// <summary>
        /// lstFolderPath filters Folder items: only logged paths equal to one of its entries,
        /// ignoring case, are deleted. Returns false on every path; callers learn the outcome from
        /// each item's Cleaned value and from the events. nCurrrentCount receives the number of
        /// items started, and only when the loop ends without an exception.
        /// </summary>
        public bool RemoveJunkPrivTraces(List<string> lstFolderPath, IEnumerable<ScanResult> LsDetectedItems, ref int nCurrrentCount)
        {
            int nExistingCount = 0;
            try
            {
                long nTotalItem = 0;
                if(LsDetectedItems != null)
                {
                    // LsDetectedItems is enumerated three times, by two sums and the loop, so a
                    // lazily built sequence is rebuilt each time. A null sequence skips the
                    // totals; All then throws ArgumentNullException, which is logged, and the
                    // completion event still fires.
                    nTotalItem += LsDetectedItems.Where(x => x.JunkFoundItem != null).Sum(x => x.JunkFoundItem.FileSize);
                    nTotalItem += LsDetectedItems.Where(x => x.PrivacyFoundItem != null).Sum(x => x.PrivacyFoundItem.FileSize);
                }
                JunkPrivCleanInitiated?.Invoke(true, nTotalItem);   //Off All Constrolls, Set Progress Related Child Up
                
                // All is used for its early exit: when the lambda returns false on a stop, the
                // walk ends. Its bool result is discarded.
                LsDetectedItems.All(mItem => 
                {
                    // Pause is checked before stop, so a stop requested while paused only takes
                    // effect once the pause is cleared.
                    while(_PauseClean)
                    {
                        Thread.Sleep(250);
                    }
                    if(_StopClean)
                    {
                        return false;
                    }
                    // Counted before the work, so an item whose delete fails still counts as
                    // started.
                    nExistingCount++;
                    JunkPrivCleanProgress?.Invoke(nExistingCount, mItem);
                    if (mItem.PrivacyFoundItem != null)
                    {
                        ePathType oPathType = mItem.PrivacyFoundItem.PathType;
                        switch (oPathType)
                        {
                            // Registry items are not cleaned, and their Cleaned value is left as
                            // it was.
                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                mItem.Cleaned = DeleteSqliteRows(mItem.PrivacyFoundItem) ? 1 : 0;
                                break;
                            case ePathType.ShellFolder:
                                // Cleaned is set to 1 without any result from the emptying call.
                                cRecycleBin.emptyRecycleBin();
                                mItem.Cleaned = 1;
                                break;
                            case ePathType.File:
                                mItem.Cleaned = TryDeleteFile(mItem.PrivacyFoundItem.FileDetails) ? 1 : 0;
                                break;
                            case ePathType.Folder:
                                // The log's paths are sorted in descending string order, and the
                                // rewritten log keeps that order.
                                List<string> oSerializedData = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.PrivacyFoundItem.FileDetails).OrderByDescending(X => X).ToList();
                                // Example: the log holds C:\T\a.tmp and C:\T\b.tmp, and
                                // lstFolderPath holds c:\t\A.TMP. Only a.tmp is tried, and it
                                // leaves the list if TryDeleteFile returns true. b.tmp stays, so
                                // TotalItem becomes 1 and Cleaned 0.
                                oSerializedData.RemoveAll(delegate (string x)
                                {
                                    foreach (string str in lstFolderPath)
                                    {
                                        if (str.ToLower().Equals(x.ToLower()))
                                        {
                                            return TryDeleteFile(x);
                                        }
                                    }
                                    return false;
                                });
                                mItem.PrivacyFoundItem.TotalItem = oSerializedData.Count; //Update behind calculation.
                                // Writes the remaining paths back to the same log file, so a later
                                // clean only retries what is left.
                                GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(oSerializedData, mItem.PrivacyFoundItem.FileDetails, true);
                                mItem.Cleaned = oSerializedData.Count > 0? 0:1;
                                break;
                        }

                    }
                    else
                    {
                        // Any item without a PrivacyFoundItem is treated as a junk item.
                        ePathType oPathType = mItem.JunkFoundItem.PathType;
                        switch (oPathType)
                        {
                            case ePathType.ShellFolder:
                                cRecycleBin.emptyRecycleBin();
                                mItem.Cleaned = 1;
                                break;
                            case ePathType.File:
                                mItem.Cleaned = TryDeleteFile(mItem.JunkFoundItem.FileDetails) ? 1 : 0;
                                break;
                            case ePathType.Folder:
                                List<string> oSerializedData = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.JunkFoundItem.FileDetails).OrderByDescending(X => X).ToList();
                                oSerializedData.RemoveAll(delegate (string x)
                                 {
                                     foreach (string str in lstFolderPath)
                                     {
                                         if (str.ToLower().Equals(x.ToLower()))
                                         {
                                             return TryDeleteFile(x);
                                         }
                                     }
                                     return false;
                                 });
                                mItem.JunkFoundItem.TotalItem = oSerializedData.Count; //Update behind calculation.
                                GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(oSerializedData, mItem.JunkFoundItem.FileDetails, true);
                                mItem.Cleaned = oSerializedData.Count > 0 ? 0 : 1;
                                break;
                            // Junk Registry and Sqlite items are not cleaned; their Cleaned value
                            // is unchanged.
                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                break;
                        }
                    }
                    return true;
                });
                // Left as the caller's value when the loop throws.
                nCurrrentCount = nExistingCount;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.RemoveJunkPrivTraces()", ex);
            }
            finally
            {
                JunkPrivCleanCompleted?.Invoke(GlobalObjects.ISREBOOTCLEANINGREQUIRED);
            }
            return false;
        }

        /// <summary>
        /// Deletes every path recorded for each Folder item. Paths for which TryDeleteFile returns
        /// true are removed from the log; the rest are written back and counted in TotalItem, and
        /// the item is marked cleaned only when none is left. Pause, stop and progress behave as in
        /// the overload above.
        /// </summary>
        public bool RemoveJunkPrivTraces(IEnumerable<ScanResult> LsDetectedItems, ref int nCurrrentCount)
        {
            // Follows the overload above except that a Folder item's logged paths are not
            // filtered; every one is passed to TryDeleteFile.
            int nExistingCount = 0;
            try
            {
                long nTotalItem = 0;
                if (LsDetectedItems != null)
                {
                    nTotalItem += LsDetectedItems.Where(x => x.JunkFoundItem != null).Sum(x => x.JunkFoundItem.FileSize);
                    nTotalItem += LsDetectedItems.Where(x => x.PrivacyFoundItem != null).Sum(x => x.PrivacyFoundItem.FileSize);
                }
                JunkPrivCleanInitiated?.Invoke(true, nTotalItem);   //Off All Constrolls, Set Progress Related Child Up

                LsDetectedItems.All(mItem =>
                {
                    while (_PauseClean)
                    {
                        Thread.Sleep(250);
                    }
                    if (_StopClean)
                    {
                        return false;
                    }
                    nExistingCount++;
                    JunkPrivCleanProgress?.Invoke(nExistingCount, mItem);
                    if (mItem.PrivacyFoundItem != null)
                    {
                        ePathType oPathType = mItem.PrivacyFoundItem.PathType;
                        switch (oPathType)
                        {
                            case ePathType.ShellFolder:
                                cRecycleBin.emptyRecycleBin();
                                mItem.Cleaned = 1;
                                break;
                            case ePathType.File:
                                mItem.Cleaned = TryDeleteFile(mItem.PrivacyFoundItem.FileDetails) ? 1 : 0;
                                break;
                            case ePathType.Folder:
                                List<string> oSerializedData = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.PrivacyFoundItem.FileDetails).OrderByDescending(X => X).ToList();
                                // Example: three logged files where one is locked and
                                // TryDeleteFile returns false for it. One path stays, so TotalItem
                                // becomes 1, the log holds one path, and Cleaned is 0.
                                oSerializedData.RemoveAll(delegate (string x)
                                {
                                    return TryDeleteFile(x);
                                });
                                mItem.PrivacyFoundItem.TotalItem = oSerializedData.Count;
                                GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(oSerializedData, mItem.PrivacyFoundItem.FileDetails, true);
                                mItem.Cleaned = oSerializedData.Count > 0 ? 0 : 1;
                                break;
                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                // Clears the rows of the table counted at scan time; the database
                                // file itself stays in place.
                                mItem.Cleaned = DeleteSqliteRows(mItem.PrivacyFoundItem) ? 1 : 0;
                                break;
                        }

                    }
                    else
                    {
                        ePathType oPathType = mItem.JunkFoundItem.PathType;
                        switch (oPathType)
                        {
                            case ePathType.ShellFolder:
                                cRecycleBin.emptyRecycleBin();
                                mItem.Cleaned = 1;
                                break;
                            case ePathType.File:
                                mItem.Cleaned = TryDeleteFile(mItem.JunkFoundItem.FileDetails) ? 1 : 0;
                                break;
                            case ePathType.Folder:
                                List<string> oSerializedData = GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(mItem.JunkFoundItem.FileDetails).OrderByDescending(X => X).ToList();
                                oSerializedData.RemoveAll(delegate (string x)
                                {
                                    return TryDeleteFile(x);
                                });
                                mItem.JunkFoundItem.TotalItem = oSerializedData.Count;
                                GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<string>>(oSerializedData, mItem.JunkFoundItem.FileDetails, true);
                                mItem.Cleaned = oSerializedData.Count > 0 ? 0 : 1;
                                break;
                            case ePathType.Registry:
                                break;
                            case ePathType.Sqlite:
                                break;
                        }
                    }
                    return true;
                });
                nCurrrentCount = nExistingCount;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.RemoveJunkPrivTraces()", ex);
            }
            finally
            {
                JunkPrivCleanCompleted?.Invoke(GlobalObjects.ISREBOOTCLEANINGREQUIRED);
            }
            return false;
        }

        #region Section Fill Scan Items

        /// <summary>
        /// The cancellation and section checks sit outside the try block, so a missing worker or
        /// dictionary throws to ScanPrivacyItems' handler and ends that loop.
        /// </summary>
        void ScanPrivacyPath(cPrivacyScanItem scanItem)
        {
            if (_oProcessAsyncBackgroundWorker.CancellationPending)
            {
                _oProcessAsyncBackgroundWorker.CancelAsync();
                return;
            }
            if (!DtScanSection.ContainsKey(scanItem.SubType) || DtScanSection[scanItem.SubType] == false)
            {
                return;
            }
            try
            {
                ePathType oPathType = scanItem.PathType;

                switch (oPathType)
                {
                    case ePathType.File:
                        {
                            // A missing file adds nothing, but the progress event below still
                            // fires for its path.
                            if (System.IO.File.Exists(scanItem.PathToScan))
                            {
                                cPrivacyFoundItem oPrivacyFoundItem = new cPrivacyFoundItem();
                                oPrivacyFoundItem.SubTraceType = scanItem.SubTraceType;
                                oPrivacyFoundItem.TraceType = scanItem.TraceType;
                                oPrivacyFoundItem.SubType = scanItem.SubType;
                                oPrivacyFoundItem.TotalItem = 1;
                                oPrivacyFoundItem.FileSize = GetFileSize(scanItem.PathToScan);
                                oPrivacyFoundItem.PathType = scanItem.PathType;
                                oPrivacyFoundItem.FileDetails = scanItem.PathToScan;
                                AddFoundItems(oPrivacyFoundItem);
                            }

                            JunkPrivScanProgress?.Invoke(scanItem.PathToScan, scanItem.TraceType);
                        }
                        break;
                    case ePathType.Folder:
                        {
                            // Returning here exits the whole method, not just the switch, so a
                            // missing folder raises no progress event.
                            if (!System.IO.Directory.Exists(scanItem.PathToScan))
                            {
                                return;
                            }
                            List<FileInfo> lsFilesFound = null;

                            cPrivacyFoundItem oPrivacyFoundItem = new cPrivacyFoundItem();
                            oPrivacyFoundItem.SubTraceType = scanItem.SubTraceType;
                            oPrivacyFoundItem.TraceType = scanItem.TraceType;
                            oPrivacyFoundItem.SubType = scanItem.SubType;
                            // Two scan items with the same FileDetailsName write to the same log
                            // file.
                            oPrivacyFoundItem.FileDetails = System.IO.Path.Combine(GlobalObjects.GetJunkLogPath(), scanItem.FileDetailsName + ".log");
                            oPrivacyFoundItem.PathType = scanItem.PathType;
                            if(scanItem.ScanRecursive)
                            {
                                // The found item is passed in only so GetFilesInfo can report its
                                // TraceType with progress.
                                lsFilesFound = GetFilesInfo(scanItem.PathToScan, "*.*", oPrivacyFoundItem);
                            }
                            else   //User root folder and delete all items exept folder
                            {
                                lsFilesFound = GetFilesInfo(scanItem.PathToScan, "*.*", oPrivacyFoundItem, false);
                            }

                            // An empty folder adds no item and writes no log.
                            if (lsFilesFound != null && lsFilesFound.Count > 0)
                            {
                                oPrivacyFoundItem.TotalItem = lsFilesFound.Count;
                                oPrivacyFoundItem.FileSize = lsFilesFound.Sum(x => x.Length);
                                // The log is written before AddFoundItems, so it exists even when
                                // the recent-scan check then drops the item.
                                GlobalObjects.SERIALIZE_DATA.SerializeObjToXML2<string>(lsFilesFound.Select(x => x.FullName).ToList(), oPrivacyFoundItem.FileDetails, false);
                                AddFoundItems(oPrivacyFoundItem);
                            }
                            lsFilesFound = null;
                        }
                        break;
                    case ePathType.Sqlite:
                        try
                        {
                            oManager.CreateConnection(scanItem.PathToScan, false, false, false, "", "");
                            // The row count from the given tables and columns becomes TotalItem.
                            int nTotalCount = oManager.getCount(scanItem.SqliteTableNames, scanItem.SqliteColumns);
                            cPrivacyFoundItem oPrivacyFoundItem = new cPrivacyFoundItem();
                            oPrivacyFoundItem.SubTraceType = scanItem.SubTraceType;
                            oPrivacyFoundItem.TraceType = scanItem.TraceType;
                            oPrivacyFoundItem.SubType = scanItem.SubType;
                            // FileSize is the size of the whole database file, not of the counted
                            // rows.
                            oPrivacyFoundItem.FileSize = GetFileSize(scanItem.PathToScan);
                            oPrivacyFoundItem.TotalItem = nTotalCount;
                            oPrivacyFoundItem.FileDetails = scanItem.PathToScan;
                            oPrivacyFoundItem.PathType = scanItem.PathType;
                            // As with folders, a database with no rows produces no result.
                            if (nTotalCount > 0)
                            {
                                AddFoundItems(oPrivacyFoundItem);
                            }
                        }
                        catch(Exception ex)
                        {
                            BelbeRio.Base.GlobalObjects.AppLogger.LogException("Changed when fetching :" + scanItem.PathToScan, ex);
                        }
                        finally
                        {
                            // Closed once counted, so that the clean can delete the database.
                            oManager.DatabaseConnection?.Dispose();
                        }
                        break;
                    case ePathType.ShellFolder:
                        // Other ShellFolder sub-types are not scanned here.
                        if (scanItem.SubTraceType == eSubPrivacyTraceType.System_RecycleBin)
                        {
                            if (_oProcessAsyncBackgroundWorker.CancellationPending)
                            {
                                _oProcessAsyncBackgroundWorker.CancelAsync();
                                return;
                            }
                            JunkPrivScanProgress?.Invoke(eSubPrivacyTraceType.System_RecycleBin.ToString(), scanItem.TraceType);
                            cPrivacyFoundItem oPrivacyFoundItem = GetRecycleBinItems();
                            // A recycle bin that is empty, or whose query failed, adds no item.
                            if (oPrivacyFoundItem.TotalItem > 0)
                            {
                                AddFoundItems(oPrivacyFoundItem);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                // Logs any failure in one path so ScanPrivacyItems' loop goes on with the
                // remaining items.
                GlobalObjects.AppLogger.LogException("SABOTAGE", ex);
            }
        }

        #endregion

        #region Section Fill Trace Items

        /// <summary>
        /// Unlike ScanPrivacyPath, all checks are inside the try block, so even a missing worker is
        /// logged per item and the junk loop continues.
        /// </summary>
        void ScanJunkPath(cJunkScanItem scanItem)
        {
            try
            {
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (!DtScanSection.ContainsKey(scanItem.SubType) || DtScanSection[scanItem.SubType] == false)
                {
                    return;
                }
                ePathType oPathType = scanItem.PathType;

                switch (oPathType)
                {
                    case ePathType.File:
                        {
                            // Progress is raised only for files that exist, unlike the privacy
                            // File case.
                            if (System.IO.File.Exists(scanItem.PathToScan))
                            {
                                // SubTraceType is not set for junk items.
                                cJunkFoundItem oJunkFoundItem = new cJunkFoundItem();
                                oJunkFoundItem.TraceType = scanItem.TraceType;
                                oJunkFoundItem.SubType = scanItem.SubType;
                                oJunkFoundItem.TotalItem = 1;
                                oJunkFoundItem.FileSize = GetFileSize(scanItem.PathToScan);
                                oJunkFoundItem.FileDetails = scanItem.PathToScan;
                                oJunkFoundItem.PathType = scanItem.PathType;
                                AddFoundItems(oJunkFoundItem);
                                JunkPrivScanProgress?.Invoke(scanItem.PathToScan, scanItem.TraceType);
                            }
                        }
                        break;
                    case ePathType.Folder:
                        {
                            if (!System.IO.Directory.Exists(scanItem.PathToScan))
                            {
                                return;
                            }
                            // For example, ExtensionToScan "*.tmp" counts only .tmp files, though
                            // every subfolder is still walked; an empty value takes all files.
                            string strExtensionToScan = string.IsNullOrEmpty(scanItem.ExtensionToScan) ? "*.*" : scanItem.ExtensionToScan;
                            List<FileInfo> lsFilesFound = null;
                            cJunkFoundItem oJunkFoundItem = new cJunkFoundItem();
                            oJunkFoundItem.TraceType = scanItem.TraceType;
                            oJunkFoundItem.SubType = scanItem.SubType;
                            oJunkFoundItem.PathType = scanItem.PathType;
                            oJunkFoundItem.FileDetails = System.IO.Path.Combine(GlobalObjects.GetJunkLogPath(), scanItem.FileDetailsName + ".log");
                            if (scanItem.ScanRecursive)
                            {
                                lsFilesFound = GetFilesInfo(scanItem.PathToScan, strExtensionToScan, oJunkFoundItem);
                            }
                            else   //User root folder and delete all items exept folder
                            {
                                lsFilesFound = GetFilesInfo(scanItem.PathToScan, strExtensionToScan, oJunkFoundItem, false);
                            }

                            // As in the privacy scan, the log is written only when files were
                            // found, and before the recent-scan check.
                            if (lsFilesFound != null && lsFilesFound.Count > 0)
                            {
                                oJunkFoundItem.TotalItem = lsFilesFound.Count;
                                oJunkFoundItem.FileSize = lsFilesFound.Sum(x => x.Length);
                                GlobalObjects.SERIALIZE_DATA.SerializeObjToXML2<string>(lsFilesFound.Select(x => x.FullName).ToList(), oJunkFoundItem.FileDetails, false);
                                AddFoundItems(oJunkFoundItem);
                            }
                            lsFilesFound = null;
                        }
                        break;
                    // ShellFolder, Registry and Sqlite junk items are not scanned, so they never
                    // produce junk results.
                    case ePathType.ShellFolder:
                        break;
                    case ePathType.Registry:
                        break;
                    case ePathType.Sqlite:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cJunkPrivacyScanner.ScanJunkPath()", ex);
            }
        }

        #endregion
    }
}
