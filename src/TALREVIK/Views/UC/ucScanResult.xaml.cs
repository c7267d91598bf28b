/*
 * Backs a scan-results view, wiring list input and a search box to the main window's view model,
 * which every handler reaches by casting App.oMainWindowReference.DataContext to
 * MainWindowViewModel. Key presses and left-button releases on the results list set
 * oScanResultViewModel.IsItemSelected. The search handler runs on the application dispatcher
 * through cUIThread.UIThread and either clears the filter text or forwards it to SearchScanResult,
 * depending on the current main screen. Each method that has a try block logs exceptions through
 * GlobalObjects.AppLogger instead of rethrowing them.
 */
using TALREVIK.View.Controls;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucScanResult.xaml
    /// </summary>
    public partial class ucScanResult : UserControl
    {
        private ContentControl oContentControl;

        #region Constructor
        public ucScanResult()
        {
            try
            {
                InitializeComponent();

                // The ContentControl is built in code and not added to any visual tree here;
                // RegisterName places it under "cntStart" in this control's name scope so it can
                // be looked up by that name.
                oContentControl = new ContentControl();
                oContentControl.VerticalAlignment = VerticalAlignment.Bottom;
                oContentControl.Name = "cntStart";
                RegisterName(oContentControl.Name, oContentControl);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Método constructor! en la clase ScaningResult.", ex);
            }
        }
        #endregion

        #region Methods

        // Function to animate the movement of the user control
        internal void AnimationMoveUserControl()
        {
            // If the "moveIn" resource is missing, FindResource throws; the error is logged and
            // the control does not move.
            try
            {
                // It finds the movement effect for the control
                Storyboard storyboardMoveScanResult = (Storyboard)FindResource(resourceKey: "moveIn");

                // Initializes the animation transition
                storyboardMoveScanResult.Begin(this);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Método AnimationMoveUserControl! en la clase ScaningResult.", ex);
            }
        }

        #endregion

        #region LstResultShow
        private void LstResultShow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A key press on the list counts as selecting an item, the same as a mouse click.
            if (e.IsDown)
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oScanResultViewModel.IsItemSelected = true;
            }
        }

        private void LstResultShow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.IsDown)
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oScanResultViewModel.IsItemSelected = true;
            }
        }

        /// <summary>
        /// Any left-button release on the list sets the flag, even on empty space, with no check of
        /// what was clicked.
        /// </summary>
        private void LstResultShow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((MainWindowViewModel)App.oMainWindowReference.DataContext).oScanResultViewModel.IsItemSelected = true;
        }

        #endregion

        /// <summary>
        /// Este método ejecuta el comando para filtrar la lista de resultados del escaneo con el texto de búsqueda
        /// </summary>
        /// <param name="sender">Objeto origen</param>
        /// <param name="e">Los parámetros del evento</param>
        [Obfuscation(Exclude = true, Feature = "renaming")]
        public void searchTxtFilter_Search(object sender, RoutedEventArgs e)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (sender != null)
                    {
                        SearchTextBox oSearchTextBox = sender as SearchTextBox;

                        if (oSearchTextBox != null)
                        {
                            // On the Scan or Cleaning screens the filter box is emptied rather
                            // than searched; on any other screen its text is passed to
                            // SearchScanResult.
                            if (((MainWindowViewModel)App.oMainWindowReference.DataContext).oLeftMenuMainScreen == BelbeRio.Base.cEnumsAll.eMainScreen.Scan ||
                                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oLeftMenuMainScreen == BelbeRio.Base.cEnumsAll.eMainScreen.Cleaning)
                            {
                                searchTxtFilterI.Text = string.Empty;
                            }
                            else
                            {
                                ((MainWindowViewModel)App.oMainWindowReference.DataContext).SearchScanResult(oSearchTextBox.Text);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Método searchTxtFilter_Search! en la clase ScaningResult.", ex);
            }
            finally
            {
                // Runs whether or not the search threw, so the filter box can receive input again.
                searchTxtFilterI.IsHitTestVisible = true;
            }
        }
    }
}
