using System.Windows;
using BelbeRio.Shield;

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
            oShields.StartMonitoring();
            oMainWindowReference = new MainWindow();
            oMainWindowReference.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            oShields.StopMonitoring();
            base.OnExit(e);
        }
    }
}
