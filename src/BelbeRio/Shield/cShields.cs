/*
 * Relays real-time findings from four monitors (new startup entries, the Application event log,
 * the Recycle Bin and session switches) through the single RealTimeMonitorItemFound event, tagging
 * each with an eRealtimeMonitorType. StartMonitoring builds, subscribes and starts the monitors,
 * but only for a trial registration. StopMonitoring unsubscribes, stops and clears whichever
 * monitors exist. New startup entries first pass a prefix exclusion list and then a file-system
 * scan, whose callback reports only results that are not Clean. Recycle Bin changes are reported
 * only when the item count grows past the last reported count. Every handler logs and swallows its
 * own exceptions, so none reaches the monitor that raised the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Shields;
using BelbeRio.Base.StartupManager;
using BelbeRio.Base.SecScanner;
using Microsoft.Win32;
using BelbeRio.JunkBase;

namespace BelbeRio.Shield
{
    public class cShields
    {
        //Event Handling - Start		
        public event delMonitorItemFound RealTimeMonitorItemFound;		
        /// <summary>
        /// Receivers get the monitor type plus a payload whose runtime type follows from it:
        /// cRecycleBinItem, cApplicationEventLogDetail, cStartupItem or SessionSwitchReason.
        /// </summary>
        public delegate void delMonitorItemFound(cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType, object oResult);		
        //Event Handling - End	
        
        private cStartupMonitor oStartupMonitor;
        /// <summary>
        /// Each monitor field is null until StartMonitoring runs and again after StopMonitoring; a
        /// non-null value means its handler is currently subscribed.
        /// </summary>
        private cEventViewerMonitor oEventViewerMonitor;
        private cRecycleBinMonitor oRecycleBinMonitor;
        private cSystemMonitor oSystemMonitor;
        
        /// <summary>
        /// Highest Recycle Bin item count already reported. It starts at 0 and drops back to 0 when
        /// the bin shrinks, so later growth is reported again.
        /// </summary>
        private long nTotalRecycleBinCount;
        /// <summary>
        /// A new startup entry is suppressed when its display name or description starts with one
        /// of these names, ignoring case.
        /// </summary>
        private List<string> lstStartupExclusion;

        
        /// <summary>
        /// Only fills the exclusion list; no monitor runs until StartMonitoring is called.
        /// </summary>
        public cShields()
        {
            try
            {
                //cshield_Def begin
                lstStartupExclusion = new List<string> {"Dropbox", "Link layer Topology Discovery Mapper", "Microsoft SkyDrive Sign-in Assistant", "OverDrive"};
                //cshield_Def end
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.cshields", ex);
            }
        }
        
        internal void StartMonitoring()
        {
            try
            {
                // For any status other than Trial nothing happens, and monitors that already exist
                // keep running.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial)
                {
                    // Monitoring is skipped only when the VM-skip setting is on and the hardware
                    // is also detected as a virtual machine.
                    if (!GlobalObjects.SkipNotifierIfVM || !GlobalObjects.oHardwareDetails.IsVirtualMachine)
                    {
                        // An existing monitor is unsubscribed and stopped before it is replaced,
                        // so a second StartMonitoring call neither leaves the old one running nor
                        // attaches the handler twice. Removing it with a new delegate instance
                        // works because delegates compare by target and method.
                        if (oStartupMonitor != null)
                        {
                            oStartupMonitor.StartupItemAdded -= new cStartupMonitor.delStartupItemAdded(oStartupMonitor_StartupItemAdded);
                            oStartupMonitor.StopStartupMonitor();
                            oStartupMonitor = null;
                        }

                        // The handler is subscribed before the Start call, so it is already in
                        // place when the monitor raises its first event.
                        oStartupMonitor = new cStartupMonitor();
                        oStartupMonitor.StartupItemAdded += new cStartupMonitor.delStartupItemAdded(oStartupMonitor_StartupItemAdded);
                        oStartupMonitor.StartStartupMonitor();
                        
                        if (oEventViewerMonitor != null)
                        {
                            oEventViewerMonitor.ApplicationEventFound -= new cEventViewerMonitor.delApplicationEventFound(oEventViewerMonitor_ApplicationEventFound);
                            oEventViewerMonitor.StopEventViewerMonitor();
                            oEventViewerMonitor = null;
                        }

                        oEventViewerMonitor = new cEventViewerMonitor();
                        oEventViewerMonitor.ApplicationEventFound += new cEventViewerMonitor.delApplicationEventFound(oEventViewerMonitor_ApplicationEventFound);
                        oEventViewerMonitor.StartEventViewerMonitor();

                        if (oRecycleBinMonitor != null)
                        {
                            oRecycleBinMonitor.ApplicationEventFound -= new cRecycleBinMonitor.delApplicationEventFound(oRecycleBinMonitor_ApplicationEventFound);
                            oRecycleBinMonitor.StopRecycleBinMonitor();
                            oRecycleBinMonitor = null;
                        }

                        oRecycleBinMonitor = new cRecycleBinMonitor();
                        oRecycleBinMonitor.ApplicationEventFound += new cRecycleBinMonitor.delApplicationEventFound(oRecycleBinMonitor_ApplicationEventFound);
                        oRecycleBinMonitor.StartRecycleBinMonitor();

                        if (oSystemMonitor != null)
                        {
                            oSystemMonitor.SystemEventFound -= new cSystemMonitor.delSystemEventFound(oSystemMonitor_SystemEventFound);
                            oSystemMonitor.StopSystemMonitor();
                            oSystemMonitor = null;
                        }

                        oSystemMonitor = new cSystemMonitor();
                        oSystemMonitor.SystemEventFound += new cSystemMonitor.delSystemEventFound(oSystemMonitor_SystemEventFound);
                        oSystemMonitor.StartSystemMonitor();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.StartMonitoring", ex);
            }
        }

        /// <summary>
        /// On each bin change, the whole Recycle Bin is re-read through cJunkPrivacyScanner. A
        /// report is sent only when the size is positive and the total count exceeds the last
        /// reported count. sPath is passed through as the deleted item.
        /// </summary>
        private void oRecycleBinMonitor_ApplicationEventFound(string sPath)
        {
            try
            {
                // While the application is busy or nobody is subscribed, nothing is read or
                // reported, and nTotalRecycleBinCount stays unchanged.
                if (!GlobalObjects.IsAppBusy() && RealTimeMonitorItemFound != null)
                {
                    cRecycleBinItem oRecycleBinItem = null;
                    cPrivacyFoundItem oPrivacyFoundItem = null;

                    try
                    {
                        oRecycleBinItem = new cRecycleBinItem();
                        cJunkPrivacyScanner oJunkPrivacyScanner = new cJunkPrivacyScanner();
                        oPrivacyFoundItem = oJunkPrivacyScanner.GetRecycleBinItems();

                        if (oPrivacyFoundItem != null)
                        {
                            oRecycleBinItem.sDeletedItem = sPath;
                            oRecycleBinItem.TotalItemCount = oPrivacyFoundItem.TotalItem;
                            oRecycleBinItem.TotalItemSize = oPrivacyFoundItem.FileSize;

                            // A bin with total size 0 is never reported and leaves the stored
                            // count as it was.
                            if (oRecycleBinItem.TotalItemSize > 0)
                            {
                                // The stored count resets when the bin now holds fewer items than
                                // last reported. For example, stored 5 and current 3 gives 0, so
                                // the check below reports 3 and stores it. Stored 3 with current 3
                                // reports nothing, while current 4 reports and stores 4.
                                nTotalRecycleBinCount = nTotalRecycleBinCount > oPrivacyFoundItem.TotalItem ? 0 : nTotalRecycleBinCount;

                                if (oPrivacyFoundItem.TotalItem > nTotalRecycleBinCount)
                                {
                                    nTotalRecycleBinCount = oPrivacyFoundItem.TotalItem;
                                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.RecycleBinItem, oRecycleBinItem);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cShields.oRecycleBinMonitor_ApplicationEventFound", ex);
                    }
                    finally
                    {
                        oRecycleBinItem = null;
                        oPrivacyFoundItem = null;
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.oRecycleBinMonitor_ApplicationEventFound", ex);
            }
        }
        
        /// <summary>
        /// Forwards event-log findings unchanged. Entries about this program itself were already
        /// dropped inside cEventViewerMonitor.
        /// </summary>
        private void oEventViewerMonitor_ApplicationEventFound(cApplicationEventLogDetail oApplicationEventLogDetail)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy() && RealTimeMonitorItemFound != null)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.ApplicationEventLog, oApplicationEventLogDetail);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.oEventViewerMonitor_ApplicationEventFound", ex);
            }
        }

        /// <summary>
        /// A new startup entry is not reported directly. Unless it is excluded, it is scanned on
        /// its own, and the result arrives through oFileSystemScanner_StartupItemScanned.
        /// </summary>
        private void oStartupMonitor_StartupItemAdded(cStartupItem oStartupItem)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy() && RealTimeMonitorItemFound != null)
                {
                    try
                    {
                        if (!IsStartupExcluded(oStartupItem.DisplayName, oStartupItem.Desc))
                        {
                            cFileSysteScanner oFileSystemScanner = new cFileSysteScanner();
                            // A fresh scanner is created for each entry, and its handler is
                            // attached before AllStartupItemScanner runs, so the scan result can
                            // be delivered back here.
                            oFileSystemScanner.StartupItemScanned += new cFileSysteScanner.delStartupItemScanned(oFileSystemScanner_StartupItemScanned);
                            oFileSystemScanner.AllStartupItemScanner(new List<cStartupItem> { oStartupItem }, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cShields.oStartupMonitor_StartupItemAdded", ex);
                    }
                    finally
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.oStartupMonitor_StartupItemAdded", ex);
            }
        }

        /// <summary>
        /// Called by the scanner for each scanned entry. It checks neither IsAppBusy nor the
        /// subscriber; those were checked in oStartupMonitor_StartupItemAdded before the scan
        /// began.
        /// </summary>
        private void oFileSystemScanner_StartupItemScanned(cStartupItem oStartupItem)
        {
            try
            {
                // Only entries whose scan result is not Clean are reported.
                if (oStartupItem.ScanStatus != eScanStatus.Clean)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.StartupItem, oStartupItem);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.oFileSystemScanner_StartupItemScanned", ex);
            }
        }

        /// <summary>
        /// Each monitor is detached, stopped and set to null regardless of license status. Fields
        /// that are already null are skipped, so calling this twice, or before StartMonitoring, has
        /// no further effect.
        /// </summary>
        internal void StopMonitoring()
        {
            try
            {
                if (oStartupMonitor != null)
                {
                    oStartupMonitor.StartupItemAdded -= new cStartupMonitor.delStartupItemAdded(oStartupMonitor_StartupItemAdded);
                    oStartupMonitor.StopStartupMonitor();
                    oStartupMonitor = null;
                }

                if (oEventViewerMonitor != null)
                {
                    oEventViewerMonitor.ApplicationEventFound -= new cEventViewerMonitor.delApplicationEventFound(oEventViewerMonitor_ApplicationEventFound);
                    oEventViewerMonitor.StopEventViewerMonitor();
                    oEventViewerMonitor = null;
                }

                if (oRecycleBinMonitor != null)
                {
                    oRecycleBinMonitor.ApplicationEventFound -= new cRecycleBinMonitor.delApplicationEventFound(oRecycleBinMonitor_ApplicationEventFound);
                    oRecycleBinMonitor.StopRecycleBinMonitor();
                    oRecycleBinMonitor = null;
                }

                if (oSystemMonitor != null)
                {
                    oSystemMonitor.SystemEventFound -= new cSystemMonitor.delSystemEventFound(oSystemMonitor_SystemEventFound);
                    oSystemMonitor.StopSystemMonitor();
                    oSystemMonitor = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.StopMonitoring", ex);
            }
        }

        /// <summary>
        /// Session switches are forwarded only while the registration is still a trial, checked
        /// when the event arrives. Unlike the other handlers, there is no IsAppBusy gate here.
        /// </summary>
        private void oSystemMonitor_SystemEventFound(SessionSwitchReason oSessionSwitchReason)
        {
            try
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.SystemMonitorEvent, oSessionSwitchReason);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.oSystemMonitor_SystemEventFound", ex);
            }
        }

        /// <summary>
        /// Returns true when any exclusion name prefixes the display name or the description. If an
        /// exception occurs, it is logged and false is returned, so the entry then goes on to the
        /// scan.
        /// </summary>
        private bool IsStartupExcluded(string sDisplayName, string sDesc)
        {
            bool bFound = false;

            try
            {
                if (lstStartupExclusion.Count(X => IsContainsString(sDisplayName, X) || IsContainsString(sDesc, X)) > 0)
                {
                    bFound = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.IsStartupExcluded", ex);
            }

            return bFound;
        }

        /// <summary>
        /// Case-insensitive prefix test on sInput: "Dropbox Update" matches "Dropbox", but "My
        /// Dropbox" does not. A null or empty value on either side gives false.
        /// </summary>
        private bool IsContainsString(string sInput, string sStringToValidate)
        {
            bool bFound = false;

            try
            {
                if (!string.IsNullOrEmpty(sInput) && !string.IsNullOrEmpty(sStringToValidate))
                {
                    if (sInput.ToLower().StartsWith(sStringToValidate.ToLower()))
                    {
                        bFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.IsContainsString", ex);
            }

            return bFound;
        }
    }
}
