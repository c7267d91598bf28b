using System.Globalization;
using System.Windows;
using System.Windows.Controls;


namespace TALREVIK.Views.Controls.Calendar
{
    /// <summary>
    /// Handler for a change to a set of selected dates.
    /// </summary>
    public delegate void SelectedDatesChangedEventHandler(object sender, SelectedDatesChangedEventArgs e);
}
