/*
 * Watches startup shortcut folders and startup registry keys, and raises StartupItemAdded for each
 * startup entry that appears after monitoring begins. A baseline of known items comes from
 * cStartupManager. Each folder or registry change reloads the manager's items, reports those
 * missing from the baseline, then adds them to it so they are not reported twice. The constructor
 * only builds the lists of folders and keys to watch. StartStartupMonitor refreshes the baseline
 * and creates the watchers, and StopStartupMonitor tears them down. The change handlers and
 * RemoveStartupItems share the baseline under one write lock.
 */
using BelbeRio.Base;
using BelbeRio.Base.StartupManager;
using BelbeRio.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BelbeRio.Shields
{
    public class cStartupMonitor
    {
        public delegate void delStartupItemAdded(cStartupItem oStartupItem);
        /// <summary>
        /// Raised from inside the change handlers while the write lock is held, so a slow
        /// subscriber delays every other change and any RemoveStartupItems call until it returns.
        /// </summary>
        public event delStartupItemAdded StartupItemAdded;

        /// <summary>
        /// Reused by both change handlers to re-read the current startup items, and recreated each
        /// time the baseline is loaded.
        /// </summary>
        private cStartupManager oStartupManager;
        /// <summary>
        /// Baseline of items already known or already reported; every comparison against it uses
        /// the lower-cased DisplayName.
        /// </summary>
        private List<cStartupItem> lstBefore;
        /// <summary>
        /// Folders to watch, built once in the constructor; each entry's watcher stays null until
        /// StartFolderMonitor and is set back to null on stop.
        /// </summary>
        private List<cFolderMonitorDetails> lstFolderWatcherDetails;
        /// <summary>
        /// Registry keys to watch, built once in the constructor; each entry's monitor stays null
        /// until StartRegistryMonitor finds the key.
        /// </summary>
        private List<cRegistryMonitorDetails> lstRegistryWatcherDetails;
        /// <summary>
        /// Serializes access to lstBefore and oStartupManager among folder events, registry events
        /// and RemoveStartupItems.
        /// </summary>
        private ReaderWriterLockSlim oReaderWriterLockSlim;
        
        /// <summary>
        /// Keeps a second StartStartupMonitor call from creating duplicate watchers;
        /// StopStartupMonitor clears it.
        /// </summary>
        private bool bIsMonitoringStarted;

        public cStartupMonitor()
        {
            oReaderWriterLockSlim = new ReaderWriterLockSlim();
            try
            {
                // Gives lstBefore and oStartupManager values right away; StartStartupMonitor loads
                // them again so the baseline matches the moment monitoring begins.
                LoadExsititngStartupItems();
                
                lstFolderWatcherDetails = new List<cFolderMonitorDetails>();
                // Covers the per-user and all-users startup folders plus the pinned taskbar
                // folder; their watchers are only created in StartFolderMonitor.
                lstFolderWatcherDetails.Add(new cFolderMonitorDetails() { oFileSystemWatcher = null, sFolderPath = Utils.GetSpecialFolderPath((int)Environment.SpecialFolder.Startup) });
                lstFolderWatcherDetails.Add(new cFolderMonitorDetails() { oFileSystemWatcher = null, sFolderPath = Utils.GetSpecialFolderPath((int)Environment.SpecialFolder.CommonStartup) });
                lstFolderWatcherDetails.Add(new cFolderMonitorDetails() { oFileSystemWatcher = null, sFolderPath = Environment.ExpandEnvironmentVariables("%AppData%\\Microsoft\\Internet Explorer\\Quick Launch\\User Pinned\\TaskBar") });

                lstRegistryWatcherDetails = new List<cRegistryMonitorDetails>();
                //cStartupLocation locations
                foreach (string sWOW32 in cStartupLocation.sHKLMWOW3264)
                {
                    // Entries here keep bIs32BitView false, so StartRegistryMonitor opens them
                    // through the X64 view.
                    cRegistryMonitorDetails oRegistryMonitorDetails = new cRegistryMonitorDetails();
                    oRegistryMonitorDetails.oRegistryMonitor = null;
                    oRegistryMonitorDetails.oRegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                    oRegistryMonitorDetails.sRegistryKey = sWOW32;
                    lstRegistryWatcherDetails.Add(oRegistryMonitorDetails);

                }
                foreach (string sHKCU in cStartupLocation.sHKCU)
                {
                    cRegistryMonitorDetails oRegistryMonitorDetails = new cRegistryMonitorDetails();
                    oRegistryMonitorDetails.oRegistryMonitor = null;
                    oRegistryMonitorDetails.oRegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;
                    oRegistryMonitorDetails.sRegistryKey = sHKCU;
                    lstRegistryWatcherDetails.Add(oRegistryMonitorDetails);
                }
                // On an X64 platform each key gets two entries, one per registry view, and on
                // other platforms only the default-view entry. For example, two keys in sHKLM give
                // four entries on X64 and two otherwise.
                foreach (string sHKLM in cStartupLocation.sHKLM)
                {
                    //32-bit view
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                    {
                        cRegistryMonitorDetails oRegistryMonitorDetails = new cRegistryMonitorDetails();
                        oRegistryMonitorDetails.oRegistryMonitor = null;
                        oRegistryMonitorDetails.oRegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                        oRegistryMonitorDetails.sRegistryKey = sHKLM;
                        oRegistryMonitorDetails.bIs32BitView = true;
                        lstRegistryWatcherDetails.Add(oRegistryMonitorDetails);
                    }
                    //64-bit view
                    cRegistryMonitorDetails oRegistryMonitorDetails64 = new cRegistryMonitorDetails();
                    oRegistryMonitorDetails64.oRegistryMonitor = null;
                    oRegistryMonitorDetails64.oRegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
                    oRegistryMonitorDetails64.sRegistryKey = sHKLM;
                    lstRegistryWatcherDetails.Add(oRegistryMonitorDetails64);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.constructor", ex);
            }
        }

        /// <summary>
        /// Drops every baseline entry whose DisplayName matches the given item's, ignoring case, so
        /// the item is reported again if it later reappears.
        /// </summary>
        internal void RemoveStartupItems(cStartupItem oStartupItem)
        {
            try
            {
                // The change handlers hold the same lock while they read or add to this list.
                oReaderWriterLockSlim.EnterWriteLock();
                try
                {
                    lstBefore.RemoveAll(X => X.DisplayName.ToLower() == oStartupItem.DisplayName.ToLower());
                }
                finally
                {
                    oReaderWriterLockSlim.ExitWriteLock();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.RemoveStartupItems", ex);
            }
        }

        internal void StartStartupMonitor()
        {
            try
            {
                // Only the first call after construction or after a stop reloads the baseline and
                // creates watchers.
                if (!bIsMonitoringStarted)
                {
                    // The baseline is reloaded before any watcher exists, so items already present
                    // at start are never reported as new.
                    LoadExsititngStartupItems();
                    StartFolderMonitor();
                    StartRegistryMonitor();
                    bIsMonitoringStarted = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.Start", ex);
            }
        }

        /// <summary>
        /// Also works when monitoring never started, because both stop helpers skip entries whose
        /// watcher or monitor is null. Clearing the flag lets a later start reload the baseline and
        /// build fresh watchers.
        /// </summary>
        internal void StopStartupMonitor()
        {
            try
            {
                StopFolderMonitor();
                StopRegistryMonitor();
                bIsMonitoringStarted = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.Stop", ex);
            }
        }

        private void LoadExsititngStartupItems()
        {
            try
            {
                // Replaces the baseline and the manager rather than clearing them, and takes no
                // lock; the shown callers run it before the watchers are active.
                lstBefore = new List<cStartupItem>();
                oStartupManager = new cStartupManager(true);
                oStartupManager.Get_StartManagerDetails(false, false);
                // ToList gives lstBefore its own list, so later refreshes of the manager do not
                // change which items the baseline holds.
                lstBefore.AddRange(oStartupManager.listStartupItemsWithoutDups.ToList());
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.LoadExsititngStartupItems", ex);
            }
        }

        private void StartFolderMonitor()
        {
            try
            {
                foreach (cFolderMonitorDetails oFolderWatcherDetails in lstFolderWatcherDetails)
                {
                    try
                    {
                        oFolderWatcherDetails.oFileSystemWatcher = new FileSystemWatcher();
                        // Only .lnk shortcut events are handled, both in the folder and in any
                        // subfolder.
                        oFolderWatcherDetails.oFileSystemWatcher.Filter = "*.lnk";
                        // A folder that does not exist makes this assignment throw. The inner
                        // catch logs it and moves on to the next folder, leaving this watcher
                        // assigned but not raising events.
                        oFolderWatcherDetails.oFileSystemWatcher.Path = oFolderWatcherDetails.sFolderPath;
                        oFolderWatcherDetails.oFileSystemWatcher.IncludeSubdirectories = true;
                        oFolderWatcherDetails.oFileSystemWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
                        oFolderWatcherDetails.oFileSystemWatcher.Created += new FileSystemEventHandler(oFileSystemWatcher_Created);
                        // Renames reuse the same handler; RenamedEventArgs derives from
                        // FileSystemEventArgs, so FullPath holds the new name.
                        oFolderWatcherDetails.oFileSystemWatcher.Renamed += new RenamedEventHandler(oFileSystemWatcher_Created);
                        oFolderWatcherDetails.oFileSystemWatcher.EnableRaisingEvents = true;
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupMonitor.StartFolderMonitor", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.StartFolderMonitor", ex);
            }
        }

        /// <summary>
        /// Handles a created or renamed shortcut. If its file name, extension included, matches no
        /// baseline DisplayName, it re-reads the startup items and reports the first whose
        /// DisplayName or Name equals that file name, ignoring case. For example, creating Foo.lnk
        /// reports an item only if one is named or displayed as foo.lnk.
        /// </summary>
        private void oFileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            cStartupItem oAddedStartupItem = null;
            try
            {
                oReaderWriterLockSlim.EnterWriteLock();
                try
                {
                    if (e == null)//no event args
                        return;

                    string sFileName = Path.GetFileName(e.FullPath);
                    // A shortcut already in the baseline stops here, without re-reading the
                    // startup items.
                    if (lstBefore.Count(X => X.DisplayName.ToLower() == sFileName.ToLower()) > 0)
                        return;

                    oStartupManager.Get_StartManagerDetails(false, false);
                    List<cStartupItem> lstAfter = new List<cStartupItem>();
                    lstAfter.AddRange(oStartupManager.listStartupItemsWithoutDups);
                    // With no match, the change is not an entry the manager lists, and nothing is
                    // reported.
                    oAddedStartupItem = lstAfter.FirstOrDefault(X => X.DisplayName.ToLower() == sFileName.ToLower() || X.Name.ToLower() == sFileName.ToLower());
                    if (oAddedStartupItem != null)
                    {
                        if (StartupItemAdded != null)
                        {
                            StartupItemAdded(oAddedStartupItem);
                        }
                        // The item is added only after the event returns normally. If a subscriber
                        // throws, the outer catch logs it and the item stays out of the baseline,
                        // so a later event can report it again.
                        lstBefore.Add(oAddedStartupItem);//update the before Collection with new item
                    }
                }
                finally
                {
                    oReaderWriterLockSlim.ExitWriteLock();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.oFileSystemWatcher_Created", ex);
            }
            finally
            {
                oAddedStartupItem = null;
                MemoryManagement.FlushMemory();
            }
        }

        private void StopFolderMonitor()
        {
            try
            {
                foreach (cFolderMonitorDetails oFolderWatcherDetails in lstFolderWatcherDetails)
                {
                    try
                    {
                        if (oFolderWatcherDetails.oFileSystemWatcher != null)
                        {
                            // Removing a freshly built delegate works because delegates with the
                            // same target and method compare equal.
                            oFolderWatcherDetails.oFileSystemWatcher.Created -= new FileSystemEventHandler(oFileSystemWatcher_Created);
                            oFolderWatcherDetails.oFileSystemWatcher.Renamed -= new RenamedEventHandler(oFileSystemWatcher_Created);
                            // Events are turned off before disposing, and the field is then nulled
                            // so a second stop skips this entry.
                            oFolderWatcherDetails.oFileSystemWatcher.EnableRaisingEvents = false;
                            oFolderWatcherDetails.oFileSystemWatcher.Dispose();
                            oFolderWatcherDetails.oFileSystemWatcher = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupMonitor.StopFolderMonitor", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.StopFolderMonitor", ex);
            }
        }

        /// <summary>
        /// Creates a cRegistryMonitor only for keys that exist in their hive and view. A missing
        /// key leaves oRegistryMonitor null and is not watched until the next start.
        /// </summary>
        private void StartRegistryMonitor()
        {
            try
            {
                foreach (cRegistryMonitorDetails oRegistryWatcherDetails in lstRegistryWatcherDetails)
                {
                    Microsoft.Win32.RegistryKey oRegKey = null;
                    // This default is overwritten for both known root keys; for any other root key
                    // oRegKey stays null, so no monitor is made.
                    Microsoft.Win32.RegistryHive oRegHive = Microsoft.Win32.RegistryHive.CurrentUser;
                    try
                    {
                        RegistryExtensions.RegistryHiveType oRegViewType = (oRegistryWatcherDetails.bIs32BitView ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64);
                        if (oRegistryWatcherDetails.oRegHive == cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE)
                        {
                            oRegHive = Microsoft.Win32.RegistryHive.LocalMachine;
                            // The key is opened read-only only to test that it exists; the monitor
                            // is built from the hive and path, not from this key.
                            oRegKey = RegistryExtensions.OpenBaseKey(oRegHive, oRegViewType).OpenSubKey(oRegistryWatcherDetails.sRegistryKey, false);
                        }
                        else if (oRegistryWatcherDetails.oRegHive == cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER)
                        {
                            oRegHive = Microsoft.Win32.RegistryHive.CurrentUser;
                            oRegKey = RegistryExtensions.OpenBaseKey(oRegHive, oRegViewType).OpenSubKey(oRegistryWatcherDetails.sRegistryKey, false);
                        }
                        if (oRegKey != null)//only if registry is present
                        {
                            oRegKey.Close();
                            oRegistryWatcherDetails.oRegistryMonitor = new cRegistryMonitor(oRegHive, oRegistryWatcherDetails.sRegistryKey);
                            if (oRegistryWatcherDetails.bIs32BitView)
                            {
                                oRegistryWatcherDetails.oRegistryMonitor.Is64BitMonitor = true;
                            }
                            oRegistryWatcherDetails.oRegistryMonitor.RegChanged += new EventHandler(oRegistryMonitor_RegChanged);
                            oRegistryWatcherDetails.oRegistryMonitor.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupMonitor.StartRegistryMonitor", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.StartRegistryMonitor", ex);
            }
        }

        /// <summary>
        /// Stops each running monitor, detaches the handler and drops the monitor; entries that
        /// never got a monitor are skipped.
        /// </summary>
        private void StopRegistryMonitor()
        {
            try
            {
                foreach (cRegistryMonitorDetails oRegistryWatcherDetails in lstRegistryWatcherDetails)
                {
                    try
                    {
                        if (oRegistryWatcherDetails.oRegistryMonitor != null)
                        {
                            if (oRegistryWatcherDetails.oRegistryMonitor.IsMonitoring)
                                oRegistryWatcherDetails.oRegistryMonitor.Stop();
                            oRegistryWatcherDetails.oRegistryMonitor.RegChanged -= new EventHandler(oRegistryMonitor_RegChanged);
                            oRegistryWatcherDetails.oRegistryMonitor = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupMonitor.StopRegistryMonitor", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.StopRegistryMonitor", ex);
            }
        }

        /// <summary>
        /// Handles a change under any watched key by re-reading all startup items and reporting
        /// each one whose DisplayName, ignoring case, is not in the baseline; which key changed is
        /// not used. Removed items are not reported and stay in the baseline.
        /// </summary>
        private void oRegistryMonitor_RegChanged(object sender, EventArgs e)
        {
            List<cStartupItem> lstAfter = null;
            List<cStartupItem> lstDifferences = null;
            try
            {
                oReaderWriterLockSlim.EnterWriteLock();
                try
                {
                    oStartupManager.Get_StartManagerDetails(false, false);
                    lstAfter = oStartupManager.listStartupItemsWithoutDups;

                    lstDifferences = new List<cStartupItem>();
                    // For example, with a baseline of A and B and a new listing of a, B and C,
                    // only C is reported, since a matches A.
                    lstDifferences.AddRange(lstAfter.Where(X => lstBefore.Count(Y => Y.DisplayName.ToLower() == X.DisplayName.ToLower()) == 0));
                    if (lstDifferences.Count() > 0)//if there are difference in startup listing
                    {
                        foreach (cStartupItem X in lstDifferences)
                        {
                            // Each item has its own catch, so a subscriber failing on one item
                            // does not stop the rest. The failed item is not added to the baseline
                            // and is reported again on the next change.
                            try
                            {
                                if (StartupItemAdded != null)//raise event
                                {
                                    StartupItemAdded(X);
                                }
                                lstBefore.Add(X);//update before collection when event is raised
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("cStartupMonitor.oRegistryMonitor_RegChanged", ex);
                            }
                        }
                    }
                }
                finally
                {
                    oReaderWriterLockSlim.ExitWriteLock();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupMonitor.oRegistryMonitor_RegChanged", ex);
            }
            finally
            {
                lstAfter = null;
                lstDifferences = null;

                MemoryManagement.FlushMemory();
            }
        }
    }

    /// <summary>
    /// Pairs a watched folder path with its watcher, which is null while monitoring is stopped.
    /// </summary>
    public class cFolderMonitorDetails
    {
        public FileSystemWatcher oFileSystemWatcher { get; set; }
        public string sFolderPath { get; set; }
    }

    /// <summary>
    /// One registry key to watch in one hive and view; oRegistryMonitor stays null until
    /// StartRegistryMonitor finds the key.
    /// </summary>
    public class cRegistryMonitorDetails
    {
        public cRegistryMonitor oRegistryMonitor { get; set; }
        public cRegMainLight.ROOT_KEY oRegHive { get; set; }
        public string sRegistryKey { get; set; }
        /// <summary>
        /// False selects the X64 registry view in StartRegistryMonitor, and true selects the X86
        /// view.
        /// </summary>
        public bool bIs32BitView { get; set; }
    }


}
