/*
 * Extends the WPF text box with a routed Search event and a mode property that chooses which user
 * action raises it; handlers attach through the Search event wrapper, and the event bubbles from
 * the box up to its parent elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelbeRio.Base;

namespace TALREVIK.View.Controls
{
    /// <summary>
    /// A text box that raises the bubbling Search event: while typing in Instant mode, on Enter in
    /// Regular mode.
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        /// <summary>
        /// Instant is the default, so a box whose mode is never set raises Search on every text
        /// change, including text set from code or bindings.
        /// </summary>
        public static readonly DependencyProperty SearchModeProperty = DependencyProperty.Register("SearchMode", typeof(SearchTextBoxMode), typeof(SearchTextBox), new PropertyMetadata(SearchTextBoxMode.Instant));

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        public SearchTextBoxMode SearchMode
        {
            get { return (SearchTextBoxMode)GetValue(SearchModeProperty); }
            set { SetValue(SearchModeProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            try
            {
                // The base call raises TextChanged first, so its handlers run before any Search
                // handler.
                base.OnTextChanged(e);
                if (SearchMode == SearchTextBoxMode.Instant)
                    RaiseEvent(new RoutedEventArgs(SearchEvent));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SearchTextBox.OnTextChanged", ex);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
                // Only Enter counts in Regular mode; in Instant mode Enter raises nothing here,
                // because each edit has already raised Search.
                if (SearchMode == SearchTextBoxMode.Regular && e.Key == Key.Enter)
                    RaiseEvent(new RoutedEventArgs(SearchEvent));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SearchTextBox.OnKeyDown", ex);
            }
        }
    }
}
