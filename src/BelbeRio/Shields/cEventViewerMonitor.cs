/*
 * Watches the Windows Application event log and handles each new entry that names an existing .exe
 * among its replacement strings. For such an entry it builds a cApplicationEventLogDetail from
 * that file's version info and raises ApplicationEventFound. StartEventViewerMonitor always runs
 * StopEventViewerMonitor first, which turns off raising, detaches and disposes any earlier log.
 * Entries about this program itself, matched by product description or executable path, are never
 * raised. cApplicationEventLogDetail is the plain payload handed to subscribers.
 */
using System;
using System.Linq;
using System.Diagnostics;
using BelbeRio.Base;
using System.Threading;
using BelbeRio.Utility;

namespace BelbeRio.Shields
{
    public class cEventViewerMonitor
    {
        //Event Handling - Start		
        public event delApplicationEventFound ApplicationEventFound;
        /// <summary>
        /// Raised from inside the EntryWritten handler, so it runs on whatever thread the EventLog
        /// notification uses, not on the thread that started monitoring.
        /// </summary>
        public delegate void delApplicationEventFound(cApplicationEventLogDetail oApplicationEventLogDetail);
        //Event Handling - End

        private ReaderWriterLockSlim oReaderWriterLockSlim;
        /// <summary>
        /// Non-null only between Start and Stop; holds the open Application log whose EntryWritten
        /// drives all detection here.
        /// </summary>
        private EventLog oEventLog;

        public cEventViewerMonitor()
        {
            try
            {
                oReaderWriterLockSlim = new ReaderWriterLockSlim();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.cEventViewerMonitor", ex);
            }
        }

        /// <summary>
        /// Calling this while already running replaces the log rather than adding a second
        /// subscription, because Stop runs first.
        /// </summary>
        internal void StartEventViewerMonitor()
        {
            try
            {
                StopEventViewerMonitor();
                // The handler is attached before EnableRaisingEvents is set, so it is in place
                // when notifications begin.
                oEventLog = new EventLog("Application");
                oEventLog.EntryWritten += new EntryWrittenEventHandler(oEventLog_EntryWritten);
                oEventLog.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.StartEventViewerMonitor", ex);
            }
        }

        internal void StopEventViewerMonitor()
        {
            try
            {
                if (oEventLog != null)
                {
                    // Raising is turned off before unsubscribing so no EntryWritten arrives on a
                    // half-released log; the log is then disposed, not left to its finalizer.
                    oEventLog.EnableRaisingEvents = false;
                    oEventLog.EntryWritten -= new EntryWrittenEventHandler(oEventLog_EntryWritten);
                    oEventLog.Dispose();
                    oEventLog = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.StopEventViewerMonitor", ex);
            }
        }

        /// <summary>
        /// Handles one new entry. Each replacement string that is an existing file ending in .exe
        /// (ignoring case) overwrites the detail fields, so when several such paths appear, the
        /// last one processed supplies the values. One path processed without an exception is
        /// enough to set bIsApplication.
        /// </summary>
        void oEventLog_EntryWritten(object sender, EntryWrittenEventArgs e)
        {
            cApplicationEventLogDetail oApplicationEventLogDetail = null;

            try
            {
                bool bIsApplication = false;

                if (sender != null)
                {
                    try
                    {
                        // The read lock is held for the whole entry and released in the finally
                        // below, even when processing throws.
                        oReaderWriterLockSlim.EnterReadLock();

                        oApplicationEventLogDetail = new cApplicationEventLogDetail();

                        foreach (string sCurrentReplacementString in e.Entry.ReplacementStrings)
                        {
                            // FileExists is checked first, so strings that are not file paths are
                            // dropped before the extension test.
                            if (cFileSystemHelper.FileExists(sCurrentReplacementString) && sCurrentReplacementString.ToLower().EndsWith(".exe"))
                            {
                                FileVersionInfo oFileVersionInfo = null;

                                try
                                {
                                    oApplicationEventLogDetail.sAppExePath = sCurrentReplacementString;
                                    oFileVersionInfo = FileVersionInfo.GetVersionInfo(sCurrentReplacementString);

                                    // Name choice: ProductName when the description mentions
                                    // "wrapper executable" or already contains the product name,
                                    // otherwise FileDescription; a missing description counts as
                                    // empty and a missing product name is never contained.
                                    if ((oFileVersionInfo.FileDescription ?? "").ToLower().Contains("wrapper executable"))
                                    {
                                        oApplicationEventLogDetail.sAppName = oFileVersionInfo.ProductName;
                                    }
                                    else
                                        if (!string.IsNullOrEmpty(oFileVersionInfo.ProductName) && (oFileVersionInfo.FileDescription ?? "").ToLower().Contains(oFileVersionInfo.ProductName.ToLower()))
                                        {
                                            oApplicationEventLogDetail.sAppName = oFileVersionInfo.ProductName;
                                        }
                                        else
                                        {
                                            oApplicationEventLogDetail.sAppName = oFileVersionInfo.FileDescription;
                                        }

                                    oApplicationEventLogDetail.sProviderName = oFileVersionInfo.CompanyName;
                                    // The cast keeps only the low 16 bits of InstanceId, which is
                                    // the event ID that Event Viewer displays; for example,
                                    // 0x400003E8 becomes 1000.
                                    UInt16 nEvent = (UInt16)e.Entry.InstanceId;
                                    oApplicationEventLogDetail.sEventID = Convert.ToString(nEvent);
                                    oApplicationEventLogDetail.sIconBase64 = cIconExtractor.GetBase64StringforIcon(sCurrentReplacementString);
                                    bIsApplication = true;
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("cEventViewerMonitor.oEventLog_EntryWritten - Not able process path length. :" + sCurrentReplacementString, ex);
                                }
                                finally
                                {
                                    oFileVersionInfo = null;
                                }
                            }
                        }

                        // Nothing is raised when no replacement string was a usable executable,
                        // when nobody is subscribed, or when the detail describes this program.
                        if (bIsApplication && ApplicationEventFound != null && !IsThisApplication(oApplicationEventLogDetail))
                        {
                            ApplicationEventFound(oApplicationEventLogDetail);
                        }
                    }
                    finally
                    {
                        oReaderWriterLockSlim.ExitReadLock();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.oEventLog_EntryWritten", ex);
            }
            finally
            {
                oApplicationEventLogDetail = null;
            }
        }

        /// <summary>
        /// Compares the chosen app name with this program's product description, or the exe path
        /// with this program's executable path, both trimmed and lowercased. If sAppName is null,
        /// Trim throws; the exception is logged and false is returned, so that entry is still
        /// raised.
        /// </summary>
        private bool IsThisApplication(cApplicationEventLogDetail oApplicationEventLogDetail)
        {
            bool bIsThisApplication = false;

            try
            {
                if (oApplicationEventLogDetail.sAppName.Trim().ToLower() == GlobalObjects.GetProductNameDesc().ToLower())
                {
                    bIsThisApplication = true;
                }
                else if (GlobalObjects.GetExecutablePath().Trim().ToLower().Equals(oApplicationEventLogDetail.sAppExePath.Trim().ToLower()))
                {
                    bIsThisApplication = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.IsThisApplication", ex);
            }

            return bIsThisApplication;
        }
    }

    /// <summary>
    /// Payload for ApplicationEventFound; the EntryWritten handler fills in the name, exe path,
    /// provider, event ID and Base64 icon.
    /// </summary>
    public class cApplicationEventLogDetail
    {
        private string sAppnameValue;
        /// <summary>
        /// This property gets or sets the value for sAppName.
        /// </summary>
        public string sAppName
        {
            get { return sAppnameValue; }
            set { sAppnameValue = value; }
        }

        private string sAppErrorMessageValue;
        /// <summary>
        /// This property gets or sets the value for sAppErrorMessage.
        /// </summary>
        public string sAppErrorMessage
        {
            get { return sAppErrorMessageValue; }
            set { sAppErrorMessageValue = value; }
        }

        private string sAppExePathValue;
        /// <summary>
        /// This property gets or sets the value for sAppExePath.
        /// </summary>
        public string sAppExePath
        {
            get { return sAppExePathValue; }
            set { sAppExePathValue = value; }
        }

        private string sAppCrashDateValue;
        /// <summary>
        /// This property gets or sets the value for sAppCrashDate.
        /// </summary>
        public string sAppCrashDate
        {
            get { return sAppCrashDateValue; }
            set { sAppCrashDateValue = value; }
        }

        private string sIconBase64Value;
        /// <summary>
        /// This property gets or sets the value for sIconBase64.
        /// </summary>
        public string sIconBase64
        {
            get { return sIconBase64Value; }
            set { sIconBase64Value = value; }
        }

        private string sProviderNameValue;
        /// <summary>
        /// This property gets or sets the value for sProviderName.
        /// </summary>
        public string sProviderName
        {
            get { return sProviderNameValue; }
            set { sProviderNameValue = value; }
        }

        private string sEventIDValue;
        /// <summary>
        /// This property gets or sets the value for sEventID.
        /// </summary>
        public string sEventID
        {
            get { return sEventIDValue; }
            set { sEventIDValue = value; }
        }
    }
}
