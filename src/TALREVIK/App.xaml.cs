using System.Windows;

namespace TALREVIK
{
    /// <summary>
    /// The program's start: creates the main window and joins the engine to it.
    /// </summary>
    public partial class App : Application
    {
        public static Window oMainWindowReference;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            oMainWindowReference = new MainWindow();
            oMainWindowReference.Show();
        }
    }
}
