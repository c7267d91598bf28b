using System;
using BelbeRio.Base;
using Microsoft.Win32;

namespace BelbeRio.Shields
{
    /// <summary>
    /// Reports each switch of the user session (lock, unlock, logon, logoff, remote connect) with
    /// its reason.
    /// </summary>
    public class cSystemMonitor
    {
        public event delSystemEventFound SystemEventFound;
        public delegate void delSystemEventFound(SessionSwitchReason oSessionSwitchReason);

        internal void StartSystemMonitor()
        {
            try
            {
                StopSystemMonitor();
                SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemMonitor.StartSystemMonitor", ex);
            }
        }

        /// <summary>
        /// SystemEvents is static and holds its handlers, so they must be detached here.
        /// </summary>
        internal void StopSystemMonitor()
        {
            try
            {
                SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemMonitor.StopSystemMonitor", ex);
            }
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                SystemEventFound?.Invoke(e.Reason);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemMonitor.SystemEvents_SessionSwitch", ex);
            }
        }
    }
}
