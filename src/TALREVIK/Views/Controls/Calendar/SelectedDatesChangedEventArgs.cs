/*
 * Carries routed event data for a selection change, listing the removed and added dates, and
 * declares a matching handler delegate. The constructor keeps the caller's list references as
 * given, and a null list stays null.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;


namespace TALREVIK.Views.Controls.Calendar
{
    public delegate void SelectedDatesChangedEventHandler(object sender, SelectedDatesChangedEventArgs e);

    public class SelectedDatesChangedEventArgs : RoutedEventArgs
    {
        public SelectedDatesChangedEventArgs(System.Collections.IList removedItems, System.Collections.IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public System.Collections.IList RemovedItems { get; private set; }

        public System.Collections.IList AddedItems { get; private set; }
    }
}
