using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base.Data;
using BelbeRio.SecBase;
using BelbeRio.Utility;

namespace BelbeRio.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// The closure (.4) of the signature stage of StartFileSystemScan that runs: the stage's
        /// table and candidate list, which its SignatureScanner_* fills and its reports read.
        /// </summary>
        private object oSignatureStage;

        private bool SignatureScanner_FolderName(KeyValuePair<int, List<string>> X)
        {
            return ((FolderNameScan)oSignatureStage).AddSearchDirectories(X);
        }

        private bool SignatureScanner_FolderPath(KeyValuePair<int, List<string>> X)
        {
            return ((FolderPathScan)oSignatureStage).AddExpandedFolders(X);
        }

        private bool SignatureScanner_FileName(KeyValuePair<int, List<string>> X)
        {
            return ((FileNameScan)oSignatureStage).AddSearchDirectories(X);
        }

        private bool SignatureScanner_FilePath(KeyValuePair<int, List<string>> X)
        {
            return ((FilePathScan)oSignatureStage).AddExpandedFiles(X);
        }

        /// <summary>
        /// Adds the full paths of a folder's files in the file table.
        /// </summary>
        private bool AddMFTData(KeyValuePair<string, List<string>> X, ref List<string> lstMftFiles)
        {
            lstMftFiles.AddRange(CombineStringLists(X.Key, X.Value));
            return true;
        }

        /// <summary>
        /// False for a file or folder on the user's security exclusion list, or inside an excluded
        /// folder.
        /// </summary>
        private bool IsValidToDelete(string sPath)
        {
            try
            {
                return !new[] { eSecScanType.Files, eSecScanType.Folders }.Any(x => GlobalObjects.oSecExclusion.IsItemInExclusion(new ScanResult { secScanType = x, Directory = Path.GetDirectoryName(sPath), FileName = Path.GetFileName(sPath) }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.IsValidToDelete", ex);
                return true;
            }
        }

        /// <summary>
        /// Reports a hit of the stage that runs: a folder (DIRECTORYNAME) with the files under it,
        /// or a file.
        /// </summary>
        private void HandleSystemScannedItem(AppEnums.LINKSCANNERTYPE oType, string sPath)
        {
            try
            {
                switch (oSignatureStage)
                {
                    case FolderNameScan oFolderNameScan:
                        oFolderNameScan.ScanFolder(sPath);
                        break;
                    case FolderPathScan oFolderPathScan:
                        oFolderPathScan.ScanFolder(sPath);
                        break;
                    case FileNameScan oFileNameScan:
                        oFileNameScan.ScanFile(sPath);
                        break;
                    case FilePathScan oFilePathScan:
                        oFilePathScan.ScanFile(sPath);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.HandleSystemScannedItem " + oType, ex);
            }
        }

        private sealed partial class FilePathScan
        {
            /// <summary>
            /// As FileNameScan.ScanFile, with the id of the entry that lists the file's expanded
            /// path.
            /// </summary>
            internal void ScanFile(string sFile)
            {
                try
                {
                    if (oScanner.bIsScanStop)
                    {
                        return;
                    }

                    oScanner.DisplayScanedItem(sFile);
                    int nMalwareId = dicFilePath.FirstOrDefault(X => X.Value.Select(Y => Environment.ExpandEnvironmentVariables(Y).ToLower()).Contains(sFile.ToLower())).Key;
                    oScanner.Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files, eBaseSections.Security_Filefolder, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.FileFolderCookies, cEnumsAll.eDatabaseUpdateTables.FilesPath, nMalwareId, sFile, oScanner.GetFileMd5Hash(sFile));
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("cFileSysteScanner.FilePathScan.ScanFile", ex);
                }
            }
        }

        /// <summary>
        /// The id of the StartupTask signature that names the startup entry (ignoring case), else
        /// of the infected folder (GetInfectedStartupFolders) that holds it; null when none does.
        /// </summary>
        private int? GetStartupMalwareId(StartupManager.cStartupItem oItem, Dictionary<int, List<string>> dicStartupItems, Dictionary<int, List<string>> dicStartupFolders)
        {
            try
            {
                KeyValuePair<int, List<string>> oMatch = dicStartupItems.FirstOrDefault(x => x.Value.Any(y => string.Equals(y, oItem.Name, StringComparison.OrdinalIgnoreCase)));
                if (oMatch.Value == null)
                    oMatch = dicStartupFolders.FirstOrDefault(x => x.Value.Any(y => string.Equals(y, oItem.DirPath, StringComparison.OrdinalIgnoreCase)));
                return oMatch.Value == null ? (int?)null : oMatch.Key;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetStartupMalwareId", ex);
                return null;
            }
        }

        #region Data and handlers of the checks of .5

        private Dictionary<int, List<string>> GetStartupItems()
        {
            Dictionary<int, List<string>> dicItems = new Dictionary<int, List<string>>();
            oInstallUpdate.DeSerializeDataFromFile(ref dicItems, cEnumsAll.eDatabaseUpdateTables.StartupTask);
            return dicItems;
        }

        private Dictionary<int, List<string>> GetServices()
        {
            Dictionary<int, List<string>> dicServices = new Dictionary<int, List<string>>();
            oInstallUpdate.DeSerializeDataFromFile(ref dicServices, cEnumsAll.eDatabaseUpdateTables.Services);
            return dicServices;
        }

        private List<cServiceController> GetServices_WMI()
        {
            return cServiceController.GetServices().ToList();
        }

        private Dictionary<int, List<long>> GetAllMD5CRCFromDatabase()
        {
            Dictionary<int, List<long>> dicMd5CRC = new Dictionary<int, List<long>>();
            oInstallUpdate.DeSerializeDataFromFile(ref dicMd5CRC, cEnumsAll.eDatabaseUpdateTables.Md5Hash);
            return dicMd5CRC;
        }

        /// <summary>
        /// The listed file paths (FilesPath), expanded.
        /// </summary>
        private Dictionary<int, List<string>> GetWhiteListedPathForCheckDesktop()
        {
            Dictionary<int, List<string>> dicPaths = new Dictionary<int, List<string>>();
            oInstallUpdate.DeSerializeDataFromFile(ref dicPaths, cEnumsAll.eDatabaseUpdateTables.FilesPath);
            return dicPaths.ToDictionary(x => x.Key, x => x.Value.Select(Environment.ExpandEnvironmentVariables).ToList());
        }

        /// <summary>
        /// The file table of the system drive, limited to the user profile unless the scan is a
        /// full one.
        /// </summary>
        private Dictionary<string, List<string>> GetPathsToScan()
        {
            FillScanLocationData();
            ValidateScanLocations();
            return dicMFTData;
        }

        private List<string> GetStartupPath()
        {
            return cFileSystemHelper.GetSearchDirectoryList();
        }

        /// <summary>
        /// The hosts files to check per malware id; no signature table lists them yet.
        /// </summary>
        private Dictionary<int, List<string>> GetHostFilesToWhiteProcess()
        {
            return new Dictionary<int, List<string>>();
        }

        /// <summary>
        /// The known-bad checksums of hosts files; no signature table lists them yet.
        /// </summary>
        private Dictionary<int, List<long>> GetAllHostFilesList()
        {
            return new Dictionary<int, List<long>>();
        }

        private void ForEach<T>(IEnumerable<T> lsItems, Action<T> OnItem)
        {
            foreach (T oItem in lsItems)
                OnItem(oItem);
        }

        private void IfAny<T>(List<T> lsItems, Action<T> OnItem)
        {
            if (lsItems.Count > 0)
                lsItems.ForEach(OnItem);
        }

        /// <summary>
        /// The hijack entries of a browser (history, home and search pages) are not read yet:
        /// GetFoh*URLs give none, and the handlers store nothing.
        /// </summary>
        private List<cBrowserSettingsDetails> GetFohChromeURLs(string sPath, string sUserName)
        {
            return new List<cBrowserSettingsDetails>();
        }

        private List<cBrowserSettingsDetails> GetFohOperaURLs(string sPath)
        {
            return new List<cBrowserSettingsDetails>();
        }

        private List<cBrowserSettingsDetails> GetFohMSieURLs()
        {
            return new List<cBrowserSettingsDetails>();
        }

        private void ScanGoogleSettings(string sUserName, List<cBrowserSettingsDetails> lsUrls)
        {
        }

        private void ScanOperaSettings(string sUserName, List<cBrowserSettingsDetails> lsUrls)
        {
        }

        private void ScanInternetExplorerSettings(string sUserName, List<cBrowserSettingsDetails> lsUrls)
        {
        }

        private void HijackedURLs_DB_Add(List<cBrowserSettingsDetails> lsUrls, eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType)
        {
        }

        #endregion
    }
}
