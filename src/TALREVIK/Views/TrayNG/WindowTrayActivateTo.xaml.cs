using System.Windows;
using System.Windows.Controls;
using TALREVIK.Properties;

namespace TALREVIK.Views.TrayNG
{
    /// <summary>
    /// Lógica de interacción para WindowTrayActivateTo.xaml
    /// </summary>
    public partial class WindowTrayActivateTo : Window
    {
        public WindowTrayActivateTo()
        {
            // Dis_50 is the default; the overloaded constructor replaces it after this one runs.
            oDiscount = ViewModel.eDiscount.Dis_50;
            
            this.InitializeComponent();
            // The window slides in from just past the work area's right edge to flush against it,
            // e.g. a right edge at 1920 animates Left from 1920 to 1570.
            this.daName.From = SystemParameters.WorkArea.Right;
            this.daName.To = SystemParameters.WorkArea.Right - this.Width;
            this.Loaded += WindowTrayActivateTo_Loaded;
        }

        public WindowTrayActivateTo(TALREVIK.ViewModel.eDiscount oDiscount) : this()
        {
            this.oDiscount = oDiscount;
        }

        private void WindowTrayActivateTo_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the resting position at the bottom-right of the work area; the Loaded
            // storyboard then animates Left from its From value.
            this.Left = SystemParameters.WorkArea.Right - this.Width;
            this.Top = SystemParameters.WorkArea.Bottom - this.Height;
        }

        private TALREVIK.ViewModel.eDiscount oDiscount;
    }
}
