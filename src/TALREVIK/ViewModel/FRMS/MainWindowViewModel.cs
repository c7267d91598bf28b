using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BelbeRio.Base;
using BelbeRio.Base.SecScanner;
using BelbeRio.JunkBase;
using BelbeRio.SecBase;
using BelbeRio.Utility;
using TALREVIK.Model.UC;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.ViewModel.FRMS
{
    /// <summary>
    /// View model of the main window: the screen the left menu shows, the scan that runs the
    /// engine's scanners and turns their findings into result rows, the search of those rows and
    /// the clean of the selected ones. The scanners report from worker threads, so LsScanItems is
    /// changed only under a lock on itself.
    /// </summary>
    public class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// The finding behind each result row, by the row's sGuid.
        /// </summary>
        private readonly Dictionary<Guid, ScanResult> dicFindings = new Dictionary<Guid, ScanResult>();

        internal readonly SecurityScanner oSecurityScanner = new SecurityScanner()
        {
            ScanFiles = true, ScanFolders = true, ScanServices = true, ScanSoftwares = true, ScanIE = true,
            ScanFFFiles = true, ScanFFExt = true, ScanGCFiles = true, ScanGCExt = true
        };

        internal readonly cJunkPrivacyScanner oJunkPrivacyScanner = new cJunkPrivacyScanner()
        {
            Disk_IETrace = true, Disk_FFTrace = true, Disk_CGTrace = true, Disk_System = true, Disk_TempFiles = true,
            Disk_OldPrefetch = true, Disk_LogFilesActivityTrace = true, Disk_WPFFont = true, Disk_RLogFiles = true, Disk_ThumbCache = true
        };

        internal readonly cFileSysteScanner oFileSysteScanner = new cFileSysteScanner();

        public MainWindowViewModel()
        {
            try
            {
                oSecurityScanner.ScanProgress += (sPath, oType) => AddScanItem(sPath);
                // The security scanner names only the section of a finding; the finding is the
                // last one it listed.
                oSecurityScanner.ItemFound += oType => AddFinding(oSecurityScanner.LsFoundData.Last());
                oJunkPrivacyScanner.JunkPrivScanProgress += (sPath, oType) => AddScanItem(sPath);
                oJunkPrivacyScanner.JunkPrivItemFound += AddFinding;
                oFileSysteScanner.DisplayScanItem += AddScanItem;
                oFileSysteScanner.ThreatFound += oFileSysteScanner_ThreatFound;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.MainWindowViewModel", ex);
            }
        }

        public ScanResultViewModel oScanResultViewModel { get; } = new ScanResultViewModel();

        public ToolBoxViewModel oToolBoxViewModel { get; } = new ToolBoxViewModel();

        /// <summary>
        /// What the scan is checking, and after a clean what was cleaned.
        /// </summary>
        public ObservableCollection<string> LsScanItems { get; } = new ObservableCollection<string>();

        private cEnumsAll.eMainScreen _oLeftMenuMainScreen = cEnumsAll.eMainScreen.Scan;
        public cEnumsAll.eMainScreen oLeftMenuMainScreen
        {
            get { return _oLeftMenuMainScreen; }
            set
            {
                _oLeftMenuMainScreen = value;
                OnPropertyChanged("oLeftMenuMainScreen");
            }
        }

        /// <summary>
        /// The number of the toolbox's offers, shown on the ToolBox menu's badge by ShowOfferCount.
        /// </summary>
        public int OfferCount { get; set; }

        #region DelegateCommand
        public ICommand ScanCommand
        {
            get { return new DelegateCommand(StartScan, (param) => CanExecute); }
        }

        /// <summary>
        /// Its parameter is the list of the selected result rows.
        /// </summary>
        public ICommand CleanCommand
        {
            get { return new DelegateCommand(StartClean, (param) => CanExecute); }
        }

        /// <summary>
        /// Its parameter is the name of the screen, a member of eMainScreen.
        /// </summary>
        public ICommand ShowScreenCommand
        {
            get { return new DelegateCommand(ShowScreen, (param) => CanExecute); }
        }
        #endregion DelegateCommand

        private void ShowScreen(object oScreenName)
        {
            try
            {
                oLeftMenuMainScreen = (cEnumsAll.eMainScreen)Enum.Parse(typeof(cEnumsAll.eMainScreen), oScreenName.ToString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.ShowScreen", ex);
            }
        }

        /// <summary>
        /// Shows the toolbox's offer count on the ToolBox menu's badge.
        /// </summary>
        public void ShowOfferCount()
        {
            OfferCount = oToolBoxViewModel.GetOfferCount();
            OnPropertyChanged("OfferCount");
        }

        public void SearchScanResult(string sText)
        {
            oScanResultViewModel.Filter(sText);
        }

        /// <summary>
        /// Runs the work on a background worker while the application is busy, so that no other
        /// scan or clean starts and the shields hold their notifications.
        /// </summary>
        private void RunInBackground(Action<BackgroundWorker> oWork)
        {
            try
            {
                GlobalObjects.bIsAppBusy = true;
                BackgroundWorker oWorker = new BackgroundWorker();
                oWorker.DoWork += (sender, e) => oWork(oWorker);
                oWorker.RunWorkerCompleted += (sender, e) => GlobalObjects.bIsAppBusy = false;
                oWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                GlobalObjects.bIsAppBusy = false;
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.RunInBackground", ex);
            }
        }

        private void StartScan(object oParameter)
        {
            if (GlobalObjects.IsAppBusy())
                return;
            oLeftMenuMainScreen = cEnumsAll.eMainScreen.Scan;
            RunInBackground(Scan);
        }

        private void StartClean(object oSelectedRows)
        {
            try
            {
                List<cDisplayResult> lsRows = ((IEnumerable)oSelectedRows).Cast<cDisplayResult>().ToList();
                if (GlobalObjects.IsAppBusy() || lsRows.Count == 0)
                    return;
                oLeftMenuMainScreen = cEnumsAll.eMainScreen.Cleaning;
                RunInBackground(oWorker => Clean(lsRows));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.StartClean", ex);
            }
        }

        /// <summary>
        /// Runs the security scan, the junk and privacy scan and the file-system scanner's checks,
        /// one row per finding, then shows the results.
        /// </summary>
        internal void Scan(BackgroundWorker oWorker)
        {
            try
            {
                lock (dicFindings)
                    dicFindings.Clear();
                oScanResultViewModel.RemoveRows();
                lock (LsScanItems)
                    LsScanItems.Clear();

                // Each check has its own catch, so one that fails leaves the others to run.
                Action[] arrChecks =
                {
                    () => oSecurityScanner.StartSecurityScan(ref oWorker),
                    () => oJunkPrivacyScanner.StartPrivacyAndJunkScan(ref oWorker),
                    () => oFileSysteScanner.StartFileSystemScan(),
                    oFileSysteScanner.Scan_SystemMemory,
                    oFileSysteScanner.Scan_StartupItems,
                    () => oFileSysteScanner.Browser_Security(true, true, true),
                    oFileSysteScanner.Scan_Browser_Setting,
                    () => oFileSysteScanner.ScanDesktopIcon(),
                    oFileSysteScanner.ScanBrowserSettings,
                    oFileSysteScanner.ScanStartupEntries,
                    oFileSysteScanner.ScanMaliciousServices,
                    oFileSysteScanner.ScanThreatFiles,
                    oFileSysteScanner.ScanMaliciousHostFiles
                };
                foreach (Action oCheck in arrChecks)
                {
                    try
                    {
                        oCheck();
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("MainWindowViewModel.Scan", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.Scan", ex);
            }
            oLeftMenuMainScreen = cEnumsAll.eMainScreen.ScanResult;
        }

        /// <summary>
        /// Cleans the rows' findings with the clean of the scanner that found them; the cleaned
        /// ones leave the results and are listed as what was cleaned.
        /// </summary>
        internal void Clean(List<cDisplayResult> lsRows)
        {
            try
            {
                lock (LsScanItems)
                    LsScanItems.Clear();
                Dictionary<cDisplayResult, ScanResult> dicSelected;
                lock (dicFindings)
                    dicSelected = lsRows.ToDictionary(x => x, x => dicFindings[x.sGuid]);
                ILookup<bool, ScanResult> lsIsJunk = dicSelected.Values.ToLookup(x => x.PrivacyFoundItem != null || x.JunkFoundItem != null);
                int nCount = 0;
                foreach (ScanResult oHijack in lsIsJunk[false].Where(x => x.BrowserSettings != null))
                    oHijack.Cleaned = oSecurityScanner.SetBackBrowserSetting(oHijack) ? 1 : 0;
                oSecurityScanner.CleanFoundMalwares(lsIsJunk[false], ref nCount);
                oJunkPrivacyScanner.RemoveJunkPrivTraces(lsIsJunk[true], ref nCount);

                List<cDisplayResult> lsCleaned = dicSelected.Where(x => x.Value.Cleaned == 1).Select(x => x.Key).ToList();
                oScanResultViewModel.RemoveRows(lsCleaned);
                lock (LsScanItems)
                    lsCleaned.ForEach(x => LsScanItems.Add(x.DetectedItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.Clean", ex);
            }
        }

        private void AddScanItem(string sItem)
        {
            lock (LsScanItems)
                LsScanItems.Add(sItem);
        }

        private void AddFinding(ScanResult oResult)
        {
            try
            {
                cDisplayResult oRow = new cDisplayResult() { sGuid = Guid.Parse(oResult.sGuid), ScanPhase = TextOf(oResult.SubCategory), DetectedItem = DetectedItemOf(oResult) };
                lock (dicFindings)
                    dicFindings.Add(oRow.sGuid, oResult);
                oScanResultViewModel.AddRow(oRow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.AddFinding", ex);
            }
        }

        /// <summary>
        /// The kind of finding that a browser check's signature table names.
        /// </summary>
        private static readonly Dictionary<cEnumsAll.eDatabaseUpdateTables, eSecScanType> dicBrowserTables = new Dictionary<cEnumsAll.eDatabaseUpdateTables, eSecScanType>
        {
            { cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, eSecScanType.ChromeExtensions }, { cEnumsAll.eDatabaseUpdateTables.ChromeFiles, eSecScanType.ChromeFiles },
            { cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, eSecScanType.FireFoxExtensions }, { cEnumsAll.eDatabaseUpdateTables.FirefoxFiles, eSecScanType.FireFoxFiles }
        };

        /// <summary>
        /// A file-system finding becomes the security scanner's kind of finding, so that its clean
        /// removes it: a checksum or process hit is a file, a browser check's hit the kind its
        /// table names. A hijacked page is set back: an Internet Explorer value, whose registry
        /// path the finding gives, as the security scanner's own; a settings file's text by
        /// SetBackBrowserSetting. Several checks, and the security scanner, may report the same
        /// item; it is listed once.
        /// </summary>
        private void oFileSysteScanner_ThreatFound(int nMalwareId, cSecurityScanResult oFound)
        {
            try
            {
                ScanResult oResult = new ScanResult()
                {
                    secScanType = oFound.oSecScanType, SubCategory = oFound.oSubTypes, Directory = oFound.sItemLocation, DisplayName = oFound.sDisplayLocation,
                    Name = oFound.oServiceItem.sServiceName, StartupName = oFound.oStartupItem.Name, StartupType = oFound.StartupType
                };
                cBrowserSettings oSettings = oFound.oBrowserSettings;
                eSecScanType oType;
                if (oFound.oSecScanType == eSecScanType.Md5CRC || (oFound.oSecScanType == eSecScanType.Services && oResult.Name == ""))
                    oResult.secScanType = eSecScanType.Files;
                else if (oFound.oSecScanType == eSecScanType.BrowserSetting && dicBrowserTables.TryGetValue(oFound.oSubScanSection, out oType))
                    oResult.secScanType = oType;
                else if (oSettings.sFoundItem != "" && oSettings.sFilePath.StartsWith(cFileSysteScanner.sIEMainKey))
                {
                    oResult.secScanType = eSecScanType.IEUrls;
                    oResult.Root = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;
                    oResult.Key = EnumHelper.TitleOf(RegistrySection.BrowserSettingIE);
                    oResult.Value = oSettings.sFilePath.Substring(cFileSysteScanner.sIEMainKey.Length);
                    oResult.Data = oSettings.sFoundItem;
                    oResult.DisplayName = "";
                }
                else if (oSettings.sFoundItem != "")
                {
                    oResult.BrowserSettings = oSettings;
                    oResult.DisplayName += " " + oSettings.sFoundItem;
                }
                lock (dicFindings)
                {
                    if (!dicFindings.Values.Any(x => ItemOf(x) == ItemOf(oResult)))
                        AddFinding(oResult);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel.oFileSysteScanner_ThreatFound", ex);
            }
        }

        /// <summary>
        /// The item a finding names, whichever scanner found it: a startup entry or a service by its
        /// name, as the file-system scanner's text adds the path; anything else by its row's text.
        /// </summary>
        private static string ItemOf(ScanResult oResult)
        {
            string sName = oResult.StartupName + "|" + oResult.Name;
            return string.Join("|", oResult.secScanType, oResult.StartupType, sName != "|" ? sName : DetectedItemOf(oResult)).ToLower();
        }

        private static string TextOf(Enum oValue)
        {
            return StringLoader.GetString(EnumHelper.TitleOf(oValue));
        }

        /// <summary>
        /// A junk or privacy file by its path, a junk folder by its kind; a security finding by its
        /// name, its registry entry or its path.
        /// </summary>
        private static string DetectedItemOf(ScanResult oResult)
        {
            if (oResult.PrivacyFoundItem != null)
                return oResult.PrivacyFoundItem.PathType == ePathType.File ? oResult.PrivacyFoundItem.FileDetails : TextOf(oResult.PrivacyFoundItem.SubTraceType);
            if (oResult.JunkFoundItem != null)
                return oResult.JunkFoundItem.PathType == ePathType.File ? oResult.JunkFoundItem.FileDetails : TextOf(oResult.JunkFoundItem.TraceType);
            string sRegistry = oResult.Key == "" ? "" : string.Format(@"{0}\{1} {2}", oResult.Root, oResult.Key, oResult.Value).Trim();
            return new[] { oResult.DisplayName, oResult.StartupName, oResult.Name, sRegistry }.FirstOrDefault(x => x != "") ?? oResult.FullPath;
        }
    }
}
