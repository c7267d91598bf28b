using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using BelbeRio.Base;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK
{
    /// <summary>
    /// The main window: the left menu and the user control of the screen it names.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainWindowViewModel oViewModel = new MainWindowViewModel();

        public MainWindow()
        {
            InitializeComponent();
            // The scan and the clean change these lists from their worker threads.
            BindingOperations.EnableCollectionSynchronization(oViewModel.LsScanItems, oViewModel.LsScanItems);
            BindingOperations.EnableCollectionSynchronization(oViewModel.oScanResultViewModel.LsScanResult, oViewModel.oScanResultViewModel.LsScanResult);
            oViewModel.PropertyChanged += oViewModel_PropertyChanged;
            DataContext = oViewModel;
            ShowScreen();
            oViewModel.ShowOfferCount();
        }

        private void oViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "oLeftMenuMainScreen")
                cUIThread.UIThread(Dispatcher, ShowScreen);
        }

        /// <summary>
        /// Shows the screen's user control, moving it in: the scanning list for the Scan and
        /// Cleaning screens, titled with the screen's name; the toolbox with its offers reloaded.
        /// </summary>
        private void ShowScreen()
        {
            try
            {
                cEnumsAll.eMainScreen oScreen = oViewModel.oLeftMenuMainScreen;
                bool bIsScanning = oScreen == cEnumsAll.eMainScreen.Scan || oScreen == cEnumsAll.eMainScreen.Cleaning;
                ucScanScreen.Visibility = bIsScanning ? Visibility.Visible : Visibility.Collapsed;
                ucScanResultScreen.Visibility = oScreen == cEnumsAll.eMainScreen.ScanResult ? Visibility.Visible : Visibility.Collapsed;
                cntToolBox.Visibility = oScreen == cEnumsAll.eMainScreen.ToolBox ? Visibility.Visible : Visibility.Collapsed;
                if (bIsScanning)
                {
                    ucScanScreen.InitControls(oScreen.ToString());
                    ucScanScreen.AnimationMoveUserControl();
                }
                else if (oScreen == cEnumsAll.eMainScreen.ScanResult)
                {
                    ucScanResultScreen.AnimationMoveUserControl();
                }
                else if (oScreen == cEnumsAll.eMainScreen.ToolBox)
                {
                    oViewModel.oToolBoxViewModel.InitData();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.ShowScreen", ex);
            }
        }
    }
}
