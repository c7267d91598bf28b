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
        /// The state (FolderNameScan, FolderPathScan, FileNameScan or FilePathScan) of the signature
        /// stage of StartFileSystemScan that runs: the stage's table and candidate list, which its
        /// SignatureScanner_* fills and its reports read.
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

        #region Data and handlers of the threat checks

        /// <summary>
        /// The signature lists of the table per malware id; empty when there are none.
        /// </summary>
        private Dictionary<int, List<string>> GetSignatures(cEnumsAll.eDatabaseUpdateTables oTable)
        {
            return DBHelper.GetSignatures<Dictionary<int, List<string>>>(oTable);
        }

        private Dictionary<int, List<string>> GetStartupItems()
        {
            return GetSignatures(cEnumsAll.eDatabaseUpdateTables.StartupTask);
        }

        private Dictionary<int, List<string>> GetServices()
        {
            return GetSignatures(cEnumsAll.eDatabaseUpdateTables.Services);
        }

        private List<cServiceController> GetServices_WMI()
        {
            return cServiceController.GetServices().ToList();
        }

        private Dictionary<int, List<long>> GetAllMD5CRCFromDatabase()
        {
            return DBHelper.GetSignatures<Dictionary<int, List<long>>>(cEnumsAll.eDatabaseUpdateTables.Md5Hash);
        }

        /// <summary>
        /// The listed file paths (FilesPath), expanded.
        /// </summary>
        private Dictionary<int, List<string>> GetWhiteListedPathForCheckDesktop()
        {
            return GetSignatures(cEnumsAll.eDatabaseUpdateTables.FilesPath).ToDictionary(x => x.Key, x => x.Value.Select(Environment.ExpandEnvironmentVariables).ToList());
        }

        /// <summary>
        /// The file table of the system drive, limited to the user profile unless the scan is a
        /// full one; where the table can't be read, the files found by walking the drive (full
        /// scan) or the user profile.
        /// </summary>
        private Dictionary<string, List<string>> GetPathsToScan()
        {
            try
            {
                dicMFTData = new Dictionary<string, List<string>>();
                FillScanLocationData();
                if (dicMFTData.Count == 0)
                    RecursiveDirectorySearch(GlobalObjects.IsFullSystemScan() ? Path.GetPathRoot(Environment.SystemDirectory) : GlobalObjects.GetUserProfilePath(), ref dicMFTData);
                ValidateScanLocations();
                PrepaireExclusion();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetPathsToScan", ex);
            }
            return dicMFTData;
        }

        private List<string> GetStartupPath()
        {
            return cFileSystemHelper.GetSearchDirectoryList();
        }

        /// <summary>
        /// The hosts files to check (HostFiles), relative to the search folders.
        /// </summary>
        private Dictionary<int, List<string>> GetHostFilesToWhiteProcess()
        {
            return GetSignatures(cEnumsAll.eDatabaseUpdateTables.HostFiles);
        }

        /// <summary>
        /// The known-bad checksums of hosts files: Md5Hash lists them beside the files' checksums,
        /// and a hit is reported from that table.
        /// </summary>
        private Dictionary<int, List<long>> GetAllHostFilesList()
        {
            return GetAllMD5CRCFromDatabase();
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
        /// The home, startup and search pages of a Chromium browser's Preferences file.
        /// </summary>
        private static readonly string[] arrPreferencesPages = new[] { "homepage", "session.startup_urls" }.Concat(cChrome.arrSearchTokens).ToArray();

        /// <summary>
        /// The pages that the Preferences files of the profiles under the browser's folder set.
        /// </summary>
        private List<cBrowserSettingsDetails> GetPreferencesURLs(string sPath)
        {
            List<cBrowserSettingsDetails> lsUrls = new List<cBrowserSettingsDetails>();
            try
            {
                foreach (string sFile in Directory.GetFiles(sPath, "Preferences", SearchOption.AllDirectories))
                    lsUrls.AddRange(cChrome.GetPreferences(sFile, arrPreferencesPages).Select(x => new cBrowserSettingsDetails { sFilePath = sFile, sHijackedURL = x }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.GetPreferencesURLs", ex);
            }
            return lsUrls;
        }

        private List<cBrowserSettingsDetails> GetFohChromeURLs(string sPath, string sUserName)
        {
            return GetPreferencesURLs(sPath);
        }

        private List<cBrowserSettingsDetails> GetFohOperaURLs(string sPath)
        {
            return GetPreferencesURLs(sPath);
        }

        /// <summary>
        /// The path of Internet Explorer's settings key in the current user's registry, to which a
        /// value's name is added to give where a page was read.
        /// </summary>
        internal static readonly string sIEMainKey = @"HKEY_CURRENT_USER\" + EnumHelper.TitleOf(RegistrySection.BrowserSettingIE) + @"\";

        /// <summary>
        /// Internet Explorer's start and search pages, from the current user's registry.
        /// </summary>
        private List<cBrowserSettingsDetails> GetFohMSieURLs()
        {
            return new[] { "Start Page", "Search Page", "Default_Search_URL" }.Select(x => new cBrowserSettingsDetails { sFilePath = sIEMainKey + x, sHijackedURL = cRegistryHelper.GetRegistryString(RegistrySection.BrowserSettingIE, x) })
                .Where(x => !string.IsNullOrEmpty(x.sHijackedURL)).ToList();
        }

        private void ScanGoogleSettings(string sUserName, List<cBrowserSettingsDetails> lsUrls)
        {
            HijackedURLs_DB_Add(lsUrls, eSecScanType.Fixonhomes, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserFix);
        }

        private void ScanOperaSettings(string sUserName, List<cBrowserSettingsDetails> lsUrls)
        {
            HijackedURLs_DB_Add(lsUrls, eSecScanType.Fixonhomes, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserFix);
        }

        private void ScanInternetExplorerSettings(string sUserName, List<cBrowserSettingsDetails> lsUrls)
        {
            HijackedURLs_DB_Add(lsUrls, eSecScanType.Fixonhomes, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserFix);
        }

        /// <summary>
        /// Reports each hijack entry whose address holds a part that the URLS signatures list
        /// (ignoring case), showing each as it is checked.
        /// </summary>
        private void HijackedURLs_DB_Add(List<cBrowserSettingsDetails> lsUrls, eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType)
        {
            try
            {
                Dictionary<int, List<string>> dicUrls = GetSignatures(cEnumsAll.eDatabaseUpdateTables.URLS);
                foreach (cBrowserSettingsDetails oUrl in lsUrls)
                {
                    if (bIsScanStop)
                        return;

                    DisplayScanedItem(oUrl.sHijackedURL);
                    KeyValuePair<int, List<string>> oMatch = dicUrls.FirstOrDefault(x => bIsExistItem(x.Value, oUrl.sHijackedURL));
                    if (oMatch.Value != null)
                        Store_BrowserSetting_ScanResult(eSubTypes.Sec_Browser, oSecScanType, oBaseSections, oScanItemType, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.URLS, oMatch.Key, new cBrowserSettings { sFilePath = oUrl.sFilePath, sFoundItem = oUrl.sHijackedURL });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.HijackedURLs_DB_Add", ex);
            }
        }

        /// <summary>
        /// The checks of the browsers' profiles: Chrome's and Firefox's extensions and files, their
        /// settings files, and the search pages that Chrome's extensions and Firefox's home pages
        /// set.
        /// </summary>
        private void ScanBrowserProfiles()
        {
            try
            {
                ScanChromeRelatedItems();
                ScanFireFoxRelatedItems();
                scanFireFox_ChromeSettings();
                ScanMaliciousChromeSearch(GetSignatures(cEnumsAll.eDatabaseUpdateTables.ChromeSearch));
                ScanMaliciousFirefoxSearch(GetSignatures(cEnumsAll.eDatabaseUpdateTables.FirefoxSearch));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner.ScanBrowserProfiles", ex);
            }
        }

        #endregion
    }
}
