/*
 * Finds files, running services and loaded process modules that match entries of downloaded
 * malware tables, and reports each hit as a security scan result. The file pass takes
 * directory-to-file-name data from dicMFTData and drops directories covered by the two exclusion
 * lists that PrepaireExclusion builds. It then compares a 64-bit CRC of each remaining file with
 * the Md5Hash table, and confirms a hit only when the file starts with an "MZ" header and yields
 * an MD5. The memory pass checks running service names against the Services table and module CRCs
 * against the Md5Hash table. Every hit goes through Store_FileFolder_ScanResult, which hands a
 * filled cSecurityScanResult to MalwareFound with the malware id taken from the table key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BelbeRio.SecBase;
using BelbeRio.Utility;
using System.Runtime.CompilerServices;

namespace BelbeRio.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Rebuilds the two exclusion lists from scratch on every call, so it must run before
        /// IsDirectoryForScan reads them; Scan_Md5CRC calls it right after ValidateScanLocations.
        /// The first list holds lowercase absolute folder prefixes, the second holds path fragments
        /// that may appear anywhere in a path. If a step here throws, the exception is logged and
        /// the lists keep whatever entries were added before the failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepaireExclusion()
        {
            try
            {
                // Fresh lists replace any left from an earlier scan, so entries never pile up
                // across calls.
                lstExcludedSystemDirectory = new List<string>();
                lstExcludedDirectoryContains = new List<string>();

                // Each prefix is lowercased and ends with a backslash because IsDirectoryForScan
                // lowercases the directory and tests StartsWith; for example "c:\temp\cache"
                // matches "c:\temp\", while "c:\temp" alone, lacking the trailing separator, does
                // not.
                lstExcludedSystemDirectory.Add(Environment.ExpandEnvironmentVariables(@"%SYSTEMDRIVE%\SAFEZONE~1\").ToLower());
                lstExcludedSystemDirectory.Add(Environment.ExpandEnvironmentVariables(@"%SYSTEMDRIVE%\$Recycle.Bin\").ToLower());
                lstExcludedSystemDirectory.Add(Environment.ExpandEnvironmentVariables(@"%SYSTEMDRIVE%\C-PC.sys\").ToLower());
                lstExcludedSystemDirectory.Add(Environment.ExpandEnvironmentVariables(@"%SYSTEMDRIVE%\tmp\").ToLower());
                lstExcludedSystemDirectory.Add(Environment.ExpandEnvironmentVariables(@"%SYSTEMDRIVE%\Temp\").ToLower());
                lstExcludedSystemDirectory.Add(Environment.ExpandEnvironmentVariables(@"%SYSTEMDRIVE%\OneDriveTemp\").ToLower());

                // Folders of four vendor products under the native Program Files folder, resolved
                // through the shell folder lookup rather than a fixed drive letter.
                lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"BitDefender Antivirus Free\")).ToLower());
                lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"BitDefender Dr\")).ToLower());
                lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"BitDefender Internet Security\")).ToLower());
                lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"BitDefender Total Security\")).ToLower());

                // On a 64-bit platform the same four folders are also added under the 32-bit
                // Program Files folder, since either location may hold them.
                if (BelbeRio.Utility.NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                {
                    lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"BitDefender Antivirus Free\")).ToLower());
                    lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"BitDefender Dr\")).ToLower());
                    lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"BitDefender Internet Security\")).ToLower());
                    lstExcludedSystemDirectory.Add((Path.Combine(BelbeRio.Utility.NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"BitDefender Total Security\")).ToLower());
                }


                // These fragments are wrapped in backslashes so they match only whole path
                // segments; "\Windows NT\" matches "c:\program files\windows nt\x" but not a
                // folder named "windows ntfs". IsDirectoryForScan lowers both sides before
                // comparing, so the mixed case here does not matter.
                lstExcludedDirectoryContains.Add(@"\Microsoft Shared\");
                lstExcludedDirectoryContains.Add(@"\Windows Media Player\");
                lstExcludedDirectoryContains.Add(@"\Windows NT\");
                lstExcludedDirectoryContains.Add(@"\Windows Photo Viewer\");
                lstExcludedDirectoryContains.Add(@"\Windows Portable Devices\");
                lstExcludedDirectoryContains.Add(@"\Windows Security\");
                lstExcludedDirectoryContains.Add(@"\WindowsApps\");
                lstExcludedDirectoryContains.Add(@"\WindowsPowerShell\");

                // The remaining fragments are matched the same way; "\temp\bdvm\" spans two
                // segments and only matches that nested pair.
                lstExcludedDirectoryContains.Add(@"\BDRV\");
                lstExcludedDirectoryContains.Add(@"\CalvoLin\");
                lstExcludedDirectoryContains.Add(@"\CalvoLinInstaller\");
                lstExcludedDirectoryContains.Add(@"\InstallSetup\");
                lstExcludedDirectoryContains.Add(@"\Native\");
                lstExcludedDirectoryContains.Add(@"\Setup.exe\");
                lstExcludedDirectoryContains.Add(@"\temp\bdvm\");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_Scanner_Excluded_Method", ex);
            }
        }

        /// <summary>
        /// Decides whether the files of one directory enter the file scan. Returns false for a
        /// directory that does not exist, one that begins with any prefix from the first exclusion
        /// list, or one that contains any fragment from the second list; otherwise true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDirectoryForScan(string sDirectory)
        {
            bool bIsValidScanDirectory = true;
            try
            {
                // A missing directory is never scanned, so the exclusion lists are not consulted
                // for it.
                if (cFileSystemHelper.DirectoryExists(sDirectory))
                {
                    // The prefix test runs first; the fragment test is reached only when no prefix
                    // matched, and either match alone excludes the directory.
                    if (lstExcludedSystemDirectory.Where(sPath => sDirectory.ToLower().StartsWith(sPath)).ToList().Count > 0)
                    {
                        bIsValidScanDirectory = false;
                    }
                    else if (lstExcludedDirectoryContains.Where(sPath => sDirectory.ToLower().Contains(sPath.ToLower())).ToList().Count > 0)
                    {
                        bIsValidScanDirectory = false;
                    }
                }
                else
                {
                    bIsValidScanDirectory = false;
                }
            }
            catch (Exception ex)
            {
                // On any failure, such as the exclusion lists not yet built, the error is logged
                // and the directory is still treated as scannable, so an error widens the scan
                // instead of skipping folders.
                GlobalObjects.AppLogger.LogException("Security_Scanner_Is_Directory_For_Scan_Method", ex);
                bIsValidScanDirectory = true;
            }
            return bIsValidScanDirectory;
        }

        /// <summary>
        /// Returns the lowercase hex MD5 of a file, or an empty string when the file is missing,
        /// too large, not hashed or unreadable. bIsScan is only ever set to true here, never reset,
        /// so a caller must set it to false before each call; Scan_Md5CRC does so before both of
        /// its calls. A true value left over from the caller also forces hashing of a file without
        /// the header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetMd5OfFileToScan(string sFilePath, ref bool bIsScan)
        {
            string sFileMD5Hash = String.Empty;
            try
            {
                if (cFileSystemHelper.FileExists(sFilePath))
                {
                    using (FileStream fStream = new FileStream(sFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The size limit is strict: a file of exactly MAX_FILE_SIZE_TO_SCAN bytes
                        // is skipped here, while GetFileMd5Hash accepts it.
                        if (fStream.Length < GlobalObjects.MAX_FILE_SIZE_TO_SCAN)
                        {
                            // Reads the first two bytes; a file shorter than two bytes leaves
                            // zeros in the buffer and cannot pass the header test.
                            byte[] aBuffer = new byte[2];
                            fStream.Read(aBuffer, 0, 2);
                            // Executable images begin with the ASCII bytes "MZ"; lowercasing first
                            // means "mz", "Mz" and "MZ" all count, and only such files are hashed
                            // unless the flag was already true.
                            if(Encoding.ASCII.GetString(aBuffer).ToLower().Equals("mz"))
                            {
                                bIsScan = true;
                            }

                            if (bIsScan)
                            {
                                // The header read moved the position to byte 2, so the stream is
                                // rewound to hash the whole file from its start.
                                fStream.Seek(0, SeekOrigin.Begin);
                                using (var alg = new MD5CryptoServiceProvider())
                                {
                                    byte[] hash = alg.ComputeHash(fStream);
                                    fStream.Close();
                                    // Each of the 16 hash bytes becomes two lowercase hex digits,
                                    // giving 32 characters; a byte of 0x0A becomes "0a", so
                                    // leading zeros are kept.
                                    StringBuilder s = new StringBuilder(33);
                                    for (int i = 0; i < hash.Length; i++)
                                    {
                                        s.Append(hash[i].ToString("x2"));
                                    }
                                    hash = null;
                                    sFileMD5Hash = s.ToString();
                                }
                            }
                        }
                        fStream.Close();
                    }
                }
                // Both the normal path and the catch return the value built so far, which is empty
                // unless hashing completed.
                return sFileMD5Hash;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_Scanner_Get_Md5_Of_File_Scan_Method", ex);
                return sFileMD5Hash;
            }
        }

        /// <summary>
        /// Runs the file pass: loads the Md5Hash table (malware id to list of CRC values), collects
        /// candidate file paths from dicMFTData, and reports each file whose CRC is in the table,
        /// has an MZ header and gives an MD5. Nothing is scanned when dicMFTData is empty or the
        /// table fails to load or is empty. The finally block releases the large lists and writes
        /// the end log entry on every exit, early returns included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_Md5CRC()
        {
            Dictionary<int, List<long>> dicMd5CRC = null;
            List<long> lstDetectedList = null;
            List<string> lstAllFiles = null;
            List<string> lstAllCompressFile = null;
            List<cFileWithPeExt> lstAllPeFiles = null;

            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(("Scanning started for Md5 CRC " + System.DateTime.Now.ToString()));
                bool bIsScanCancel = false;
                bool bIsNeedTempDirCleanup = false;
                
                // dicMFTData maps a directory to the names of files in it; with no entries there
                // is nothing to scan.
                if (dicMFTData.Count > 0)
                {
                    dicMd5CRC = new Dictionary<int, List<long>>();
                    long nCRC = 0;
                    // Exclusion lists are built only after the table has loaded with at least one
                    // entry, and before the directory filtering below that depends on them.
                    if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<long>>>(ref dicMd5CRC, cEnumsAll.eDatabaseUpdateTables.Md5Hash) && dicMd5CRC.Count > 0)
                    {
                        ValidateScanLocations();
                        PrepaireExclusion();

                        lstAllFiles = new List<string>();
                        lstAllCompressFile = new List<string>();
                        lstAllPeFiles = new List<cFileWithPeExt>();

                        // All ids' CRC values are flattened into one list so membership can be
                        // tested without knowing the id; the id is looked up afterwards only for a
                        // hit.
                        lstDetectedList = new List<long>();
                        dicMd5CRC.All(dir =>
                            {
                                return dir.Value.All(crc =>
                                {
                                    lstDetectedList.Add(crc);
                                    return true;
                                });
                            });

                        // Sorting leaves membership unchanged; the list is searched with Contains
                        // below.
                        lstDetectedList.Sort();

                        string sPath = "";
                        List<string> lstFolderFiles = null;
                        // Enumerable.All stops at the first false returned by the lambda, which is
                        // how a cancel ends the walk over directories; an error in one directory
                        // is logged and the walk goes on.
                        dicMFTData.All(dir =>
                            {
                                try
                                {
                                    // Both branches produce the same full paths by joining the
                                    // directory key with each file name; only directories that
                                    // pass IsDirectoryForScan contribute files.
                                    if (IsDirectoryForScan(dir.Key))
                                    {
                                        if (GlobalObjects.GENERAL_SETTINGS.ScanType == cEnumsAll.eScanType.DeepScan)
                                        {
                                            sPath = dir.Key;
                                            lstFolderFiles = dir.Value.Select(x => Path.Combine(sPath, x)).ToList();
                                            lstAllFiles.AddRange(lstFolderFiles);
                                        }
                                        else
                                        {
                                            lstAllFiles.AddRange(dir.Value.Select(x => Path.Combine(dir.Key, x)));
                                        }
                                    }

                                    if (bIsScanCancel)
                                    {
                                        return false;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Security_Scanner_Directory_Scan", ex);
                                }
                                return true;
                            });

                        if (bIsScanCancel)
                        {
                            return;
                        }

                        // When compressed files are to be scanned, paths ending in ".zip" or
                        // ".rar" (case-sensitive) are moved out of the main list into
                        // lstAllCompressFile, so the CRC pass below never sees them.
                        if (GlobalObjects.GENERAL_SETTINGS.ScanCompressFile)
                        {
                            lstAllCompressFile.AddRange((lstAllFiles.Where(p => p.EndsWith(".zip") || p.EndsWith(".rar"))));
                            // Except also removes duplicate paths from the remaining list, since
                            // it returns distinct elements.
                            lstAllFiles = lstAllFiles.Except(lstAllCompressFile).ToList();
                        }
                        //Memory Release
                        MemoryManagement.FlushMemory();
                        bool bIsScan = false;
                        string sMd5 = "";

                        // Per-file check, in order: path length under MAX_FILE_LENGTH_TO_SCAN, CRC
                        // of the content found in the table, then the MD5 and header test through
                        // GetMd5OfFileToScan. An exception for one file is logged and the loop
                        // goes on, since the lambda returns true.
                        lstAllFiles.All(file =>
                        {
                            try
                            {
                                // A PathTooLongException for a path is caught below and the path
                                // is queued in lstAllPeFiles with "*" as its second value, for the
                                // second pass after this loop.
                                if (!lstExcludedDirectoryContains.Contains(Path.GetDirectoryName(file).ToLower()))
                                {
                                    // This limit is on the number of characters in the path, not
                                    // on the file size; the size limit is applied inside
                                    // GetMd5OfFileToScan.
                                    if (file.Length < GlobalObjects.MAX_FILE_LENGTH_TO_SCAN)
                                    {
                                        if (lstDetectedList.Contains(ControlExtensions.GetCrcInt64OfFile(file)))
                                        {
                                            // The CRC was found in the flattened list, so some
                                            // table entry contains it and FirstOrDefault yields
                                            // that entry's id; when several ids share a CRC, the
                                            // first in dictionary order wins.
                                            int nMalwareId = dicMd5CRC.FirstOrDefault(x => x.Value.Contains(ControlExtensions.GetCrcInt64OfFile(file))).Key;
                                            // Reset before each call because GetMd5OfFileToScan
                                            // only ever raises the flag.
                                            bIsScan = false;
                                            sMd5 = GetMd5OfFileToScan(file, ref bIsScan);
                                            // A CRC hit alone is not reported: the file must also
                                            // start with "MZ" and hash successfully.
                                            if (!String.IsNullOrEmpty(sMd5) && bIsScan)
                                            {
                                                DisplayScanedItem(file);
                                                Store_FileFolder_ScanResult(eSubTypes.Sec_Md5CRC, SecBase.eSecScanType.Md5CRC, eBaseSections.Security_Md5Hash, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Md5Crc, cEnumsAll.eDatabaseUpdateTables.Md5Hash, nMalwareId, file, sMd5);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (PathTooLongException ex) { lstAllPeFiles.Add(new cFileWithPeExt(file, "*")); }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("Security_Scanner_Files_CRC_Calculate", ex);
                            }
                            return true;
                        });

                        GlobalObjects.AppLogger.WriteLogVerbose("Total peFiles : " + lstAllPeFiles.Count().ToString());
                        int nMemoryFlushCount = 0;
                        if (lstAllPeFiles.Count > 0)
                        {
                            // Second pass over paths queued after a PathTooLongException: only
                            // names ending in ".exe" are hashed, and here the CRC is taken of the
                            // MD5 hex string instead of the file content before it is looked up in
                            // the same flattened list.
                            lstAllPeFiles.All(file =>
                            {
                                try
                                {
                                    if (!lstExcludedDirectoryContains.Contains(Path.GetDirectoryName(file.sFilePath).ToLower()))
                                    {
                                        if (file.sFilePath.ToLower().EndsWith(".exe"))
                                        {
                                            {
                                                bIsScan = false;
                                                sMd5 = GetMd5OfFileToScan(file.sFilePath, ref bIsScan);
                                                if (!String.IsNullOrEmpty(sMd5) && bIsScan)
                                                {
                                                    // The lookup value is the CRC of the 32-character
                                                    // MD5 text, so it matches only table values that
                                                    // were computed the same way.
                                                    if (lstDetectedList.Contains(sMd5.GetCrcInt64OfString()))
                                                    {
                                                        int nMalwareId = dicMd5CRC.FirstOrDefault(x => x.Value.Contains(sMd5.GetCrcInt64OfString())).Key;
                                                        DisplayScanedItem(file.sFilePath);
                                                        Store_FileFolder_ScanResult(eSubTypes.Sec_Md5CRC, SecBase.eSecScanType.Md5CRC,
                                                                                        eBaseSections.Security_Md5Hash, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Md5Crc, cEnumsAll.eDatabaseUpdateTables.Md5Hash,
                                                                                        nMalwareId,
                                                                                        file.sFilePath, sMd5);
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Security_Scanner_Files_CRC_Calculate", ex);
                                }

                                // Every 1000 queued paths, skipped ones included,
                                // MemoryManagement.FlushMemory is called to release memory during
                                // long runs.
                                nMemoryFlushCount++;
                                if (nMemoryFlushCount % 1000 == 0)
                                {
                                    MemoryManagement.FlushMemory();
                                }

                                return true;
                            });
                        }

                        //Memory Release
                        lstAllFiles.Clear();
                        // The main path list is cleared before flushing; lstAllCompressFile is
                        // kept only for its count, which is logged below.
                        MemoryManagement.FlushMemory();

                        if (bIsScanCancel)
                        {
                            return;
                        }

                        GlobalObjects.AppLogger.WriteLogVerbose("LstAllCompressFile : " + lstAllCompressFile.Count().ToString());
                    }
                    // The extraction folder is deleted, and LowDiskSpaceFound invoked if set, only when the
                    // cleanup flag was raised.
                    if (bIsNeedTempDirCleanup)
                    {
                        cFileSystemHelper.DeleteDirectoryRecursive(GlobalObjects.TempPathForExtractCompressFile());
                        if (LowDiskSpaceFound != null) { LowDiskSpaceFound(); }
                    }
                    // Reached also when the table failed to load, because dicMd5CRC was created
                    // before the load attempt and is therefore not null.
                    dicMd5CRC.Clear();
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_Scanner_Files_CRC_Calculate", ex);
            }
            finally
            {
                // Clearing the locals drops the scan's large lists before the final flush; this
                // runs on every exit path, including the early returns and a caught exception.
                dicMd5CRC = null;
                lstDetectedList = null;
                lstAllFiles = null;
                lstAllCompressFile = null;
                MemoryManagement.FlushMemory();
                GlobalObjects.AppLogger.WriteLogVerbose(("Scanning End for Md5 CRC " + System.DateTime.Now.ToString()));
            }
        }
        
        /// <summary>
        /// Builds a new list of each name of lstSecond under each folder of lstFirst, lowercase;
        /// the input lists are not modified.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> CombineTwoLists(List<string> lstFirst, List<string> lstSecond)
        {
            List<string> lstResult = null;
            try
            {
                lstResult = new List<string>();
                // Every directory of lstFirst is paired with every name of lstSecond, so two
                // folders and three names give six paths, grouped by folder in the order of
                // lstFirst.
                lstFirst.All(dir =>
                    {
                        lstResult.AddRange(lstSecond.Select(name => Path.Combine(dir, name).ToLower()));
                        return true;
                    });

                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Combine_TwoList_Method", ex);
                return lstResult;
            }
            finally
            {
                // The return value was evaluated before this finally block runs, so the caller
                // still receives the list; only the local reference is cleared. On an exception
                // the caller gets the paths built up to that point.
                lstResult = null;
            }
        }

        /// <summary>
        /// Joins one folder with each name of lstSecond, keeping the names' case and order; an
        /// exception midway returns the part built so far, and the finally block only clears the
        /// local reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> CombineStringLists(string sFirst, List<string> lstSecond)
        {
            List<string> lstResult = null;
            try
            {
                lstResult = new List<string>();
                 
                lstSecond.All(file =>
                    {
                        lstResult.Add(Path.Combine(sFirst,file));
                        return true;
                    });

                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_Scanner_CombineStringLists_Method", ex);
                return lstResult;
            }
            finally
            {
                lstResult = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsContainDirectory(string sSource, string sCompaire)
        {
            bool bIsContain = false;
            try
            {
                // A backslash is appended to both paths so that only whole folder names match:
                // "c:\data\x" becomes "c:\data\x\" and contains "c:\data\", while "c:\database\x\"
                // does not. Equal paths also match.
                sSource += "\\";
                sCompaire += "\\";

                // string.Contains compares ordinally, so the test is case-sensitive and callers
                // must pass both paths in the same case.
                if (sSource.Contains(sCompaire))
                {
                    bIsContain = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_Scanner_Is_Contain_Directory_Method", ex);
                return bIsContain;
            }
            return bIsContain;
        }

        /// <summary>
        /// Returns the MD5 from ControlExtensions.GetMD5HashResult for a file that exists and is at
        /// most MAX_FILE_SIZE_TO_SCAN bytes, otherwise an empty string; unlike GetMd5OfFileToScan
        /// it does not require an MZ header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFileMd5Hash(string sFilePath)
        {
            string sMd5 = "";
            try
            {
                if (cFileSystemHelper.FileExists(sFilePath))
                {
                    FileInfo fInfo = new FileInfo(sFilePath);
                    // Inclusive limit, so a file of exactly the maximum size is still hashed here.
                    if (fInfo.Length <= GlobalObjects.MAX_FILE_SIZE_TO_SCAN)
                    {
                        sMd5 = ControlExtensions.GetMD5HashResult(sFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_Scanner_Get_File_Md5_Hash_Method", ex);
            }
            return sMd5;
        }

        /// <summary>
        /// Packs the classification values for one detected item into a cSecurityScanResult and
        /// hands it to MalwareFound with the malware id; a failure is logged and not passed on to
        /// the caller, so one bad result does not stop a scan loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Store_FileFolder_ScanResult(eSubTypes oSubTypes, SecBase.eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oSubScanSection, int nMalwareId, string sLocation, string sMD5Hash)
        {
            cSecurityScanResult scanResult = null;
            try
            {
                scanResult = new cSecurityScanResult();
                scanResult.oSubTypes = oSubTypes;
                scanResult.oSecScanType = oSecScanType;
                scanResult.oBaseSections = oBaseSections;
                scanResult.oScanSection = oScanSection;
                scanResult.oSubScanSection = oSubScanSection;
                scanResult.oScanItemType = oScanItemType;
                // The stored location is lowercased, while the display location keeps the original
                // case for showing to the user.
                scanResult.sItemLocation = sLocation.ToLower();
                scanResult.sItemMd5 = sMD5Hash;
                scanResult.sDisplayLocation = sLocation;
                MalwareFound(nMalwareId, scanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Store_ScanResults_Method", ex);
            }
            finally
            {
                scanResult = null;

            }
        }

        /// <summary>
        /// Builds the result for a hit inside an archive: the item location is the archive path,
        /// while the MD5 is taken from the extracted file sFileName, and sGuid and IsCompressFile
        /// mark it as coming from compressed content.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Store_CompressFile_ScanResult(eSubTypes oSubTypes, SecBase.eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oSubScanSection, int nMalwareId, string sCompressFile, string sFileName, string sGuid)
        {
            cSecurityScanResult scanResult = null;
            try
            {
                scanResult = new cSecurityScanResult();
                scanResult.sGuid = sGuid;
                scanResult.oSubTypes = oSubTypes;
                scanResult.oSecScanType = oSecScanType;
                scanResult.oBaseSections = oBaseSections;
                scanResult.oScanSection = oScanSection;
                scanResult.oSubScanSection = oSubScanSection;
                scanResult.oScanItemType = oScanItemType;
                scanResult.sItemLocation = sCompressFile.ToLower();
                scanResult.IsCompressFile = true;
                scanResult.sItemMd5 = GetFileMd5Hash(sFileName);
                // The display text puts the archive path first and the inner file name after
                // "\n\r".
                scanResult.sDisplayLocation = String.Format("Inside File {0}"+"\n\r"+"{1}", sCompressFile, Path.GetFileName(sFileName));
                MalwareFound(nMalwareId, scanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Store_Compress_File_ScanResult_Method", ex);

            }
            finally
            {
                scanResult = null;
            }
        }

        /// <summary>
        /// Scans services before processes; bIsScanStop is checked before each step, so a stop
        /// request raised during the service scan prevents the process scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Scan_SystemMemory()
        {
            try
            {
                if (bIsScanStop) { return; }

                Scan_Services();
                if (bIsScanStop) { return; }

                Scan_Process();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Sec_Md5_SystemMemory_Scanner_Method", ex);
            }
        }

        /// <summary>
        /// Loads the Services table (malware id to service names), then reports each running
        /// service whose name is in it, with the expanded image path as location and the MD5 of
        /// that file when it exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_Services()
        {
            Dictionary<int, List<string>> dicServices = null;
            List<string> lstDetectedList = null;
            List<cServiceController> lstSystemServices = null;
            try
            {
                dicServices = new Dictionary<int, List<string>>();
                lstSystemServices = new List<cServiceController>();
                lstDetectedList = new List<string>();
                // Work is done only when the table loads and has at least one id.
                if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<string>>>(ref dicServices, cEnumsAll.eDatabaseUpdateTables.Services) && dicServices.Count > 0)
                {
                    dicServices.All(malwares =>
                        {
                            return malwares.Value.All(service =>
                            {
                                lstDetectedList.Add(service);
                                return true;
                            });
                        });
                    // This early return skips the Clear calls below, but the finally block still
                    // drops the references.
                    if (bIsScanStop) { return; }

                    lstSystemServices = cServiceController.GetServices().ToList();
                    string sServiceName = "";
                    lstSystemServices.ForEach(service =>
                    {
                        try
                        {
                            // Stopped or paused services are neither displayed nor matched.
                            if (service.Status == cEnumsAll.ServiceControllerStatus.Running)
                            {
                                sServiceName = service.ServiceName;
                                // For a service whose expanded image path contains "svchost.exe",
                                // the name is passed through ExpandEnvironmentVariables; this
                                // changes it only when it holds %variable% references.
                                if (Environment.ExpandEnvironmentVariables(service.ImagePath).Contains("svchost.exe"))
                                {
                                    sServiceName = Environment.ExpandEnvironmentVariables(service.ServiceName);
                                }
                                DisplayScanedItem(sServiceName);

                                // The match is exact and case-sensitive, because List.Contains
                                // uses string equality.
                                if (lstDetectedList.Contains(sServiceName))
                                {
                                    // The id of the first table entry listing this name is used,
                                    // as in the file scan.
                                    int nMalwareId = dicServices.FirstOrDefault(x => x.Value.Contains(sServiceName)).Key;
                                    string sFilePath = Environment.ExpandEnvironmentVariables(service.ImagePath);
                                    string sMd5 = "";
                                    // When the image path is not an existing file the result is
                                    // still stored, with an empty MD5.
                                    if (File.Exists(sFilePath))
                                    {
                                        sMd5 = GetFileMd5Hash(sFilePath);
                                    }
                                    Store_FileFolder_ScanResult(eSubTypes.Sec_Services, SecBase.eSecScanType.Services,
                                                                            eBaseSections.Security_Services, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.SystemMemory, cEnumsAll.eDatabaseUpdateTables.Services,
                                                                            nMalwareId,
                                                                            sFilePath, sMd5);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Sec_Md5_Scan_Process_Loop_Method", ex);
                        }
                    });
                }
                lstSystemServices.Clear();
                lstDetectedList.Clear();
                dicServices.Clear();
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Scan_Services_Method", ex);
            }
            finally
            {
                dicServices = null;
                lstDetectedList = null;
                lstSystemServices = null;
            }
        }

        /// <summary>
        /// Loads the Md5Hash table and compares a 64-bit CRC of each file loaded into running
        /// processes with it; each hit is reported with the file path and its MD5 from
        /// GetFileMd5Hash. Unlike the file pass, no MZ header check or MD5 confirmation gates the
        /// report.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Scan_Process()
        {
            List<long> lstDetectedMd5 = null;
            List<string> lstAllProcessModule = null;
            Dictionary<int, List<long>> dicMalwares = null;
            try
            {
                dicMalwares = new Dictionary<int, List<long>>();
                lstDetectedMd5 = new List<long>();

                lstAllProcessModule = new List<string>();

                // Unlike Scan_Md5CRC there is no Count check, so an empty table just gives an
                // empty list and no module can match.
                if (oInstallUpdate.DeSerializeDataFromFile<Dictionary<int, List<long>>>(ref dicMalwares, cEnumsAll.eDatabaseUpdateTables.Md5Hash))
                {
                    dicMalwares.All(malwares =>
                        {
                            return malwares.Value.All(md5 =>
                            {
                                lstDetectedMd5.Add(md5);
                                return true;
                            });
                        });

                    // Module paths arrive lowercased and, for modules read normally, without
                    // duplicates.
                    lstAllProcessModule = GetAllProcessModules();
                    long nCRC = 0;
                    foreach (var process in lstAllProcessModule)
                    {
                        try
                        {
                            if (File.Exists(process))
                            {
                                // A stop request ends the method at the next existing file; the
                                // finally block still runs and clears the locals.
                                if (bIsScanStop) { return; }
                                DisplayScanedItem(process);
                                // The CRC is taken of the module file on disk, not of the image in
                                // memory.
                                nCRC = ControlExtensions.GetCrcInt64OfFile(process);
                                if (lstDetectedMd5.Contains(nCRC))
                                {
                                    int nMalwareId = dicMalwares.FirstOrDefault(x => x.Value.Contains(nCRC)).Key;
                                    Store_FileFolder_ScanResult(eSubTypes.Sec_Services, SecBase.eSecScanType.Services,
                                                                        eBaseSections.Security_Services, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.SystemMemory, cEnumsAll.eDatabaseUpdateTables.Process,
                                                                        nMalwareId,
                                                                        process, GetFileMd5Hash(process));

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Sec_Md5_Scan_Process_Loop_Method", ex);
                        }
                    }
                }

                lstDetectedMd5.Clear();
                lstAllProcessModule.Clear();
                dicMalwares.Clear();
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Sec_Md5_Scan_Process_Method", ex);
            }
            finally
            {
                dicMalwares = null;
                lstAllProcessModule = null;
                lstDetectedMd5 = null;
            }
        }

        /// <summary>
        /// Collects the file path of every module loaded in every running process, lowercased. A
        /// process whose module list cannot be read falls back to GetProcessFilePath for the
        /// process image alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> GetAllProcessModules()
        {
            List<string> lstAll = null;
            try
            {
                lstAll = new List<string>();
                string sPath = "";
               
                foreach (var p in Process.GetProcesses())
                {
                    try
                    {
                        
                        // Reading Modules can throw Win32Exception, for example when access to the
                        // process is denied; that case is handled by the catch below.
                        foreach (ProcessModule module in p.Modules)
                        {
                            try
                            {
                                sPath = module.FileName.ToLower();
                                // List.Contains keeps each path once across all processes, so a
                                // library loaded in many processes is scanned a single time.
                                if (!lstAll.Contains(sPath))
                                {
                                    lstAll.Add(sPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("Security_GetProcessModule_Throw_Error_Method", ex);
                            }
                        }                        
                    }
                    catch (Win32Exception)
                    {
                        try
                        {
                            // Fallback for a process whose modules could not be listed; a path
                            // added here skips the duplicate check, and any failure of this
                            // fallback is ignored without logging.
                            if (GetProcessFilePath(p.Handle, p, out sPath))
                            {
                                lstAll.Add(sPath.ToLower());
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Security_GetProcessModule_Throw_Error_Method", ex);
                    }
                    finally
                    {
                        // Each Process object is disposed whether its modules were read or not,
                        // releasing its handle.
                        p.Dispose();
                    }
                }
                return lstAll;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Security_GetProcessModule_Throw_Error_Method", ex);
                return lstAll;
            }
            finally
            {
                // As in the list helpers above, clearing the local in finally does not affect the
                // list already returned.
                lstAll = null;
            }
        }
    }
}
