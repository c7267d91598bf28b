/*
 * Matches signature entries against files and folders and records each hit through the owning
 * scanner. SearchBrowserSettingsFile reads one file as lowercase text and checks every
 * browser-settings entry's search text against it, choosing the 64-bit or 32-bit text by platform.
 * The nested helper classes share nothing among themselves. Each holds the scanner and a signature
 * dictionary keyed by malware id, and its Add methods fill path lists. Their ScanFolder and
 * ScanFile methods store a result for a matched item, and the folder scans also store one for each
 * file that dicMFTData lists under the folder. Each step checks bIsScanStop and logs exceptions
 * instead of throwing them.
 */
using BelbeRio.Repository;
using BelbeRio.SecBase;
using BelbeRio.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BelbeRio.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// The whole file is lowercased before matching, and Contains compares ordinally with case,
        /// so only lowercase search texts can match: a file holding "Start=Foo" yields "start=foo",
        /// which matches "foo" but not "Foo". Nothing happens if the file does not exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SearchBrowserSettingsFile(string sFilePath, List<cBrowserSettingsDetails> lstSearchData)
        {
            cBrowserSettings oBrowserSettings = null;
            try
            {
                if (BelbeRio.Utility.cFileSystemHelper.FileExists(sFilePath))
                {
                    oBrowserSettings = new cBrowserSettings
                    {
                        sFilePath = sFilePath
                    };
                    // The entire file is loaded into memory at once; a read failure ends the
                    // method in the outer catch, which logs it.
                    string sAllText = File.ReadAllText(sFilePath).ToLower();
                    lstSearchData.ForEach(delegate (cBrowserSettingsDetails X)
                    {
                        // Errors are swallowed per entry, so an entry whose search object is null
                        // simply fails here and the remaining entries are still tested.
                        try
                        {
                            // ForEach cannot be broken out of, so after a stop request each
                            // remaining entry returns at once without testing.
                            if (bIsScanStop)
                            {
                                return;
                            }

                            bool bRemove = false;
                            // cStaticData.is64bit picks which of the entry's two search texts is
                            // used; the other is ignored for this run.
                            if (cStaticData.is64bit)
                            {
                                bRemove = X.sSearch.Text.Equals(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(387618));
                                if (sAllText.to_s().Contains(X.sSearch.Text))
                                {
                                    // Every hit adds the entry with a count of 1 and an empty
                                    // string, so an entry appearing several times in the file is
                                    // still added once per call.
                                    oBrowserSettings.Add(X, 1, "");
                                }
                            }
                            else
                            {
                                bRemove = X.sSearch32.Text.Equals(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(387686));
                                if (sAllText.to_s().Contains(X.sSearch32.Text))
                                {
                                    oBrowserSettings.Add(X, 1, "");
                                }
                            }
                            if (bRemove)
                            {
                                return;
                            }

                        }
                        catch { }
                    });
                    // FlushMemory runs only when the file existed and was read, after all entries
                    // have been tested.
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(379826), ex);
            }
            finally
            {
                oBrowserSettings = null;
            }
        }

        /// <summary>
        /// Holds the state for matching folders by name. The caller must assign all three public
        /// fields before any method runs, since none are checked for null.
        /// </summary>
        private sealed class FolderNameScan
        {
            public List<string> lstDetectedList;

            public cFileSysteScanner oScanner;

            public Dictionary<int, List<string>> dicFolderName;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool AddSearchDirectories(KeyValuePair<int, List<string>> X)
            {
                // Returns true every time, so an All call over the dictionary visits every pair
                // instead of stopping early.
                lstDetectedList.AddRange(oScanner.CombineTwoLists(BelbeRio.Utility.cFileSystemHelper.GetSearchDirectoryList(), X.Value));
                return true;
            }


            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ScanFolder(string sDir)
            {
                try
                {
                    if (oScanner.bIsScanStop)
                    {
                        return;
                    }

                    // The folder is shown as scanned even if it turns out to have no listed files
                    // and nothing is stored.
                    oScanner.DisplayScanedItem(sDir);
                    // A folder counts as found only if the dicMFTData keys that IsContainDirectory
                    // accepts for sDir list at least one file in total; for example keys with 0
                    // and 3 files sum to 3 and the folder is stored, while no matching keys sum to
                    // 0 and nothing is recorded.
                    if ((from X in oScanner.dicMFTData
                            where oScanner.IsContainDirectory(X.Key, sDir)
                            select X).Sum((KeyValuePair<string, List<string>> X) => X.Value.Count()) > 0)
                    {
                        // If no entry holds the folder's name, FirstOrDefault yields a default
                        // pair and the id becomes 0. If several entries hold the name, the first
                        // one in dictionary order wins. Names match ignoring case (the paths are lowercase).
                        int nMalwareId = dicFolderName.FirstOrDefault((KeyValuePair<int, List<string>> X) => X.Value.Contains(Path.GetFileName(sDir), StringComparer.OrdinalIgnoreCase)).Key;
                        // One MD5 is computed from sDir and reused for the folder record and for
                        // every file record below.
                        string sMd5 = ControlExtensions.GetMD5HashResult(sDir);
                        // The folder itself is stored first as a Folder item in the FolderNames
                        // table, before any of its files.
                        oScanner.Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Folders, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.Folder, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FolderNames, nMalwareId, sDir, sMd5);
                        (from X in oScanner.dicMFTData
                            where oScanner.IsContainDirectory(X.Key, sDir)
                            select X).All(delegate (KeyValuePair<string, List<string>> sDirFile)
                        {
                            try
                            {
                                // Returning false makes All stop visiting further directories, so
                                // a stop request ends the walk at the next directory.
                                if (oScanner.bIsScanStop)
                                {
                                    return false;
                                }

                                sDirFile.Value.ForEach(delegate (string sFile)
                                {
                                    try
                                    {
                                        if (oScanner.bIsScanStop)
                                        {
                                            return;
                                        }

                                        // Each file is stored as a File item carrying the folder's
                                        // malware id and MD5, not values of its own; its path is
                                        // built by formatting the directory key with the file
                                        // name.
                                        oScanner.Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Folders, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FolderNames, nMalwareId, string.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(137534), sDirFile.Key, sFile), sMd5);
                                    }
                                    catch (Exception exFile)
                                    {
                                        GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(388520), exFile);
                                    }
                                });
                            }
                            catch (Exception exDir)
                            {
                                // A failure in one directory is logged and true is still returned,
                                // so the remaining directories are processed.
                                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(388390), exDir);
                            }

                            return true;
                        });
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(388296), ex);
                }
            }
        }

        /// <summary>
        /// Holds the state for matching folders by full path; as with the name scan, all public
        /// fields must be set by the caller first.
        /// </summary>
        private sealed class FolderPathScan
        {
            public List<string> lstDetectedList;

            public cFileSysteScanner oScanner;

            public Dictionary<int, List<string>> dicFolderPath;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool AddExpandedFolders(KeyValuePair<int, List<string>> X)
            {
                // Environment variables are expanded and the result lowercased, so an entry such
                // as "%TEMP%\abc" becomes the expanded lowercase path that is compared against
                // scanned directories.
                lstDetectedList.AddRange(from Y in X.Value
                                         select Environment.ExpandEnvironmentVariables(Y).ToLower());
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ScanFolder(string sDir)
            {
                try
                {
                    if (oScanner.bIsScanStop)
                    {
                        return;
                    }

                    oScanner.DisplayScanedItem(sDir);
                    if ((from X in oScanner.dicMFTData
                            where oScanner.IsContainDirectory(X.Key, sDir)
                            select X).Sum((KeyValuePair<string, List<string>> X) => X.Value.Count()) > 0)
                    {
                        // Each signature path is expanded and lowercased again here and compared
                        // to sDir exactly, so sDir must already be lowercase; if no entry matches,
                        // or several do, the id is 0 or the first match in dictionary order.
                        int nMalwareId = dicFolderPath.FirstOrDefault((KeyValuePair<int, List<string>> X) => (from Y in X.Value
                                                                                                              select Environment.ExpandEnvironmentVariables(Y).ToLower()).Contains(sDir)).Key;
                        string sMd5 = ControlExtensions.GetMD5HashResult(sDir);
                        // Same storage as the name scan, except results go to the FoldersPath
                        // table.
                        oScanner.Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Folders, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.Folder, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FoldersPath, nMalwareId, sDir, sMd5);
                        (from X in oScanner.dicMFTData
                            where oScanner.IsContainDirectory(X.Key, sDir)
                            select X).All(delegate (KeyValuePair<string, List<string>> sDirFile)
                        {
                            try
                            {
                                if (oScanner.bIsScanStop)
                                {
                                    return false;
                                }

                                sDirFile.Value.ForEach(delegate (string sFile)
                                {
                                    try
                                    {
                                        if (oScanner.bIsScanStop)
                                        {
                                            return;
                                        }

                                        oScanner.Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Folders, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FoldersPath, nMalwareId, string.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(137534), sDirFile.Key, sFile), sMd5);
                                    }
                                    catch (Exception exFile)
                                    {
                                        GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(388904), exFile);
                                    }
                                });
                            }
                            catch (Exception exDir)
                            {
                                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(388774), exDir);
                            }

                            return true;
                        });
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(388660), ex);
                }
            }
        }

        /// <summary>
        /// Holds the state for matching individual files by name; lstMftFiles is filled from the
        /// scanner's dicMFTData, one call per directory pair.
        /// </summary>
        private sealed class FileNameScan
        {
            public List<string> lstDetectedList;

            public cFileSysteScanner oScanner;

            public List<string> lstMftFiles;

            public Dictionary<int, List<string>> dicFileName;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool AddSearchDirectories(KeyValuePair<int, List<string>> X)
            {
                lstDetectedList.AddRange(oScanner.CombineTwoLists(BelbeRio.Utility.cFileSystemHelper.GetSearchDirectoryList(), X.Value));
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool AddMftFiles(KeyValuePair<string, List<string>> X)
            {
                // CombineStringLists is given a directory key and its file names, and its results
                // are appended, so the list grows across calls and keeps duplicates.
                lstMftFiles.AddRange(oScanner.CombineStringLists(X.Key, X.Value));
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ScanFile(string sFile)
            {
                try
                {
                    if (oScanner.bIsScanStop)
                    {
                        return;
                    }

                    // Unlike the folder scans, nothing is checked before storing: every file
                    // passed in is displayed and recorded.
                    oScanner.DisplayScanedItem(sFile);
                    // The match uses the bare file name, ignoring case. When
                    // nothing matches, the id defaults to 0.
                    int nMalwareId = dicFileName.FirstOrDefault((KeyValuePair<int, List<string>> X) => X.Value.Contains(Path.GetFileName(sFile), StringComparer.OrdinalIgnoreCase)).Key;
                    // The MD5 here comes from GetFileMd5Hash on the file itself, not from the path
                    // as in the folder scans; a failure there is logged and the file is not
                    // stored.
                    oScanner.Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FileNames, nMalwareId, sFile, oScanner.GetFileMd5Hash(sFile));
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(389044), ex);
                }
            }
        }

        private sealed partial class FilePathScan
        {
            /// <summary>
            /// Holds the state for matching files by full path, mirroring the folder path scan but
            /// with an extra list for files gathered from dicMFTData.
            /// </summary>
            public List<string> lstDetectedList;

            public List<string> lstMftFiles;

            public cFileSysteScanner oScanner;

            public Dictionary<int, List<string>> dicFilePath;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool AddExpandedFiles(KeyValuePair<int, List<string>> X)
            {
                // Signature paths are expanded and lowercased the same way as in FolderPathScan,
                // so any later comparison needs lowercase candidate paths to match.
                lstDetectedList.AddRange(from Y in X.Value
                                         select Environment.ExpandEnvironmentVariables(Y).ToLower());
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool AddMftFiles(KeyValuePair<string, List<string>> X)
            {
                // Returns true every time, so an All call over dicMFTData appends every
                // directory's files; lstMftFiles must already exist.
                lstMftFiles.AddRange(oScanner.CombineStringLists(X.Key, X.Value));
                return true;
            }
        }
    }
}
