/*
 * Finds and removes known unwanted items on a Windows machine by checking names loaded from a
 * local data store against files, folders, services, registry keys and values, startup entries,
 * browser profile files and extensions, and Internet Explorer URL settings. StartSecurityScan runs
 * each enabled section in a fixed order on a caller-supplied BackgroundWorker. Each section builds
 * candidate paths or keys, tests whether each exists, and hands hits to StoreResults, which
 * applies exclusions and appends them to LsFoundData. Progress, section and item events let a UI
 * follow along. CleanFoundMalwares then takes a chosen set of results and sends each one to a
 * delete routine by its scan type, honoring the pause and stop flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BelbeRio.Base;
using BelbeRio.Utility;
using BelbeRio.Base.StartupManager;
using BelbeRio.DBObjects;
using BelbeRio.JunkBase;
using BelbeRio.Settings;
using Microsoft.Win32;
using System.IO;
using BelbeRio.SecScanner;
using System.Text.RegularExpressions;

namespace BelbeRio.SecBase
{
    /// <summary>
    /// Derives from cCleanerBase, whose InitBaseForRecentScan and IgnoreAddingIfRecentScan decide
    /// whether found items are recorded at all.
    /// </summary>
    public class SecurityScanner : cCleanerBase
    {
        /// <summary>
        /// Backing fields for the section switches below. StartSecurityScan reads each flag only
        /// when the scan reaches that section, so a section runs only if its flag is true at that
        /// moment.
        /// </summary>
        private bool _scanFiles;
        private bool _scanFolders;
        private bool _scanServices;
        private bool _scanSoftwares;
        private bool _scanRegistryKeyVal;
        private bool _scanRegistryCLSID;
        private bool _scanStartuptasks;
        private bool _scanIE;
        private bool _scanFFFiles;
        private bool _scanFFExt;
        private bool _scanGCFiles;
        private bool _scanGCExt;
        /// <summary>
        /// These two flags are polled only by CleanFoundMalwares between items; the scan sections
        /// ignore them.
        /// </summary>
        private bool _pauseClean;
        private bool _stopClean;        

        public bool PrintAllPaths = true;

        public bool ScanFiles
        {
            get
            {
                return this._scanFiles;
            }
            set
            {
                this._scanFiles = value;
            }
        }
        public bool ScanFolders
        {
            get
            {
                return this._scanFolders;
            }
            set
            {
                this._scanFolders = value;
            }
        }
        public bool ScanServices
        {
            get
            {
                return this._scanServices;
            }
            set
            {
                this._scanServices = value;
            }
        }
        public bool ScanSoftwares
        {
            get
            {
                return this._scanSoftwares;
            }
            set
            {
                this._scanSoftwares = value;
            }
        }
        /// <summary>
        /// Unlike the other switches, this one is an auto-property with no backing field. The
        /// constructor sets it to true.
        /// </summary>
        public bool ScanProducts
        {
            get;
            set;
        }
        public bool ScanRegistryKeyVal
        {
            get
            {
                return this._scanRegistryKeyVal;
            }
            set
            {
                this._scanRegistryKeyVal = value;
            }
        }
        public bool ScanRegistryCLSID
        {
            get
            {
                return this._scanRegistryCLSID;
            }
            set
            {
                this._scanRegistryCLSID = value;
            }
        }
        public bool ScanStartuptasks
        {
            get
            {
                return this._scanStartuptasks;
            }
            set
            {
                this._scanStartuptasks = value;
            }
        }
        public bool ScanIE
        {
            get
            {
                return this._scanIE;
            }
            set
            {
                this._scanIE = value;
            }
        }
        public bool ScanFFFiles
        {
            get
            {
                return this._scanFFFiles;
            }
            set
            {
                this._scanFFFiles = value;
            }
        }
        public bool ScanFFExt
        {
            get
            {
                return this._scanFFExt;
            }
            set
            {
                this._scanFFExt = value;
            }
        }
        public bool ScanGCFiles
        {
            get
            {
                return this._scanGCFiles;
            }
            set
            {
                this._scanGCFiles = value;
            }
        }
        public bool ScanGCExt
        {
            get
            {
                return this._scanGCExt;
            }
            set
            {
                this._scanGCExt = value;
            }
        }
        
        /// <summary>
        /// While true, CleanFoundMalwares sleeps in 250 ms steps before starting the next item; an
        /// item already being deleted finishes first.
        /// </summary>
        public bool PauseClean
        {
            get
            {
                return this._pauseClean;
            }
            set
            {
                this._pauseClean = value;
            }
        }
        /// <summary>
        /// When true, CleanFoundMalwares stops before the next item. No method here resets it, so
        /// it stays set for later clean runs until the caller clears it.
        /// </summary>
        public bool StopClean
        {
            get
            {
                return this._stopClean;
            }
            set
            {
                this._stopClean = value;
            }
        }            
                        
        /// <summary>
        /// register this delegate if protection module want to intimate of successful scan registration and Section count which were to be scaned registrations
        /// </summary>
        /// <param name="SectionCount">Total sections to scan</param>
        public delegate void delScanInitiated(int SectionCount);
        /// <summary>
        /// Raised once near the start of StartSecurityScan with the count of enabled sections,
        /// before any section runs.
        /// </summary>
        public event delScanInitiated ScanInitiated;

        /// <summary>
        /// register this delegate if protection module want to intimate path if a Certain Section Scan type Changed
        /// </summary>        
        /// <param name="oType">The type of the scan section that was changed</param>
        public delegate void delSectionScanChanged(eSecScanType oType);
        public event delSectionScanChanged SectionScanChanged;        

        /// <summary>
        /// register this delegate if protection module want to intimate path,type of path during a scan of current path
        /// </summary>
        /// <param name="path">Current path</param>
        /// <param name="oType">Path Type</param>
        public delegate void delScanProgress(string path, eSecScanType oType);
        /// <summary>
        /// Carries a text describing the current candidate. The files section raises it only for
        /// every second candidate; the other sections raise it for each one.
        /// </summary>
        public event delScanProgress ScanProgress;

        /// <summary>
        /// register this delegate if protection module want to intimate type of section that was finished scanning
        /// </summary>
        /// <param name="oType">Section Type</param>        
        public delegate void delSectionScanCompleted(eSecScanType oType);
        public event delSectionScanCompleted SectionScanCompleted;

        /// <summary>
        /// register this delegate if protection module want to intimate path of successfil scan completion
        /// </summary>
        public delegate void delScanCompleted();
        public event delScanCompleted ScanCompleted;

        /// <summary>
        /// register this delegate if protection module want to intimate Type of found item while scanning
        /// </summary>
        /// <param name="oType">Item Type</param>
        public delegate void delItemFound(eSecScanType oType);
        /// <summary>
        /// Raised by StoreResults only after an item passes the recent-scan and exclusion checks
        /// and has been added to LsFoundData.
        /// </summary>
        public event delItemFound ItemFound;

        /// <summary>
        /// register this delegate if protection module want to intimate initialization of a successful installation process
        /// </summary>
        /// <param name="Initiated">If to initiate clean process</param>
        /// <param name="nTotalItems">Total number of items found for installation</param>
        public delegate void delCleanInitialized(bool Initiated, int nTotalItems);
        /// <summary>
        /// Raised by CleanFoundMalwares with true and the number of items passed in, or 0 when the
        /// sequence is null.
        /// </summary>
        public event delCleanInitialized CleanInitiated;

        /// <summary>
        /// register this delegate if protection module want to intimate find item for continuos clean up progress
        /// </summary>
        /// <param name="itemCount">Curremt item clean count</param>
        /// <param name="oData">Current data cleaned</param>
        public delegate void delCleanProgress(int itemCount, ScanResult oData);
        /// <summary>
        /// The count starts at 1 and the event is raised before that item is deleted, so a handler
        /// sees the item before its Cleaned flag is set.
        /// </summary>
        public event delCleanProgress  CleanProgress;

        /// <summary>
        /// register this delegate if protection module want to intimate successful completion for clean up process
        /// </summary>
        /// <param name="RebootRequired">Is reboot required for installation</param>
        public delegate void delCleanCompleted(bool RebootRequired);
        /// <summary>
        /// Raised from a finally block, so it fires even when cleaning throws or is stopped. Its
        /// flag comes from GlobalObjects.ISREBOOTCLEANINGREQUIRED.
        /// </summary>
        public event delCleanCompleted CleanCompleted;

        /// <summary>
        /// Per-scan counters, reset at the start of StartSecurityScan. Both Firefox sections add to
        /// FireFoxScanned and both Chrome sections add to ChomeScanned. FilesScanned also decides
        /// which file candidates get a progress event.
        /// </summary>
        private int FilesScanned;        
        private int FolderScanned;
        private int ServiceScanned;
        private int FireFoxScanned;
        private int ChomeScanned;

        private cStartupManager oStartManager;
        /// <summary>
        /// Name lists filled from the data store by oLoader.FilldataFromDB at the start of their
        /// section. The browser extension and browser file lists are set back to null when their
        /// section ends.
        /// </summary>
        internal List<string> lsFilesToScan;
        internal List<string> lsServicesToScan;
        internal List<string> lsFoldersToScan;
        internal List<string> LsSoftwareToScan;
        internal List<string> LsProductIdsToScan;
        internal List<string> LsRegistryKeyVal;
        internal List<string> LsRegistryValues;
        internal List<string> LsRegistryCLSID;
        /// <summary>
        /// Filled from the startup-task update file by LoadStartupItemFromDatabase each time
        /// AllStartItemsScanner runs. Entries are lowercased for comparison.
        /// </summary>
        internal List<string> LsStartupToScan;
        internal List<string> LsFFExtensionsToScan;
        internal List<string> LsFFFilesToScan;
        internal List<string> LsGCExtensionsToScan;
        internal List<string> LsGCFilesToScan;
        internal List<string> LsIEURLs;        
        
        /// <summary>
        /// Created by StartSecurityScan. Every section method that loads its names goes through it,
        /// so those methods need a scan to have started first.
        /// </summary>
        cDataLoader oLoader;        
        cSQliteCore dbManager;
        /// <summary>
        /// Replaced with a new list at every scan start, so a reference taken to an earlier list
        /// keeps that scan's results.
        /// </summary>
        public List<ScanResult> LsFoundData;
        /// <summary>
        /// Used by CheckRegistryExists for key and value lookups in the default view. Checks in the
        /// 32-bit view open the key directly instead.
        /// </summary>
        cRegMainLight _cLightning;
        /// <summary>
        /// Base directories that file, folder and startup-folder names are joined to. Loaded at
        /// scan start, and loaded on demand by FolderScanner and StartupFolderScanner when still
        /// null.
        /// </summary>
        List<string> BaseScanPaths;
        /// <summary>
        /// Stored by StartSecurityScan. Every section polls its CancellationPending, so the
        /// sections expect it to be set before they run.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _oProcessAsyncBackgroundWorker;
        /// <summary>
        /// DeleteRegistry writes this text over a matched value that carries data, such as an IE
        /// URL hit, instead of deleting the value.
        /// </summary>
        public string DEFAULT_VALUEDATE_TOREPLACE = "(VALUE NOT SET),0,0,0";

        public cLstScanSett oLastScanResults;

        //Initialize Scanner
        public SecurityScanner()
        {
            // Registry key/value, CLSID, startup and product checks start enabled. Files, folders,
            // services and software entries start disabled, and the browser and IE flags keep
            // their default of false. GetScanSectionCount therefore returns 4 until a caller
            // changes a flag.
            ScanFiles = false;
            ScanFolders = false;
            ScanServices = false;
            ScanSoftwares = false;
            ScanRegistryKeyVal = true;
            ScanRegistryCLSID = true;
            ScanStartuptasks = true;
            ScanProducts = true;

            // The startup manager lives as long as this object. It lists startup items in
            // StartupScanner and removes them in DeleteStartup.
            oStartManager = new cStartupManager(false);
            LsFoundData = new List<ScanResult>();
            _cLightning = new cRegMainLight();            
            oLastScanResults = new cLstScanSett();
        }

        //Initialize Scan type
        public int GetScanSectionCount()
        {
            // Counts each enabled flag once, matching the sections StartSecurityScan can run; with
            // only ScanFiles and ScanIE set, it returns 2. ScanInitiated reports this count.
            int nCount = 0;
            if (this.ScanFiles)
            {
                nCount += 1;
            }
            
            if (this.ScanFolders)
            {
                nCount += 1;
            }
            
            if (this.ScanServices)
            {
                nCount += 1;
            }

            if (this.ScanSoftwares)
            {
                nCount += 1;
            }

            if (this.ScanProducts)
            {
                nCount += 1;
            }

            if (this.ScanRegistryKeyVal)
            {
                nCount += 1;
            }
            
            if (this.ScanRegistryCLSID)
            {
                nCount += 1;
            }
            
            if (this.ScanStartuptasks)
            {
                nCount += 1;
            }

            if (this.ScanIE)
            {
                nCount += 1;
            }

            if (this.ScanFFFiles)
            {
                nCount += 1;
            }

            if (this.ScanFFExt)
            {
                nCount += 1;
            }

            if (this.ScanGCFiles)
            {
                nCount += 1;
            }

            if (this.ScanGCExt)
            {
                nCount += 1;
            }

            return nCount;
        }

        //Start security scan
        public void StartSecurityScan(ref System.ComponentModel.BackgroundWorker oProcessAsyncBackgroundWorker)
        {
            // Runs the sections in this order: files, folders, services, registry key/values,
            // CLSIDs, software entries, products, startup, Firefox extensions and files, Chrome
            // extensions and files, then IE. Each enabled section is bracketed by
            // SectionScanChanged and SectionScanCompleted.
            try
            {
                // The loader and database helper are recreated for each scan. The worker reference
                // is kept so the section lambdas can poll for cancellation.
                oLoader = new cDataLoader();
                dbManager = new cSQliteCore();
                _oProcessAsyncBackgroundWorker = oProcessAsyncBackgroundWorker;

                // The base-class recent-scan setup runs before any result can be stored, because
                // StoreResults consults it for every hit.
                InitBaseForRecentScan();

                // Raise event
                if (ScanInitiated != null)
                {
                    ScanInitiated(this.GetScanSectionCount());
                }

                //Enviornment

                FilesScanned = 0;
                // Counters and the result list are reset only after ScanInitiated has fired, so a
                // handler of that event still sees the previous scan's LsFoundData.
                FolderScanned = 0;
                ServiceScanned = 0;
                FireFoxScanned = 0;
                ChomeScanned = 0;
                LsFoundData = new List<ScanResult>();
                // The base directory list is fetched once per scan and shared by the file, folder
                // and startup-folder sections.
                BaseScanPaths = cFileSystemHelper.GetSearchDirectoryList();


                //files
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    // A pending cancellation is checked before each group of sections. Returning
                    // here still runs the finally block, so ScanCompleted also fires for cancelled
                    // scans.
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanFiles)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.Files);
                    }

                    FileScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.Files);
                    }
                }

                //folders
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanFolders)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.Folders);
                    }

                    FolderScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.Folders);
                    }
                }

                //Services
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanServices)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.Services);
                    }

                    ServiceScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.Services);
                    }
                }

                //Registry
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanRegistryKeyVal)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.RegKeyVal);
                    }

                    RegKeyValScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.RegKeyVal);
                    }
                }

                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanRegistryCLSID)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.RegCLSID);
                    }

                    RegCLSIDScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.RegCLSID);
                    }
                }

                //Softwares
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanSoftwares)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.Softwares);
                    }

                    SoftwareEntryScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.Softwares);
                    }
                }

                //Products
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanProducts)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.Products);
                    }

                    ProductScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.Products);
                    }
                }

                //Startup
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanStartuptasks)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.Startuptasks);
                    }

                    StartupScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.Startuptasks);
                    }
                }

                //FireFox and Chrome
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                // A single cancellation check covers all four browser sections. A cancel requested
                // during them takes effect through each section's per-candidate checks rather than
                // between the sections.
                if (this.ScanFFExt)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.FireFoxExtensions);
                    }

                    FireFoxExtensionsScan();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.FireFoxExtensions);
                    }
                }

                if (this.ScanFFFiles)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.FireFoxFiles);
                    }

                    FireFoxFilesScan();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.FireFoxFiles);
                    }
                }

                if (this.ScanGCExt)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.ChromeExtensions);
                    }

                    ChromeExtensionsScan();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.ChromeExtensions);
                    }
                }

                if (this.ScanGCFiles)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.ChromeFiles);
                    }

                    ChromeFilesScan();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.ChromeFiles);
                    }
                }

                //InternetExplorer
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }
                if (this.ScanIE)
                {
                    // Raise event
                    if (SectionScanChanged != null)
                    {
                        SectionScanChanged(eSecScanType.IEUrls);
                    }

                    InternetExplorerScanner();

                    // Raise event
                    if (SectionScanCompleted != null)
                    {
                        SectionScanCompleted(eSecScanType.IEUrls);
                    }
                }                                
            }
            catch (Exception ex)
            {
                // Any exception that escapes a section is logged and ends the scan, so the
                // remaining sections are skipped.
                GlobalObjects.AppLogger.LogException("SecurityScanner::StartScan", ex);
            }
            finally
            {                
                // Fires after completion, cancellation or an exception alike; the event does not
                // say which of these happened.
                if (this.ScanCompleted != null)
                {
                    this.ScanCompleted();
                }
            }
        }

        /// <summary>
        /// Adds found item with details to the result list
        /// </summary>
        /// <param name="sPath">File path</param>
        /// <param name="oSubCategory">category</param>
        /// <param name="type">security item type</param>
        /// <param name="sDisplayName">Custom Display Name</param>
        private void StoreResults(string sPath, eSubTypes oSubCategory,
            eSecScanType type, string sDisplayName = null)
        {
            // When IgnoreAddingIfRecentScan(true) returns true, the hit is dropped before any
            // result object is built, and ItemFound is not raised.
            if(IgnoreAddingIfRecentScan(true))
                return;

            // The path is split into directory and file name. A folder hit such as c:\x\y
            // therefore gets directory c:\x and file name y.
            string dir = System.IO.Path.GetDirectoryName(sPath);
            string fleName = System.IO.Path.GetFileName(sPath);

            ScanResult oDetected = new ScanResult() { FileName = fleName, Directory = dir, secScanType = type, DisplayName = sDisplayName, SubCategory = oSubCategory };

            // The exclusion check receives the whole ScanResult, so it sees the split directory,
            // file name, type and category.
            if (GlobalObjects.oSecExclusion.IsItemInExclusion(oDetected))
                return;

            LsFoundData.Add(oDetected);

            // Raise event
            if (ItemFound != null)
            {
                ItemFound(type);
            }
        }

        /// <summary>
        /// Adds found item with details to the result list
        /// </summary>
        /// <param name="oDetected">Scanresult</param>
        /// <param name="type">security item type</param>
        private void StoreResults(ScanResult oDetected, eSecScanType type)
        {
            // Used when the caller has already built the ScanResult, as the registry, service,
            // startup and IE sections do. The same recent-scan and exclusion rules apply.
            if(IgnoreAddingIfRecentScan(true))
                return;

            if (GlobalObjects.oSecExclusion.IsItemInExclusion(oDetected))
                return;

            LsFoundData.Add(oDetected);

            // Raise event
            if (ItemFound != null)
            {
                ItemFound(type);
            }
        }

        public bool FileScanner()
        {
            // Checks every data-store file name under every base directory. With 3 base
            // directories and 4 names, 12 lowercased candidate paths are tested.
            bool bResult;
            List<string> LsAllFilePathsCombined = null;

            bResult = false;

            try
            {
                Action<string> onFileFound = x =>
                {
                    try
                    {
                        // Returning from the lambda only skips this candidate. List.ForEach moves
                        // on, and each later candidate hits the same check, so cancellation stops
                        // the work but not the iteration itself.
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }
                        FilesScanned++;
                        // Progress is reported only for every second candidate: with 5 candidates,
                        // events fire for the 2nd and 4th. The counter is reset only at scan
                        // start, so the parity carries over from any earlier call in the same
                        // scan.
                        if ((FilesScanned % 2) == 0)
                        {
                            // Raise event
                            if (ScanProgress != null)
                            {
                                ScanProgress(x, eSecScanType.Files);
                            }
                        }
                        // Only existing files are stored; a missing candidate produces no result.
                        if (cFileSystemHelper.FileExists(x))
                        {
                            StoreResults(x, eSubTypes.Sec_File_Folders, eSecScanType.Files);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("SecurityScanner::FileScanner::onFileFound", ex);
                    }
                };

                // Loads the file names into lsFilesToScan, which the combination step below reads.
                oLoader.FilldataFromDB<string>(ref lsFilesToScan, eSecScanType.Files);

                //Prepare all file paths with basedir \ filename   
                LsAllFilePathsCombined = new List<string>();
                BaseScanPaths.ForEach(basePath =>
                {
                    // Every candidate is lowercased, and hits are stored in that form.
                    // Path.Combine returns a name unchanged when it is already rooted, so such an
                    // entry yields the same path once per base directory and is tested that many
                    // times.
                    LsAllFilePathsCombined.AddRange(
                        from xFile in lsFilesToScan
                        select Path.Combine(basePath, xFile).ToLower());
                });

                //Search each file path and check existance
                LsAllFilePathsCombined.ForEach(onFileFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2116, ex);
            }
            return bResult;
        }

        /// <summary>
        /// Scans Folder ion Disk
        /// </summary>
        /// <returns>True or False</returns>
        public bool FolderScanner()
        {
            // common vars for every method in Directory Scanner
            bool bResult = false;
            List<string> LsAllFolderPathsCombined = null;

            try
            {
                Action<string> onFolderFound = fullpath =>
                {
                    try
                    {
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }
                        // The counter rises for every candidate, including those that do not
                        // exist.
                        FolderScanned++;

                        // Raise event
                        if (ScanProgress != null)
                        {
                            ScanProgress(fullpath, eSecScanType.Folders);
                        }
                        // A folder is reported only when it exists and has at least one file
                        // directly inside it. Directory.GetFiles without a search option does not
                        // look into subfolders, so an empty folder, or one holding only
                        // subfolders, is skipped.
                        if (cFileSystemHelper.DirectoryExists(fullpath) && Directory.GetFiles(fullpath).Count() > 0)
                        {
                            StoreResults(fullpath, eSubTypes.Sec_File_Folders, eSecScanType.Folders);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("SecurityScanner::FolderScanner::onFolderFound", ex);
                    }
                };

                // Fills lsFoldersToScan. StartupFolderScanner reuses this list instead of loading
                // its own folder names whenever the field is non-null.
                oLoader.FilldataFromDB<string>(ref lsFoldersToScan, eSecScanType.Folders);

                //Set up Search Dirs
                if (BaseScanPaths == null)
                {
                    BaseScanPaths = cFileSystemHelper.GetSearchDirectoryList();
                }

                //get all files in defined directories and sub directories
                LsAllFolderPathsCombined = new List<string>();
                BaseScanPaths.ForEach(xFolder =>
                {
                    LsAllFolderPathsCombined.AddRange(from x in this.lsFoldersToScan
                                                      select Path.Combine(xFolder, x).ToLower());
                });

                //Traverse each path, check for existance and store it.
                LsAllFolderPathsCombined.ForEach(onFolderFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2118, ex);
            }
            finally
            {
                LsAllFolderPathsCombined = null;
            }
            return bResult;
        }

        public bool ServiceScanner()
        {
            bool bResult;
            List<cServiceController> services  = null;

            bResult = false;
            try
            {
                
                Action<string> onServiceFound = x =>
                    {
                        try
                        {
                            if (_oProcessAsyncBackgroundWorker.CancellationPending)
                            {
                                _oProcessAsyncBackgroundWorker.CancelAsync();
                                return;
                            }

                            // Each data-store name is matched case-insensitively against both the
                            // service name and the display name of the installed services. The
                            // first match wins, so one name records at most one service.
                            cServiceController item = services.FirstOrDefault(service => x.ToLower() == service.ServiceName.ToLower() || x.ToLower() == service.DisplayName.ToLower());
                            if (item != null)
                            {
                                // The image path is split into directory and file name, while Name
                                // keeps the service name and DisplayName the display name.
                                ScanResult oDetected = new ScanResult()
                                {
                                    DisplayName = item.DisplayName,
                                    Directory = System.IO.Path.GetDirectoryName(item.ImagePath),
                                    FileName = System.IO.Path.GetFileName(item.ImagePath),
                                    SubCategory = eSubTypes.Sec_Services,
                                    Name = item.ServiceName,
                                    secScanType = eSecScanType.Services
                                };
                                StoreResults(oDetected, eSecScanType.Services);
                            }

                            // Raise event
                            if (ScanProgress != null)
                            {
                                // Progress is raised for every name after the match check, whether
                                // or not a service matched.
                                ScanProgress(x, eSecScanType.Services);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("SecurityScanner::ServiceScanner::onServiceFound", ex);
                        }
                    };

                oLoader.FilldataFromDB<string>(ref lsServicesToScan, eSecScanType.Services);
                // Services are enumerated once, before the loop, and the lambda searches this
                // snapshot.
                services = cServiceController.GetServices().ToList();
                lsServicesToScan.ForEach(onServiceFound);                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2120, ex);
            }
            finally
            {
                services = null;
            }
            return bResult;
        }

        public bool RegKeyValScanner()
        {
            bool bResult = false;

            try
            {
                Action<string> onValFound = oregVal =>
                    {
                        try
                        {
                            if (_oProcessAsyncBackgroundWorker.CancellationPending)
                            {
                                _oProcessAsyncBackgroundWorker.CancelAsync();
                                return;
                            }

                            // The root name is the text before the first C_CHARACTER_2122
                            // separator, and the key path is everything after the first
                            // C_CHARACTER_2124 separator. The key path may itself carry a value
                            // name after '|', which CheckRegistryExists splits off.
                            cRegMainLight.ROOT_KEY oXKey = cRegMainLight.GetRootKeyFromString(oregVal.Substring(0, oregVal.IndexOf(cBase.C_CHARACTER_2122)));
                            string sValue = oregVal.Substring(oregVal.IndexOf(cBase.C_CHARACTER_2124) + 1);
                            // These entries are checked only in the default 64-bit view; no 32-bit
                            // pass is made for them.
                            CheckRegistryExists(oXKey, sValue, eSecScanType.RegKeyVal, eSubTypes.Sec_Registry);

                            // Raise event
                            if (ScanProgress != null)
                            {
                                // Progress is raised after the existence check, once per entry.
                                ScanProgress(oregVal, eSecScanType.RegKeyVal);
                            }  
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2114, ex);
                        }
                    };
                    
                oLoader.FilldataFromDB<string>(ref LsRegistryKeyVal, eSecScanType.RegKeyVal);
                LsRegistryKeyVal.ForEach(onValFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2126, ex);
            }

            return bResult;
        }

        public bool RegCLSIDScanner()
        {
            bool bResult;
            bResult = false;
            
            try
            {
                // Each GUID is looked up under every parent key in the HKCU and HKLM GUID lists.
                // When GetPlatform reports X64, it is looked up again under a separate HKLM list
                // in the 32-bit view, giving a separate hit for each location where it exists.
                Action<string> onValFound = oregVal =>
                {
                    try
                    {
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }

                        //User                        
                        ScanSubKeyAction(cScanLocations.Ls_HKCU_GUID_Keys, eSecScanType.RegCLSID, eSubTypes.Sec_Registry, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, oregVal, false);                        

                        //System
                        ScanSubKeyAction(cScanLocations.Ls_HKLM_GUID_Keys, eSecScanType.RegCLSID, eSubTypes.Sec_Registry, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, oregVal, false);

                        //System 32bit view
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                        {
                            // Passing true here switches ScanSubKeyAction to the 32-bit view. The
                            // results then carry Registry32BitView, so DeleteRegistry later opens
                            // the same view.
                            ScanSubKeyAction(cScanLocations.Ls_HKLM64_GUID_Keys, eSecScanType.RegCLSID, eSubTypes.Sec_Registry, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, oregVal, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2114, ex);
                    }
                };

                oLoader.FilldataFromDB<string>(ref LsRegistryCLSID, eSecScanType.RegCLSID);
                LsRegistryCLSID.ForEach(onValFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2128, ex);
            }

            return bResult;
        }


        public bool ProductScanner()
        {
            bool bResult = false;

            try
            {
                // Product IDs are looked up only under HKLM: in the default view, and in the
                // 32-bit view when GetPlatform reports X64. Hits are categorised as software
                // entries.
                Action<string> onValFound = pid =>
                {
                    try
                    {
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }

                        //System
                        ScanSubKeyAction(cScanLocations.Ls_HKLM_ProductKeys, eSecScanType.Products, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, pid, false);

                        //System 32bit view
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                        {
                            ScanSubKeyAction(cScanLocations.Ls_HKLM64_ProductKeys, eSecScanType.Products, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, pid, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_4126, ex);
                    }
                };

                oLoader.FilldataFromDB<string>(ref LsProductIdsToScan, eSecScanType.Products);
                LsProductIdsToScan.ForEach(onValFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_4128, ex);
            }

            return bResult;
        }

        /// <summary>
        /// Perform software entry registry scan
        /// </summary>
        /// <returns>True/False depends on scan status</returns>
        public bool SoftwareEntryScanner()
        {
            bool bResult = false;

            try
            {
                // Follows the same pattern as the CLSID check, but with the software key lists:
                // HKCU, HKLM, and HKLM in the 32-bit view on X64 platforms.
                Action<string> onGUIDFound = sid =>
                {
                    try
                    {
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }

                        //User
                        ScanSubKeyAction(cScanLocations.LS_HKCU_SoftwareKeys, eSecScanType.Softwares, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, sid, false);

                        //System
                        ScanSubKeyAction(cScanLocations.Ls_HKLM_SoftwareKeys, eSecScanType.Softwares, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, sid, false);

                        //System 32bit view
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                        {
                            ScanSubKeyAction(cScanLocations.Ls_HKLM64_SoftwareKeys, eSecScanType.Softwares, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, sid, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2130, ex);
                    }
                };

                oLoader.FilldataFromDB<string>(ref LsSoftwareToScan, eSecScanType.Softwares);
                LsSoftwareToScan.ForEach(onGUIDFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2132, ex);
            }

            return bResult;
        }

        public bool StartupScanner()
        {
            bool isNewStartUpMAlware;
            isNewStartUpMAlware = false;
            try
            {
                // The startup manager first gathers the current startup items. The de-duplicated
                // list is then checked by name and by folder in AllStartItemsScanner.
                oStartManager.Get_StartManagerDetails();
                List<cStartupItem> lsStartupItems = oStartManager.listStartupItemsWithoutDups;
                AllStartItemsScanner(ref lsStartupItems);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2134, ex);
            }
            return isNewStartUpMAlware;
        }


        /// <summary>
        /// Load Previously posted db updates to scan items
        /// </summary>
        /// <param name="LsStartupToScan"></param>
        private void LoadStartupItemFromDatabase(ref List<string> LsStartupToScan)
        {
            List<string> lstDetectedList = null;
            Dictionary<int, List<string>> DbUpdateData = null;

            try
            {
                // Reads the startup-task update file, a dictionary of string lists keyed by int,
                // rather than the data store the other sections use.
                cInstallUpdate oInstaller = new cInstallUpdate();
                lstDetectedList = new List<string>();
                DbUpdateData = new Dictionary<int, List<string>>();

                // Get update data
                if (!oInstaller.DeSerializeDataFromFile<Dictionary<int, List<string>>>(ref DbUpdateData, cEnumsAll.eDatabaseUpdateTables.StartupTask))
                {
                    // When deserialising fails, the caller's list is left as it was.
                    return;
                }
                
                // Fill into List
                if (DbUpdateData.Count > 0) { DbUpdateData.All(X => { lstDetectedList.AddRange(X.Value); return true; }); };
                // All lists are flattened regardless of key and then lowercased; keys 1 -> ["Foo"]
                // and 2 -> ["Bar","baz"] give foo, bar and baz. Because the list is passed by ref,
                // this assignment replaces the field the caller passed in.
                LsStartupToScan = new List<string>(lstDetectedList.ConvertAll(x => x.ToLower()));
                // Free Mem
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2136, ex);
            }
            finally
            {
                DbUpdateData = null;
                lstDetectedList = null;
            }
        }

        /// <summary>
        /// Load Previously posted db updates to scan startup resident folders
        /// </summary>
        /// <param name="LsStartupFolderToScan"></param>
        private void LoadStartupFolderFromDatabase(ref List<string> LsStartupFolderToScan)
        {
            List<string> lstDetectedList = null;
            Dictionary<int, List<string>> DbUpdateData = null;

            try
            {
                // Takes the same steps as LoadStartupItemFromDatabase, but reads the folder-name
                // update file. StartupFolderScanner calls it only while lsFoldersToScan is still
                // null.
                cInstallUpdate oInstaller = new cInstallUpdate();
                lstDetectedList = new List<string>();
                DbUpdateData = new Dictionary<int, List<string>>();

                // Get update data
                if (!oInstaller.DeSerializeDataFromFile<Dictionary<int, List<string>>>(ref DbUpdateData, cEnumsAll.eDatabaseUpdateTables.FolderNames))
                {
                    return;
                }

                // Fill into List
                if (DbUpdateData.Count > 0) { DbUpdateData.All(X => { lstDetectedList.AddRange(X.Value); return true; }); };
                LsStartupFolderToScan = new List<string>(lstDetectedList.ConvertAll(x => x.ToLower()));

                // Free Mem
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2138, ex);
            }
            finally
            {
                DbUpdateData = null;
                lstDetectedList = null;
            }
        }


        public void AllStartItemsScanner(ref List<cStartupItem> lsStartupItems, bool bRaiseEvents = true)
        {
            try
            {
                // The infected-name list is reloaded from the update file on every call.
                LoadStartupItemFromDatabase(ref LsStartupToScan);
                lsStartupItems.ForEach(item =>
                    {
                        // Cancellation is polled only when bRaiseEvents is true. With it false,
                        // the loop runs to the end without touching the worker.
                        if (bRaiseEvents && this._oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            this._oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }
                        // Only items still marked Clean are compared, so an item flagged by an
                        // earlier pass is not reported again.
                        if (item.ScanStatus == eScanStatus.Clean)
                        {
                            LsStartupToScan.ForEach(sInfected =>
                            {
                                if (bRaiseEvents && this._oProcessAsyncBackgroundWorker.CancellationPending)
                                {
                                    this._oProcessAsyncBackgroundWorker.CancelAsync();
                                    return;
                                }

                                // Raise event
                                if (ScanProgress != null)
                                {
                                    // ScanProgress fires for every item-and-name pair, so 10 clean
                                    // items against 50 names raise 500 events. bRaiseEvents does
                                    // not suppress this event.
                                    ScanProgress(sInfected, eSecScanType.Startuptasks);
                                }
                                // Matching is by exact equality of the lowercased name. The status
                                // changes to Infected even when bRaiseEvents is false; only
                                // building and storing the result depends on that flag.
                                if (item.Name.ToLower() == sInfected)
                                {
                                    item.ScanStatus = eScanStatus.Infected;

                                    if (bRaiseEvents)
                                    {
                                        ScanResult oDetected = MapFoundStartupItem(item);
                                        StoreResults(oDetected, eSecScanType.Startuptasks);
                                    }
                                }
                            });
                        }
                    });

                // Scan Folders
                StartupFolderScanner(lsStartupItems);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2140, ex);
            }
        }

        public bool StartupFolderScanner(List<cStartupItem> lsStartupItems, bool bRaiseEvent = true)
        {
            bool bResult;
            List<string> LsStartupFolderPathtoScan = null;

            bResult = false;
            try
            {
                // Loads the base directories if no scan has set them yet.
                if(BaseScanPaths == null)
                {
                    BaseScanPaths = cFileSystemHelper.GetSearchDirectoryList();
                }

                // When FolderScanner has already filled lsFoldersToScan, its folder names are
                // reused. Otherwise the folder-name update file is loaded into that same field.
                if(lsFoldersToScan == null)
                {
                    LoadStartupFolderFromDatabase(ref lsFoldersToScan);
                }
                
                //Fill LsStartupFolderPathtoScan with all possble combinations to scan
                LsStartupFolderPathtoScan = new List<string>();
                // Every base directory is joined with every folder name and lowercased, so 2 base
                // directories and 5 folder names give 10 paths.
                BaseScanPaths.ForEach(xFolder =>
                {
                    LsStartupFolderPathtoScan.AddRange(from x in this.lsFoldersToScan
                                                       select Path.Combine(xFolder, x).ToLower());
                });

                //Search Startup items Path for existance, this step is considered as Locked File scan
                lsStartupItems.Where(x => x.ScanStatus == eScanStatus.Clean && LsStartupFolderPathtoScan.FirstOrDefault(y => y == x.DirPath.ToLower()) != null).All(x =>
                     {
                         // An item reaches here only if it is still Clean and its lowercased
                         // DirPath equals one of the combined paths exactly, so an item inside a
                         // subfolder of a listed folder does not match. Enumerable.All with a
                         // lambda that always returns true visits every such item.
                         x.ScanStatus = eScanStatus.Infected;  //update status from clean to infected

                         // Raise event
                         if (ScanProgress != null)
                         {
                             // This progress event is raised for each flagged item regardless of
                             // bRaiseEvent.
                             ScanProgress(x.Path + cBase.C_CHARACTER_160 + x.Path, eSecScanType.Startuptasks);
                         }  

                         //Store it as infected
                         if (bRaiseEvent)
                         {                             
                             ScanResult oDetected = MapFoundStartupItem(x);
                             StoreResults(oDetected, eSecScanType.Startuptasks);
                         }
                         return true;
                     });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2142, ex);
            }
            finally
            {
                LsStartupFolderPathtoScan = null;
            }            

            return bResult;
        }

        public ScanResult MapFoundStartupItem(cStartupItem x)
        {
            ScanResult oScanResult = null;

            // Task and startup-folder entries are keyed by file path, and the two registry kinds
            // by key location and value name. Only these four startup types are mapped; the scan
            // type and category are then set on the mapped result.
            switch (x.StartupType)
            {
                case eStartupType.TaskSchedule:
                    oScanResult = new ScanResult() { StartupName = x.Name, FileName = x.Path, StartupType = eStartupType.TaskSchedule };
                    break;
                case eStartupType.RegistryDefault_64_32_view:
                    oScanResult = new ScanResult() { StartupName = x.Name, Key = x.Location, Value = x.ValueName, StartupType = eStartupType.RegistryDefault_64_32_view };
                    break;
                case eStartupType.Registry32View:
                    oScanResult = new ScanResult() { StartupName = x.Name, Key = x.Location, Value = x.ValueName, StartupType = eStartupType.Registry32View };
                    break;
                case eStartupType.StartupFolder:
                    oScanResult = new ScanResult() { StartupName = x.Name, FileName = x.Path, StartupType = eStartupType.StartupFolder };
                    break;
            }
            oScanResult.secScanType = eSecScanType.Startuptasks;
            oScanResult.SubCategory = eSubTypes.Sec_Startup;            

            return oScanResult;
        }

        public void FireFoxExtensionsScan()
        {
            List<string> lsAllProfilePathsCombined = null;

            try
            {
                Action<string> oProcessAddinFound = fullffExt =>
                    {
                        try
                        {
                            if (_oProcessAsyncBackgroundWorker.CancellationPending)
                            {
                                _oProcessAsyncBackgroundWorker.CancelAsync();
                                return;
                            }
                            FireFoxScanned++;

                            // Raise event
                            if (ScanProgress != null)
                            {
                                ScanProgress(fullffExt, eSecScanType.FireFoxExtensions);
                            }       


                            // Extension candidates are tested as files, and hits go to
                            // DeleteMainFile with the extra true argument during cleaning.
                            if (cFileSystemHelper.FileExists(fullffExt))
                            {
                                StoreResults(fullffExt, eSubTypes.Sec_FF, eSecScanType.FireFoxExtensions);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2144, ex);
                        }
                    };

                //Fetch FireFox extensions
                oLoader.FilldataFromDB<string>(ref LsFFExtensionsToScan, eSecScanType.FireFoxExtensions);

                //Create All Profile Paths
                lsAllProfilePathsCombined = new List<string>();
                // For each Mozilla profile, each extension name is formatted with two different
                // Constants templates, so 2 profiles and 3 extensions give 12 candidates.
                JunkPrivacyLocs.MozillaProfiles.ForEach(
                    basePath =>
                    {
                        lsAllProfilePathsCombined.AddRange(LsFFExtensionsToScan.Select(ffExt => string.Format(Constants.C_CHARACTER_2146, basePath, ffExt)));
                        lsAllProfilePathsCombined.AddRange(LsFFExtensionsToScan.Select(ffExt => string.Format(Constants.C_CHARACTER_2148, basePath, ffExt)));
                    });

                //Scan
                lsAllProfilePathsCombined.ForEach(oProcessAddinFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2150, ex);
            }
            finally
            {
                lsAllProfilePathsCombined = null;
                // The loaded list is dropped when the section ends, so the field is null after
                // every run, whether it succeeded or not.
                LsFFExtensionsToScan = null;
            }
        }

        public void FireFoxFilesScan()
        {
            List<string> lsAllProfilePathsCombined = null;

            try
            {
                Action<string> ProcessFileFound = fullffExt =>
                    {
                        try
                        {
                            if (_oProcessAsyncBackgroundWorker.CancellationPending)
                            {
                                _oProcessAsyncBackgroundWorker.CancelAsync();
                                return;
                            }
                            FireFoxScanned++;

                            // Raise event
                            if (ScanProgress != null)
                            {
                                ScanProgress(fullffExt, eSecScanType.FireFoxFiles);
                            }    

                            if (cFileSystemHelper.FileExists(fullffExt))
                            {
                                StoreResults(fullffExt, eSubTypes.Sec_FF, eSecScanType.FireFoxFiles);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2152, ex);
                        }
                    };

                //Get FireFox profile te be scanned
                oLoader.FilldataFromDB<string>(ref LsFFFilesToScan, eSecScanType.FireFoxFiles);

                //Create All Profile Paths
                lsAllProfilePathsCombined = new List<string>();
                JunkPrivacyLocs.MozillaProfiles.ForEach(
                    basePath =>
                    {
                        // Candidates are joined with Path.Combine and, unlike the file and folder
                        // sections, are not lowercased.
                        lsAllProfilePathsCombined.AddRange(LsFFFilesToScan.Select(ffFiles => Path.Combine(basePath, ffFiles)));
                    });

                //Scan Each Profiles
                lsAllProfilePathsCombined.ForEach(ProcessFileFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2154, ex);
            }
            finally
            {
                lsAllProfilePathsCombined = null;
                LsFFFilesToScan = null;
            }
        }

        /// <summary>
        /// Chrome extensions are checked as directories built with a format string per profile.
        /// </summary>
        private void ChromeExtensionsScan()
        {
            List<string> lsAllChromePathsCombined = null;

            try
            {
                Action<string> ProcessAddinFound = (fullgcExt => {
                    try
                    {
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }
                        ChomeScanned++;

                        // Raise event
                        if (ScanProgress != null)
                        {
                            ScanProgress(fullgcExt, eSecScanType.ChromeExtensions);
                        }    


                        // Counts as found only when DirectoryExists holds. CleanFoundMalwares
                        // later removes these hits with DeleteMainFolder, not DeleteMainFile.
                        if (cFileSystemHelper.DirectoryExists(fullgcExt))
                        {
                            StoreResults(fullgcExt, eSubTypes.Sec_GC, eSecScanType.ChromeExtensions);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("SecurityScanner::ChromeExtensionsScan::ProcessAddinFound", ex);
                    }
                });

                //fetch google chrome
                oLoader.FilldataFromDB<string>(ref LsGCExtensionsToScan, eSecScanType.ChromeExtensions);

                //Create All Profile Paths
                lsAllChromePathsCombined = new List<string>();
                JunkPrivacyLocs.ChromeProfiles.ForEach(
                    basePath =>
                    {
                        // Yields one candidate per profile and extension name.
                        lsAllChromePathsCombined.AddRange(LsGCExtensionsToScan.Select(gcExt => string.Format(Constants.C_CHARACTER_2156, basePath, gcExt)));
                    });

                lsAllChromePathsCombined.ForEach(ProcessAddinFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2150, ex);
            }
            finally
            {
                lsAllChromePathsCombined = null;
                LsGCExtensionsToScan = null;
            }
        }

        
        private void ChromeFilesScan()
        {
            List<string> lsAllChromePathsCombined = null;
            try
            {
                Action<string> ProcessFileFound = FullGCFiles =>
                    {
                        try
                        {
                            if (_oProcessAsyncBackgroundWorker.CancellationPending)
                            {
                                _oProcessAsyncBackgroundWorker.CancelAsync();
                                return;
                            }
                            ChomeScanned++;

                            // Raise event
                            if (ScanProgress != null)
                            {
                                ScanProgress(FullGCFiles, eSecScanType.ChromeFiles);
                            }    


                            if (cFileSystemHelper.FileExists(FullGCFiles))
                            {
                                StoreResults(FullGCFiles, eSubTypes.Sec_GC, eSecScanType.ChromeFiles);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2158, ex);
                        }
                    };

                //Get Chrome files to scan
                oLoader.FilldataFromDB<string>(ref LsGCFilesToScan, eSecScanType.ChromeFiles);

                //Create All Profile Paths
                lsAllChromePathsCombined = new List<string>();
                JunkPrivacyLocs.ChromeProfiles.ForEach(
                    basePath =>
                    {
                        LsGCFilesToScan.All(GCFiles =>
                        {
                            // A name containing the C_CHARACTER_2160 text yields one candidate
                            // from the C_CHARACTER_2162 template; any other name yields two, one
                            // from each template. With 2 profiles and one name of each kind, this
                            // gives 2 × (1 + 2) = 6 candidates.
                            if (GCFiles.Contains(cBase.C_CHARACTER_2160))
                            {
                                lsAllChromePathsCombined.Add(string.Format(Constants.C_CHARACTER_2162, basePath, GCFiles));
                            }
                            else
                            {
                                lsAllChromePathsCombined.Add(string.Format(Constants.C_CHARACTER_2162, basePath, GCFiles));
                                lsAllChromePathsCombined.Add(string.Format(Constants.C_CHARACTER_2164, basePath, GCFiles));
                            }
                            return true;
                        });
                    });

                //Scan Address, Check existance
                lsAllChromePathsCombined.ForEach(ProcessFileFound);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2166, ex);
            }
            finally
            {
                lsAllChromePathsCombined = null;
                LsGCFilesToScan = null;
            }
        }

        public bool InternetExplorerScanner()
        {
            // common vars for every method in Directory Scanner
            bool bResult = false;

            // Special vars for this method
            string sPattern = "";
            Regex RegexValueName;
            Regex SearchPatten;
            Action<cRegMainLight.ROOT_KEY, string, RegOperations.eRegWow64Options> SearchIEUrls;
            
            try
            {
                // get all info we need from db here
                if (!oLoader.FilldataFromDB<string>(ref LsIEURLs, eSecScanType.IEUrls))
                {
                    // Returns false at once when the URL list could not be loaded; no registry key
                    // is read in that case.
                    return false;
                }

                sPattern = "";
                // Builds one alternation from all the URLs, each escaped so that characters such
                // as dots match literally. Entries a.com and b.org give
                // (http[s]?://(a\.com))|(http[s]?://(b\.org)) once the trailing bar is cut. The
                // pattern is unanchored, so data containing such a URL anywhere matches.
                LsIEURLs.ForEach(x => { sPattern = sPattern + "(http[s]?://(" + Regex.Escape(x) + "))|"; });
                // Removes the '|' appended after the last alternative; left in place, it would add
                // an empty branch that matches every string.
                sPattern = sPattern.Substring(0, sPattern.Length - 1);

                SearchPatten = new Regex(sPattern);

                // A value name is selected when it contains Locale, URL or Start Page (\x20 is a
                // space). Matching is case-sensitive and unanchored, so a name like StartURL also
                // qualifies.
                string sRegex_ValueName = @"(Locale|URL|Start\x20Page)";
                RegexValueName = new Regex(sRegex_ValueName, RegexOptions.Compiled);

                SearchIEUrls = (root, subKey, oView) =>
                {                   
                    // Opens the key read-only in the requested view: the 32-bit option maps to the
                    // X86 hive view, and any other option to X64.
                    RegistryKey oRegKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(root), 
                        oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64).OpenSubKey(subKey, false);

                    if (oRegKey != null)
                    {
                        oRegKey.GetValueNames().Where(y => RegexValueName.IsMatch(y)).ToList().ForEach(valName =>
                            {
                                string valData = Convert.ToString(oRegKey.GetValue(valName));
                                
                                // Raise event
                                if (ScanProgress != null)
                                {
                                    // The progress text has the form root\key\value@data and is
                                    // raised for every selected value, whether or not its data
                                    // matches.
                                    ScanProgress(root + @"\" + subKey + @"\" + valName + @"@" + valData, eSecScanType.IEUrls);
                                }

                                // Empty or missing data is skipped before matching. A hit records
                                // the data as well, and that Data later makes DeleteRegistry
                                // overwrite the value instead of deleting it.
                                if (!string.IsNullOrEmpty(valData) && SearchPatten.IsMatch(valData))
                                {
                                    ScanResult oDetected = new ScanResult()
                                    {
                                        Root = root,
                                        Key = subKey,
                                        Value = valName,
                                        Data = valData,
                                        SubCategory = eSubTypes.Sec_IE,
                                        secScanType = eSecScanType.IEUrls,
                                        Registry32BitView = (oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY)
                                    };

                                    StoreResults(oDetected, eSecScanType.IEUrls);
                                }                                    
                            });
                    }
                    // The key is closed after its values are read; the null-conditional call
                    // covers keys that do not exist.
                    oRegKey?.Close();
                };

                // HKEY_CURRENT_USER
                cScanLocations.LS_HKCU_IEUrlLoc.ForEach(subKey =>
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }
                    // The HKCU and HKLM lists are searched in the 64-bit view. When GetPlatform
                    // reports X64, a third HKLM list is then searched in the 32-bit view.
                    SearchIEUrls(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, subKey, RegOperations.eRegWow64Options.KEY_WOW64_64KEY);                    
                });

                // HKEY_LOCAL_MACHINE
                cScanLocations.LS_HKLM_IEUrlLoc.ForEach(subKey =>
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }
                    SearchIEUrls(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, subKey, RegOperations.eRegWow64Options.KEY_WOW64_64KEY);                    
                });

                //Check 32bit View of HKLM Softwares
                if(NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                {
                    cScanLocations.LS_HKLM64_IEUrlLoc.ForEach(subKey =>
                    {
                        if (_oProcessAsyncBackgroundWorker.CancellationPending)
                        {
                            _oProcessAsyncBackgroundWorker.CancelAsync();
                            return;
                        }
                        SearchIEUrls(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, subKey, RegOperations.eRegWow64Options.KEY_WOW64_32KEY);
                    });
                }


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2170, ex);
            }

            return bResult;
        }
        #region OtherMethods

        //Reg Scan Key on Action
        public void ScanSubKeyAction(List<string> lsLocation, eSecScanType scanType, eSubTypes subCategory, cRegMainLight.ROOT_KEY root, string subKey, bool bScanin32BitView)
        {
            // bScanin32BitView selects the view passed to every check in the loop. Hits found in
            // the 32-bit view are flagged so that cleaning uses the same view.
            RegOperations.eRegWow64Options view = RegOperations.eRegWow64Options.KEY_WOW64_64KEY;
            if (bScanin32BitView)
            {
                view = RegOperations.eRegWow64Options.KEY_WOW64_32KEY;
            }

            lsLocation.ForEach(key =>
            {
                string subKEy = string.Empty;
                // The parent key and the item are joined with the C_CHARACTER_2178 separator,
                // unless the parent already ends with C_CHARACTER_2174 or C_CHARACTER_2176; in
                // that case they are concatenated directly.
                if (!key.EndsWith(cBase.C_CHARACTER_2174) && !key.EndsWith(cBase.C_CHARACTER_2176))
                {
                    subKEy = key + cBase.C_CHARACTER_2178 + subKey;
                }
                else
                {
                    subKEy = key + subKey;
                }                

                CheckRegistryExists(root, subKEy, scanType, subCategory, view);

                // Raise event
                if (ScanProgress != null)
                {
                    // Progress fires after each check, for every parent key, whether or not
                    // anything was found.
                    ScanProgress(root + cBase.C_CHARACTER_2180 + subKEy, scanType);
                }   
            });
        }

        public void CheckRegistryExists(cRegMainLight.ROOT_KEY root, string regkeyval, eSecScanType oType, eSubTypes subCategory, RegOperations.eRegWow64Options oView = RegOperations.eRegWow64Options.KEY_WOW64_64KEY)
        {            
            try
            {
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }

                string subKey = regkeyval;
                string valueName = string.Empty;
                // An entry of the form key|value is split on '|': the first part is the key and
                // the second the value name, and any further parts are ignored. Without a '|',
                // only the key's existence is tested.
                if (regkeyval.IndexOf('|') > -1)
                {
                    string[] strHold = regkeyval.Split('|');
                    subKey = strHold[0];
                    valueName = strHold[1];
                }                

                // 32 bit reg check
                if (oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY)
                {
                    // The 32-bit view is opened directly through RegistryExtensions, since
                    // _cLightning is used here only for the default view.
                    RegistryKey oRegKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(root), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(subKey, false);
                    if (string.IsNullOrEmpty(valueName))
                    {
                        if (oRegKey != null)
                        {
                            ScanResult oDetected = new ScanResult()
                            {
                                Root = root,
                                Key = subKey,
                                secScanType = oType,
                                SubCategory = subCategory,
                                Registry32BitView = true
                            };
                            this.StoreResults(oDetected, oType);
                        }
                    }
                    else
                    {
                        // A value counts as present only when GetValue returns non-null, so an
                        // existing key without that value records nothing.
                        if (oRegKey != null && (oRegKey.GetValue(valueName) != null))
                        {
                            ScanResult oDetected = new ScanResult()
                            {
                                Root = root,
                                Key = subKey,
                                Value = valueName,
                                secScanType = oType,
                                SubCategory = subCategory,
                                Registry32BitView = true
                            };
                            StoreResults(oDetected, oType);
                        }
                    }
                    // The opened key is closed here.
                    oRegKey?.Close();
                    oRegKey = null;
                }
                else
                {
                    if (string.IsNullOrEmpty(valueName))
                    {
                        // Default-view checks go through _cLightning, and their results leave
                        // Registry32BitView at its default.
                        if (_cLightning.KeyExists(root, subKey))
                        {
                            ScanResult oDetected = new ScanResult()
                            {
                                Root = root,
                                Key = subKey,
                                secScanType = oType,
                                SubCategory = subCategory
                            };
                            StoreResults(oDetected, oType);
                        }
                    }
                    else
                    {
                        if (_cLightning.ValueExists(root, subKey, valueName))
                        {
                            ScanResult oDetected = new ScanResult()
                            {
                                Root = root,
                                Key = subKey,
                                Value = valueName,
                                secScanType = oType,
                                SubCategory = subCategory
                            };
                            StoreResults(oDetected, oType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2184, ex);
            }
        }

        public void CleanFoundMalwares(IEnumerable<ScanResult> LsDetectedItems, ref int nCurrrentCount)
        {
            int nExistingCount = 0;

            try
            {
                // Raised before the loop, even when the sequence is empty.
                if (this.CleanInitiated != null)
                {
                    this.CleanInitiated(true, LsDetectedItems == null ? 0 : LsDetectedItems.Count());
                }
                
                // Enumerable.All keeps visiting items until the lambda returns false, which only
                // the stop check does. Every other path returns true and moves on to the next
                // item.
                LsDetectedItems.All(mItem =>
                    {
                        // Pausing blocks the calling thread, checking every 250 ms. The stop flag
                        // is examined only after the pause ends.
                        while (PauseClean)
                        {
                            System.Threading.Thread.Sleep(250);
                        }

                        if (this.StopClean)
                        {
                            return false;
                        }

                        // Raise event                            
                        if (CleanProgress != null)
                        {
                            // nExistingCount is local, so the numbering restarts at 1 on each
                            // call.
                            CleanProgress(++nExistingCount, mItem);
                        }
                        // Files and browser file hits go to DeleteMainFile, and Firefox extensions
                        // go there too with an extra true argument. Folders and Chrome extensions
                        // go to DeleteMainFolder, services to DeleteService, every registry-based
                        // type including IE URLs to DeleteRegistry, and startup hits to
                        // DeleteStartup. Cleaned becomes 1 on success and 0 otherwise; an unlisted
                        // type leaves Cleaned untouched.
                        switch (mItem.secScanType)
                        {
                            case eSecScanType.Files:
                                mItem.Cleaned = this.DeleteMainFile(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.Folders:
                                mItem.Cleaned = this.DeleteMainFolder(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.Services:
                                mItem.Cleaned = this.DeleteService(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.Softwares:
                            case eSecScanType.RegKeyVal:
                            case eSecScanType.RegCLSID:
                            case eSecScanType.IEUrls:
                            case eSecScanType.Products:
                                mItem.Cleaned = this.DeleteRegistry(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.Startuptasks:
                                mItem.Cleaned = this.DeleteStartup(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.ChromeExtensions:
                                mItem.Cleaned = this.DeleteMainFolder(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.ChromeFiles:
                            case eSecScanType.FireFoxFiles:
                                mItem.Cleaned = this.DeleteMainFile(mItem) == true ? 1 : 0;
                                break;
                            case eSecScanType.FireFoxExtensions:
                                mItem.Cleaned = this.DeleteMainFile(mItem, true) == true ? 1 : 0;
                                break;
                        }
                        return true;
                    });
            }
            catch (Exception ex)
            {
                // An exception that escapes the loop ends cleaning for the remaining items and is
                // logged here.
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2190, ex);
            }
            finally
            {
                if (this.CleanCompleted != null)
                {
                    this.CleanCompleted(GlobalObjects.ISREBOOTCLEANINGREQUIRED);
                }
            }
        }

        public bool DeleteStartup(ScanResult mItem)
        {
            bool bResult;
            bResult = false;
            cStartupItem x = null;
            try
            {
                // Rebuilds a cStartupItem from the stored result so the startup manager can find
                // it. Registry hits get their key formatted through C_CHARACTER_2192 and use the
                // startup name as the value name; task and folder hits carry the full path.
                switch (mItem.StartupType)
                {
                    case eStartupType.TaskSchedule:
                        x = new cStartupItem() { StartupType = mItem.StartupType, Name = mItem.StartupName, Location = eStartupType.TaskSchedule.ToString(), Path = mItem.FullPath};
                        break;
                    case eStartupType.RegistryDefault_64_32_view:
                    case eStartupType.Registry32View:
                        x = new cStartupItem() { StartupType = mItem.StartupType, Name = mItem.StartupName, ValueName = mItem.StartupName, Location = string.Format(Constants.C_CHARACTER_2192, mItem.Key), Path = mItem.FullPath};
                        break;
                    case eStartupType.StartupFolder:
                        x = new cStartupItem() { StartupType = mItem.StartupType, Name = mItem.StartupName, Location = eStartupType.TaskSchedule.ToString(), Path = mItem.FullPath};
                        break;
                }
                // Returns whatever the startup manager reports; an exception leaves the result
                // false.
                bResult = this.oStartManager.RemoveStartupItem(x);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2194, ex);
            }
            return bResult;
        }

        public bool DeleteRegistry(ScanResult oData)
        {
            bool bResult;
            RegistryKey oRegKey = null;
            bResult = false;
            try
            {
                // The 32-bit view is used only for results flagged Registry32BitView when
                // GetPlatform reports X64. Otherwise the key is opened through the helper's root
                // key. Both branches request write access.
                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64 && oData.Registry32BitView)
                {
                    oRegKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oData.Root), oData.Registry32BitView == true ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64).OpenSubKey(oData.Key, true);
                }
                else
                {
                    oRegKey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(oData.Root).OpenSubKey(oData.Key, true);
                }

                if (oRegKey != null)
                {
                    // A key-only hit, with no value name, is passed to DeleteSubKeyTree with an
                    // empty subkey name on the opened key.
                    if (string.IsNullOrEmpty(oData.Value))
                    {
                        oRegKey.DeleteSubKeyTree("");
                    }
                    else if (!string.IsNullOrEmpty(oData.Value) && !string.IsNullOrEmpty(oData.Data))
                    {
                        // A hit with both a value name and data, as the IE section produces, keeps
                        // the value, so the setting still exists afterwards but now holds the
                        // replacement text.
                        oRegKey.SetValue(oData.Value, DEFAULT_VALUEDATE_TOREPLACE);
                    }
                    else if (!string.IsNullOrEmpty(oData.Value))
                    {
                        // A value hit without data, as CheckRegistryExists produces, is deleted
                        // outright.
                        oRegKey.DeleteValue(oData.Value);
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(Constants.C_CHARACTER_2196, new object[] { oData.Root, oData.Key, oData.Value });
                    }
                    oRegKey.Close();
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.C_CHARACTER_2198, ex);
            }
            return bResult;
        }
        #endregion
    }
}
