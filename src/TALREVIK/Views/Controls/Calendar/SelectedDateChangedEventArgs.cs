/*
 * Carries routed event data with the old and new selected dates, and either may be null. Both are
 * fixed at construction, and a matching handler delegate is declared alongside.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;


namespace TALREVIK.Views.Controls.Calendar
{
    public delegate void SelectedDateChangedEventHandler(object sender, SelectedDateChangedEventArgs e);

    public class SelectedDateChangedEventArgs : RoutedEventArgs
    {
        public SelectedDateChangedEventArgs(System.DateTime? oldDate, System.DateTime? newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public System.DateTime? OldDate { get; private set; }

        public System.DateTime? NewDate { get; private set; }
    }
}
