using System.Globalization;
using System.Windows;
using System.Windows.Controls;


namespace TALREVIK.Views.Controls.Calendar
{
    /// <summary>
    /// Handler for a single selected date change.
    /// </summary>
    public delegate void SelectedDateChangedEventHandler(object sender, SelectedDateChangedEventArgs e);
}
