using System.Windows;

namespace TALREVIK.Views.TrayNG
{
    /// <summary>
    /// The tray pop-up for a harmful new startup item, at the bottom right of the screen; its view
    /// model is a WindowTrayStatupMonitorViewModel.
    /// </summary>
    public partial class WindowTrayStatupMonitor : Window
    {
        public WindowTrayStatupMonitor()
        {
            InitializeComponent();
            Left = SystemParameters.WorkArea.Right - Width;
            Top = SystemParameters.WorkArea.Bottom - Height;
        }
    }
}
