/*
 * Scans the drive that holds the Windows system directory for folders and files that match
 * signature tables loaded from disk. StartFileSystemScan fills dicMFTData through cMFTUtils. It
 * then runs the folder-name, folder-path, file-name, file-path and Md5CRC stages in that order,
 * checking bIsScanStop before each one. Each name or path stage deserializes its table and hands
 * every entry to a signature routine through oSignatureStage. It intersects the list it gave that
 * stage with the folders or files in dicMFTData, keeps the entries IsValidToDelete accepts and
 * reports them in short path form. Exceptions are logged and swallowed at every level, so a
 * failing stage does not stop the ones after it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using BelbeRio.SecScanner;
using System.Linq;
using BelbeRio.Base.Data;
using BelbeRio.Utility;
using BelbeRio.MFT;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

#endregion

namespace BelbeRio.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Polled between stages, between table checks and before each subfolder during recursion.
        /// Setting it to true makes the work return at the next check, not at once.
        /// </summary>
        public bool bIsScanStop = false;
        cInstallUpdate oInstallUpdate;
        cMFTUtils oMFTUtils;
        /// <summary>
        /// Shared state for every stage. FillScanLocationData replaces it, ValidateScanLocations
        /// filters it, and each stage reads it. Its keys are compared with folder hits, and
        /// AddMFTData flattens its entries into file lists.
        /// </summary>
        Dictionary<String, List<String>> dicMFTData;
        Regex oRegex;
        Regex oRegexPEFilePattern;
        Regex oRegexCompressFile;
        List<String> lstExcludedSystemDirectory;
        List<String> lstExcludedDirectoryContains;
        //@Event
        public event delDisplayScanItem DisplayScanItem;
        public event delThreatFound ThreatFound;
        public event delLowDiskSpaceFound LowDiskSpaceFound;
        public event delStartupItemScanned StartupItemScanned;
      

        /// <summary>
        /// cFileSysteScanner
        /// </summary>
        public cFileSysteScanner()
        {
            #region Decleration & initialisation

            // The table-independent objects are created before the regexes. If a pattern fails to
            // compile, the exception is only logged, and the map and loaders the scan stages need
            // are already set.
            try
            {
                oInstallUpdate = new cInstallUpdate();
                oMFTUtils = new cMFTUtils();
                dicMFTData = new Dictionary<String, List<String>>();
                oRegex = new Regex(GlobalObjects.GetCompressFilePattern(), RegexOptions.Compiled);
                // The PE pattern is lowercased before compiling, so it is matched in lowercase
                // form.
                oRegexPEFilePattern = new Regex(GlobalObjects.GetPEFilePattern().ToLower(), RegexOptions.Compiled);
                oRegexCompressFile = new Regex(AppConstants.sCompressFilePath_Regex, RegexOptions.Compiled);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.cFileSysteScanner()", ex);
            }
            
            #endregion
        }

        /// <summary>
        /// Recursive
        /// </summary>
        /// <param name="sDirectory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecursiveDirectorySearch(String sDirectory,ref Dictionary<String, List<String>> dicMFTSingleData)
        {
            try
            {
                // Keys are lowercased, so two spellings that differ only in case share one entry.
                // A repeat visit appends to that entry's file list instead of throwing on a
                // duplicate key.
                if (dicMFTSingleData.ContainsKey(sDirectory.ToLower()))
                {
                    dicMFTSingleData[sDirectory.ToLower()].AddRange(GetAllFileFromDirectory(sDirectory));
                }
                else
                {
                    dicMFTSingleData.Add(sDirectory.ToLower(), GetAllFileFromDirectory(sDirectory));
                }
                // If listing subfolders throws, for example on an access-denied folder, the outer
                // catch logs it. The folder's own files were already added above, but none of its
                // subfolders are visited.
                foreach (String sItem in Directory.GetDirectories(sDirectory))
                {
                    // Each child is wrapped on its own, so one failing subfolder does not stop its
                    // siblings.
                    try
                    {
                        if(bIsScanStop)
                        {
                            return;                            
                        }

                        // The same dictionary is passed down by reference, so the whole tree
                        // collects into one map. The recursion depth equals the folder depth.
                        RecursiveDirectorySearch(sItem,ref dicMFTSingleData);
                    }
                    catch(Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cFileSysteScanner.RecursiveDirectorySearch()", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.RecursiveDirectorySearch()", ex);
            }
        }

        /// <summary>
        /// GetAllFileFromDirectory
        /// </summary>
        /// <param name="sDirectory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<String> GetAllFileFromDirectory(String sDirectory)
        {
            List<String> lstFiles=null;
            try
            {
                // The list exists before GetFiles runs. A folder that cannot be listed therefore
                // yields an empty list, not null, and its key still gets added by the caller.
                lstFiles = new List<String>();
                // Only the folder's own files are taken, not its subfolders, and every path is
                // lowercased to match the lowercased keys.
                lstFiles.AddRange(Directory.GetFiles(sDirectory, UtilsASCII.sAllFilesPattern, SearchOption.TopDirectoryOnly).Select(sFiles => sFiles.ToLower()));
                return lstFiles;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GetAllFileFromDirectory()", ex);
                return lstFiles;
            }
        }

        /// <summary>
        /// FillScanLocationData
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillScanLocationData(cEnumsAll.eScanType oScanType=cEnumsAll.eScanType.QuickScan)
        {
            
            try
            {
                
                // The root of the system directory picks the drive; for example, a system
                // directory of C:\Windows\System32 gives C:\. If this call throws, dicMFTData
                // keeps its previous value, which is the empty map from the constructor on a first
                // run, so every stage sees Count 0 and does nothing.
                dicMFTData = oMFTUtils.GetAllFolderAndFiles(new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory)), new String[] { UtilsASCII.sMFTFileFilter });
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FillScanLocationData()", ex);
            }
        }

        /// <summary>
        /// StartScan
        /// </summary>
        /// <param name="cEnumsAll.eScanType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StartFileSystemScan(cEnumsAll.eScanType oScanType = cEnumsAll.eScanType.QuickScan)
        {
            try
            {
                // The map must be filled first, because every stage below reads dicMFTData and
                // skips itself when it is empty.
                this.FillScanLocationData(oScanType);

                if (bIsScanStop) { return; }
                this.Scan_FolderName();

                if (bIsScanStop) { return; }
                this.Scan_FolderPath();

                if (bIsScanStop) { return; }
                this.Scan_FileName();

                if (bIsScanStop) { return; }
                this.Scan_FilePath();

                if (bIsScanStop) { return; }
                // Md5CRC runs last. A stop request seen earlier skips it along with any stage not
                // yet started.
                this.Scan_Md5CRC();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("StartScan()", ex);
            }

        }

        /// <summary>
        /// Scan_FoldreName
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_FolderName()
        {
            Dictionary<int, List<String>> dicFolderName = null;
            List<string> lstDetectedList = null;
            List<string> lstDetected = null;
            try
            {
                // An empty map skips the stage entirely, including loading the FolderNames table.
                if (dicMFTData.Count > 0)
                {
                    dicFolderName = new Dictionary<int, List<string>>();
                    lstDetectedList = new List<string>();
                    lstDetected = new List<string>();
                    // The loader fills the dictionary through the ref argument and reports success
                    // through its return value. On false, the stage goes straight to cleanup.
                    if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<String>>>(ref dicFolderName, cEnumsAll.eDatabaseUpdateTables.FolderNames))
                    {
                        if (dicFolderName.Count > 0)
                        {
                            // oSignatureStage is reassigned by each stage, so it only holds the
                            // state of the stage now running. The signature routine is given the
                            // same lstDetectedList that is intersected below.
                            oSignatureStage = new FolderNameScan { oScanner = this, lstDetectedList = lstDetectedList, dicFolderName = dicFolderName };
                            // All is used only for its side effect. Enumeration stops at the first
                            // entry for which the callback returns false, and the bool result is
                            // discarded.
                            dicFolderName.All((dict) => SignatureScanner_FolderName(dict));

                            // Returning here skips the Clear calls below. The finally block still
                            // drops the local references.
                            if (bIsScanStop) { return; }

                            // Intersect yields distinct keys in map order and compares ordinally
                            // with case. For example, a key c:\temp\x matches a hit c:\temp\x but
                            // not C:\Temp\X.
                            lstDetected = dicMFTData.Select(sMFTLoop => sMFTLoop.Key).Intersect(lstDetectedList).ToList();
                            

                            // RemoveAll on the negated test keeps only the folders that
                            // IsValidToDelete accepts.
                            lstDetected.RemoveAll(sFolderLoop => (!IsValidToDelete(sFolderLoop)));
                            //free memory, no other use
                            lstDetectedList.Clear();
                            MemoryManagement.FlushMemory();

                            // Each hit is converted to its short full path form and reported as a
                            // directory name.
                            lstDetected.ForEach(sFolder => HandleSystemScannedItem(AppEnums.LINKSCANNERTYPE.DIRECTORYNAME, WindowsApi.GetShortFullPathName(sFolder)));
                            
                        }
                    }
                    // Also reached when loading fails or the table is empty. The lists are
                    // non-null here because they were created before the load.
                    lstDetected.Clear();
                    dicFolderName.Clear();
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Scan_FolderName()", ex);
            }
            finally
            {
                lstDetected = null;
                lstDetectedList = null;
                dicFolderName = null;
            }
        }

        /// <summary>
        /// Scan_FolderPath
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_FolderPath()
        {
            Dictionary<int, List<string>> dicFolderPath = null;
            List<string> lstDetectedList = null;
            List<string> lstDetected = null;
            try
            {
                if (dicMFTData.Count > 0)
                {
                    dicFolderPath = new Dictionary<int, List<string>>();
                    lstDetectedList = new List<string>();
                    lstDetected = new List<string>();
                    // Follows the same flow as Scan_FolderName, but uses the FoldersPath table and
                    // a FolderPathScan stage object.
                    if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<String>>>(ref dicFolderPath, cEnumsAll.eDatabaseUpdateTables.FoldersPath))
                    {
                        if (dicFolderPath.Count > 0)
                        {
                            oSignatureStage = new FolderPathScan { oScanner = this, lstDetectedList = lstDetectedList, dicFolderPath = dicFolderPath };
                            dicFolderPath.All((dict) => SignatureScanner_FolderPath(dict));

                            if (bIsScanStop) { return; }

                            // Folder-path hits are matched against the same map keys as folder
                            // names, with the same case-sensitive comparison.
                            lstDetected = dicMFTData.Select(sMFTLoop => sMFTLoop.Key).Intersect(lstDetectedList).ToList();
                            
                            
                            lstDetected.RemoveAll(sFolderLoop => (!IsValidToDelete(sFolderLoop)));
                            //free memory, no other use
                            lstDetectedList.Clear();
                            MemoryManagement.FlushMemory();
                            // Folder-path hits are reported with the same directory-name type that
                            // Scan_FolderName uses.
                            lstDetected.ForEach(sFolder => HandleSystemScannedItem(AppEnums.LINKSCANNERTYPE.DIRECTORYNAME,WindowsApi.GetShortFullPathName(sFolder)));
                        }
                    }

                    lstDetected.Clear();
                    dicFolderPath.Clear();
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Scan_FolderPath()", ex);
            }
            finally
            {
                lstDetected = null;
                dicFolderPath = null;
            }
        }

        /// <summary>
        /// Scan_FileName
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_FileName()
        {
            Dictionary<int, List<string>> dicFileName = null;
            List<string> lstDetectedList = null;
            List<string> lstDetected = null;
            List<string> lstMftFiles = null;
            try
            {
                if (dicMFTData.Count > 0)
                {
                    dicFileName = new Dictionary<int, List<string>>();
                    lstDetectedList = new List<string>();
                    lstDetected = new List<string>();
                    lstMftFiles = new List<string>();
                    // The file stages also need a flat file list, so lstMftFiles is created here
                    // alongside the table and hit lists.
                    if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<String>>>(ref dicFileName, cEnumsAll.eDatabaseUpdateTables.FileNames))
                    {
                        if (dicFileName.Count > 0)
                        {
                            oSignatureStage = new FileNameScan { oScanner = this, lstDetectedList = lstDetectedList, dicFileName = dicFileName };
                            dicFileName.All((dict) => SignatureScanner_FileName(dict));

                            if (bIsScanStop) { return; }

                            // AddMFTData is called for each map entry with the shared list by
                            // reference. As with the table loop, enumeration stops at the first
                            // false return.
                            dicMFTData.All((dict) => AddMFTData(dict, ref lstMftFiles));
                            
                            // Hits are compared with the flattened file list instead of the folder
                            // keys. Intersect drops duplicate file paths.
                            lstDetected = lstMftFiles.Intersect(lstDetectedList).ToList();
                            lstDetected.RemoveAll(sFileLoop => !IsValidToDelete(sFileLoop));
                            //free memory, no other use
                            lstMftFiles.Clear();
                            lstDetectedList.Clear();
                            MemoryManagement.FlushMemory();
                            // File-name hits are reported as FILENAME in short path form.
                            lstDetected.ForEach(sFileName => HandleSystemScannedItem(AppEnums.LINKSCANNERTYPE.FILENAME, WindowsApi.GetShortFullPathName(sFileName)));
                        }
                    }
                    // Clearing here, rather than only in finally, also runs when the table failed
                    // to load or was empty.
                    dicFileName.Clear();
                    lstDetectedList.Clear();
                    lstDetected.Clear();
                    lstMftFiles.Clear();
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Scan_FileName()", ex);
            }
            finally
            {
                dicFileName = null;
                lstDetectedList = null;
                lstDetected = null;
                lstMftFiles = null;
            }
        }

        /// <summary>
        /// Scan_FilePath
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_FilePath()
        {
            Dictionary<int, List<string>> dicFilePath = null;
            List<string> lstDetectedList = null;
            List<string> lstDetected = null;
            List<string> lstMftFiles = null;
            try
            {
                if (dicMFTData.Count > 0)
                {
                    dicFilePath = new Dictionary<int, List<string>>();
                    lstDetectedList = new List<string>();
                    lstDetected = new List<string>();
                    lstMftFiles = new List<string>();
                    // Follows the same flow as Scan_FileName, but uses the FilesPath table and a
                    // FilePathScan stage object.
                    if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<String>>>(ref dicFilePath, cEnumsAll.eDatabaseUpdateTables.FilesPath))
                    {
                        if (dicFilePath.Count > 0)
                        {
                            oSignatureStage = new FilePathScan { oScanner = this, lstDetectedList = lstDetectedList, dicFilePath = dicFilePath };
                            dicFilePath.All((dict) => SignatureScanner_FilePath(dict));

                            if (bIsScanStop) { return; }

                            dicMFTData.All((dict) => AddMFTData(dict, ref lstMftFiles));
                            
                            // File-path hits are matched against the same flattened list that
                            // Scan_FileName builds, using ordinal, case-sensitive equality.
                            lstDetected = lstMftFiles.Intersect(lstDetectedList).ToList();
                            lstDetected.RemoveAll(sFileLoop => !IsValidToDelete(sFileLoop));
                            //free memory, no other use
                            lstMftFiles.Clear();
                            lstDetectedList.Clear();
                            MemoryManagement.FlushMemory();
                            // File-path hits are reported as FILEPATH, unlike Scan_FileName's
                            // FILENAME.
                            lstDetected.ForEach(sFilePath => HandleSystemScannedItem(AppEnums.LINKSCANNERTYPE.FILEPATH, WindowsApi.GetShortFullPathName(sFilePath)));
                        }
                    }
                    dicFilePath.Clear();
                    lstDetectedList.Clear();
                    lstDetected.Clear();
                    lstMftFiles.Clear();
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Scan_FilePath()", ex);
            }
            finally
            {
                dicFilePath = null;
                lstDetectedList = null;
                lstDetected = null;
                lstMftFiles = null;
            }
        }

        #region Extra Methods

        /// <summary>
        /// ValidateScanLocations
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateScanLocations()
        {
            try
            {
                // A full system scan keeps the whole map. Any other scan is narrowed to the user
                // profile.
                if (!GlobalObjects.IsFullSystemScan())
                {
                    // The profile path is lowercased, but keys are not changed here. A key
                    // therefore matches only if its casing equals the lowercased profile path.
                    String sPath = GlobalObjects.GetUserProfilePath().ToLower();
                    // The map is rebuilt from the kept entries. Keys come from the old dictionary,
                    // so ToDictionary cannot hit duplicates.
                    dicMFTData = dicMFTData.Where(sMyData => IsPathContains(sMyData.Key, sPath)).ToDictionary((sMyItem => sMyItem.Key), (sMyItem => sMyItem.Value));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ValidateScanLocations()", ex);
            }
        }

        /// <summary>
        /// IsPathContains
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPathContains(String sPath, String sValidatePath)
        {
            Boolean bResult = false;
            try
            {
                // The same suffix is added to both strings before the test. A key equal to the
                // profile path therefore always matches, since each string then contains itself.
                sPath += UtilsASCII.sPathSuffix;
                sValidatePath += UtilsASCII.sPathSuffix;
                // Contains is ordinal and case-sensitive, and it matches the profile path anywhere
                // in the key, not only at its start.
                bResult = sPath.Contains(sValidatePath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ValidateScanLocations()", ex);
            }
            finally
            {
            }
            // Returns false when the test threw, so a failing key is dropped by
            // ValidateScanLocations.
            return bResult;
        }

        #endregion
        
    }
}
