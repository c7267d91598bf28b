/*
 * A view model for a tray notification window about one startup program, whose bindable properties
 * feed the window through change notifications raised by the base class. The constructor creates a
 * theme object and fills it with dark colours. It also sets the default button text and
 * description from string resources. ResetData then fills the title, program details, scan status
 * and icon from a startup item. The accept command records the nag source, closes the window on
 * the UI dispatcher and opens the purchase page.
 */
using System;
using System.Windows.Input;
using BelbeRio.Base;
using TALREVIK.Properties;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Utils;
using StartupManager = BelbeRio.Base.StartupManager;

namespace TALREVIK.ViewModel.TrayNG
{
    /// <summary>
    /// Every property setter below stores the value and raises OnPropertyChanged unconditionally,
    /// even when the new value equals the old one.
    /// </summary>
    public class WindowTrayStatupMonitorViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// SetThemeColor writes into the members of this object rather than replacing it, so the
        /// TrayNotifierTheme setter notifies only when the object itself is assigned.
        /// </summary>
        private cTrayNotifierTheme _TrayNotifierTheme;

        public cTrayNotifierTheme TrayNotifierTheme
        {
            get => _TrayNotifierTheme;
            set
            {
                _TrayNotifierTheme = value;
                OnPropertyChanged(nameof(TrayNotifierTheme));
            }
        }

        private string _Title;

        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _IconBase64;

        public string IconBase64
        {
            get => _IconBase64;
            set
            {
                _IconBase64 = value;
                OnPropertyChanged(nameof(IconBase64));
            }
        }

        private string _StartupAppTitle;

        public string StartupAppTitle
        {
            get => _StartupAppTitle;
            set
            {
                _StartupAppTitle = value;
                OnPropertyChanged(nameof(StartupAppTitle));
            }
        }


        private string _StartupAppName;

        public string StartupAppName
        {
            get => _StartupAppName;
            set
            {
                _StartupAppName = value;
                OnPropertyChanged(nameof(StartupAppName));
            }
        }

        private string _StartupAppCompay;

        public string StartupAppCompay
        {
            get => _StartupAppCompay;
            set
            {
                _StartupAppCompay = value;
                OnPropertyChanged(nameof(StartupAppCompay));
            }
        }

        private string _StartupAppStatus;

        public string StartupAppStatus
        {
            get => _StartupAppStatus;
            set
            {
                _StartupAppStatus = value;
                OnPropertyChanged(nameof(StartupAppStatus));
            }
        }

        private string _StartupAppDescription;

        public string StartupAppDescription
        {
            get => _StartupAppDescription;
            set
            {
                _StartupAppDescription = value;
                OnPropertyChanged(nameof(StartupAppDescription));
            }
        }

        /// <summary>
        /// Copied straight from the startup item in ResetData.
        /// </summary>
        private StartupManager.eScanStatus _ScanStatus;

        public StartupManager.eScanStatus ScanStatus
        {
            get => _ScanStatus;
            set
            {
                _ScanStatus = value;
                OnPropertyChanged(nameof(ScanStatus));
            }
        }

        /// <summary>
        /// Set to true in the constructor, and no other code in this class changes it.
        /// </summary>
        private bool _IsOneToOneAppTrialClean;

        public bool IsOneToOneAppTrialClean
        {
            get => _IsOneToOneAppTrialClean;
            set
            {
                _IsOneToOneAppTrialClean = value;
                OnPropertyChanged(nameof(IsOneToOneAppTrialClean));
            }
        }

        private string _strActionBtnText;

        public string strActionBtnText
        {
            get => _strActionBtnText;
            set
            {
                _strActionBtnText = value;
                OnPropertyChanged(nameof(strActionBtnText));
            }
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand around AcceptClicked. The
        /// command parameter, typically the window, is passed on to CloseThis.
        /// </summary>
        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(AcceptClicked); }
        }

        /// <summary>
        /// The nag-source marker is set before the window closes and the purchase page opens. If
        /// any step throws, the exception is logged and the later steps are skipped, so the window
        /// can stay open or the page may not open.
        /// </summary>
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_StartupNag;
                CloseThis(oCommandParameter);
                // Opens the purchase page for the PremiumPlus plan, with an empty first argument
                // and unknown discount and content types.
                UIGlobalObjects.OpenBuyNowUrl("", eDiscount.Unknown, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in AcceptClicked (WindowTrayStatupMonitorViewModel)", ex);
            }
        }

        /// <summary>
        /// Any failure is logged, leaving the view model partly initialised rather than throwing to
        /// the code that creates the window.
        /// </summary>
        public WindowTrayStatupMonitorViewModel()
        {
            try
            {
                // This must come before SetThemeColor, which writes into this object. Without it,
                // SetThemeColor would throw and only log the error.
                TrayNotifierTheme = new cTrayNotifierTheme();
                // SetThemeColor is private and called only here, so the window always starts with
                // the dark palette.
                SetThemeColor(eThemeType.DarkTheme);
                IsOneToOneAppTrialClean = true;
                this.strActionBtnText = StringLoader.GetString("strStartupMalwareScanBtn");
                // ResetData sets this description again from the same resource key, so it reads
                // the same before and after an item is loaded.
                this.StartupAppDescription = StringLoader.GetString("strStartupMalwareScanMsg");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in WindowTrayStatupMonitorViewModel", ex);
            }
        }

        #region Theems

        /// <summary>
        /// Each branch writes the same nine theme members. Colours are hex strings, and the
        /// eight-digit ItemBackColor carries an alpha byte ahead of RGB, as WPF parses it.
        /// </summary>
        private void SetThemeColor(eThemeType oThemeType)
        {
            try
            {
                switch (oThemeType)
                {
                    case eThemeType.DarkTheme:
                        TrayNotifierTheme.IsDarkTheme = true;
                        TrayNotifierTheme.BackColor = "#17181A";
                        TrayNotifierTheme.TopBackColor = "#090C0E";
                        TrayNotifierTheme.ItemBackColor = "#69FFFFFF";
                        TrayNotifierTheme.TimerCountColor = "#38454B";
                        TrayNotifierTheme.TextColor = "#FFFFFF";
                        TrayNotifierTheme.TimeLeftTextColor = "#C0C0C0";
                        TrayNotifierTheme.CountBackColor = "#E3F4FB";
                        TrayNotifierTheme.HyperLinkColor = "#68C3FF";
                        break;
                    case eThemeType.LightTheme:
                        TrayNotifierTheme.IsDarkTheme = false;
                        TrayNotifierTheme.BackColor = "#E3F4FB";
                        TrayNotifierTheme.TopBackColor = "#4BBEE9";
                        TrayNotifierTheme.ItemBackColor = "#F1F1F1";
                        TrayNotifierTheme.TimerCountColor = "#38454B";
                        TrayNotifierTheme.TextColor = "#000000";
                        TrayNotifierTheme.TimeLeftTextColor = "#48494D";
                        TrayNotifierTheme.CountBackColor = "#E3F4FB";
                        TrayNotifierTheme.HyperLinkColor = "#0074ff";
                        break;
                    // Used for any eThemeType value other than the two named ones.
                    default:
                        TrayNotifierTheme.IsDarkTheme = false;
                        TrayNotifierTheme.BackColor = "#E3F4FB";
                        TrayNotifierTheme.TopBackColor = "#000000";
                        TrayNotifierTheme.ItemBackColor = "#F1F1F1";
                        TrayNotifierTheme.TimerCountColor = "#38454B";
                        TrayNotifierTheme.TextColor = "#E3F4FB";
                        TrayNotifierTheme.TimeLeftTextColor = "#48494D";
                        TrayNotifierTheme.CountBackColor = "#E3F4FB";
                        TrayNotifierTheme.HyperLinkColor = "#0074ff";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in SetThemeColor (WindowTrayStatupMonitorViewModel)", ex);
            }
        }

        #endregion

        /// <summary>
        /// Fills every item-specific field for display. For example, a file-name label of "File
        /// name" and a DisplayName of "Updater.exe" give "File name: Updater.exe". A null item
        /// throws at the StartupAppName line after Title is set, and the exception is caught and
        /// logged, leaving the other fields as they were.
        /// </summary>
        internal void ResetData(StartupManager.cStartupItem oStartupItem)
        {
            try
            {
                // The title resource is a format string whose {0} is replaced with the OS display
                // name.
                Title = string.Format(StringLoader.GetString("strBitdefenderVirusStartupScanner"), GlobalObjects.oHardwareDetails.DisplayOS);
                StartupAppName = string.Format("{0}: {1}", StringLoader.GetString("strStartupFileName"), oStartupItem.DisplayName);
                StartupAppStatus = StringLoader.GetString("strStartupMalwareFound");
                StartupAppTitle = StringLoader.GetString("strStartupThreatFoundTitle");
                StartupAppDescription = StringLoader.GetString("strStartupMalwareScanMsg");
                ScanStatus = oStartupItem.ScanStatus;
                // Both null and empty icon strings fall back to the bundled default image, which
                // is converted into the same string form the item would supply.
                if (string.IsNullOrEmpty(oStartupItem.IconBase64))
                {
                    this.IconBase64 = BelbeRio.Utility.cIconExtractor.CreateIconFromImage(Resources.startup_default);
                }
                else
                {
                    this.IconBase64 = oStartupItem.IconBase64;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in (WindowTrayStatupMonitorView)", ex);
            }
        }

        /// <summary>
        /// Closes the window on the application dispatcher, because window operations have to run
        /// on the UI thread.
        /// </summary>
        private void CloseThis(object oCommandParameter)
        {
            try
            {
                // The delegate has its own handler, so failures inside it are logged with their
                // own message. The outer catch covers failures before dispatch, such as
                // Application.Current being null.
                TALREVIK.ViewModel.Utils.cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        if (oCommandParameter is System.Windows.Window)
                        {
                            // The result is recorded before Close, so it is already set when the
                            // window's closing events run.
                            oNotifierDlgResult = eNotifierDlgResult.Close;
                            ((System.Windows.Window)oCommandParameter).Close();
                        }
                        else
                        {
                            // Used when the parameter is not a Window, for example null. It finds
                            // the window tied to this view model and closes it by its Name.
                            ViewModel.Utils.cWindowsUtils.CloseSpecificWindow(ViewModel.Utils.cWindowsUtils.GetCorresponingWindow<WindowTrayStatupMonitorViewModel>(this).Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Exception in CloseThis UI thread (WindowTrayStatupMonitorViewModel)", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in CloseThis (WindowTrayStatupMonitorViewModel)", ex);
            }
        }
    }
}
