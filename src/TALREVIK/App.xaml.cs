using System;
using System.Windows;
using BelbeRio.Base;
using BelbeRio.Base.StartupManager;
using BelbeRio.Shield;
using TALREVIK.ViewModel.TrayNG;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.TrayNG;

namespace TALREVIK
{
    /// <summary>
    /// The program's start: creates the main window and joins the engine to it.
    /// </summary>
    public partial class App : Application
    {
        public static Window oMainWindowReference;

        /// <summary>
        /// The real-time shields, monitoring from start-up to exit.
        /// </summary>
        private cShields oShields;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            oShields = new cShields();
            oShields.RealTimeMonitorItemFound += oShields_RealTimeMonitorItemFound;
            oShields.StartMonitoring();
            oMainWindowReference = new MainWindow();
            oMainWindowReference.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            oShields.StopMonitoring();
            base.OnExit(e);
        }

        /// <summary>
        /// A harmful new startup item is shown in the tray pop-up; the shields' other findings
        /// have no window.
        /// </summary>
        private void oShields_RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType, object oResult)
        {
            try
            {
                if (oRealtimeMonitorType == cEnumsAll.eRealtimeMonitorType.StartupItem)
                {
                    cUIThread.UIThread(Dispatcher, () =>
                    {
                        WindowTrayStatupMonitorViewModel oViewModel = new WindowTrayStatupMonitorViewModel();
                        oViewModel.ResetData((cStartupItem)oResult);
                        new WindowTrayStatupMonitor { DataContext = oViewModel }.Show();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("App.oShields_RealTimeMonitorItemFound", ex);
            }
        }
    }
}
