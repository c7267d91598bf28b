/*
 * Carries routed event data for a calendar display mode change, holding the mode before and after
 * it, and declares a matching handler delegate. Both modes are fixed at construction because their
 * setters are private.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.Views.Controls.Calendar
{
    public delegate void DisplayModeChangedEventHandler(object sender, DisplayModeChangedEventArgs e);

    public class DisplayModeChangedEventArgs : RoutedEventArgs
    {
        public DisplayModeChangedEventArgs(DisplayType oldMode, DisplayType newMode)
        {
            OldMode = oldMode;
            NewMode = newMode;
        }

        public DisplayType OldMode { get; private set; }

        public DisplayType NewMode { get; private set; }
    }
}
