/*
 * Lists offer items from downloaded offer data, filtered by licence state, operating system,
 * source tag and language, and acts on the item a user clicks. InitData fetches the data through
 * GetOfferDataAfterExclusion, which drops excluded product ids. FilterOfferData then turns each
 * surviving entry into an ActDisplayModelBase on the UI thread and stores the result in LsActItems
 * for unregistered users or in LsActItemsReg for registered ones. The two commands send a clicked
 * item to a download, a browser link or a launch of an installed program, and a finished download
 * calls InitData again so install states refresh. GetOfferCount applies the same filters without
 * building display items and counts only entries that are not installed.
 */
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.UC;
using BelbeRio.Base;
using BelbeRio.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// View model for the tool box control. It holds the two offer lists and the empty-state flag
    /// that the view binds to, and it changes them only through InitData.
    /// </summary>
    public class ToolBoxViewModel : cBaseWindowModel
    {
        #region Member variables

        /// <summary>
        /// Set from the licence state in InitData. It decides which of the two lists is filled and
        /// which FilterOfferData variant runs.
        /// </summary>
        private bool _IsRegistered = false;
        /// <summary>
        /// Items for users whose licence is not Registered. Stays null until InitData first fills
        /// it.
        /// </summary>
        private ObservableCollection<ActDisplayModelBase> _LsActItems = null;
        /// <summary>
        /// Items for registered users. Their link is the buy URL, and their first description line
        /// comes from a price entry.
        /// </summary>
        private ObservableCollection<ActDisplayModelBase> _LsActItemsReg = null;
        private string _NoItemFound = null;
        /// <summary>
        /// True when the last InitData found no offer data at all or produced no items for the
        /// active list.
        /// </summary>
        private bool _IsNoItemFound = false;
        /// <summary>
        /// The UI thread's, as the view model is made on it.
        /// </summary>
        private readonly Dispatcher oDispatcher = Dispatcher.CurrentDispatcher;
        #endregion Member variables

        #region Member Properties 
        /// <summary>
        /// Every set raises a change notification, even when the value does not change. InitData is
        /// the only shown writer.
        /// </summary>
        public bool IsRegistered
        {
            get { return _IsRegistered; }
            set
            {
                _IsRegistered = value;
                this.OnPropertyChanged(nameof(IsRegistered));
            }
        }
        /// <summary>
        /// InitData replaces the whole collection instead of editing it in place, so each refresh
        /// hands bindings a new instance.
        /// </summary>
        public ObservableCollection<ActDisplayModelBase> LsActItems
        {
            get { return _LsActItems; }
            set
            {
                _LsActItems = value;
                this.OnPropertyChanged(nameof(LsActItems));
            }
        }
        /// <summary>
        /// Replaced as a whole by InitData in the registered branch, in the same way as LsActItems.
        /// </summary>
        public ObservableCollection<ActDisplayModelBase> LsActItemsReg
        {
            get { return _LsActItemsReg; }
            set
            {
                _LsActItemsReg = value;
                this.OnPropertyChanged(nameof(LsActItemsReg));
            }
        }
        public string NoItemFound
        {
            get { return _NoItemFound; }
            set
            {
                _NoItemFound = value;
                this.OnPropertyChanged(nameof(NoItemFound));
            }
        }
        /// <summary>
        /// Written both inside the UI-thread delegate and, when no data is found, directly on the
        /// calling thread.
        /// </summary>
        public bool IsNoItemFound
        {
            get { return _IsNoItemFound; }
            set
            {
                _IsNoItemFound = value;
                this.OnPropertyChanged(nameof(IsNoItemFound));
            }
        }
        #endregion Member Properties

        #region Constructor

        /// <summary>
        /// Does no loading. Both lists stay null until InitData runs.
        /// </summary>
        public ToolBoxViewModel()
        {
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Each read of this property builds a new DelegateCommand. Whether it can run follows the
        /// inherited CanExecute value, whatever the parameter.
        /// </summary>
        public ICommand IsClickedInstalled
        {
            get
            {
                return new DelegateCommand(ClickedInstalled, (param) => CanExecute);
            }
        }

        /// <summary>
        /// Like IsClickedInstalled, this builds a fresh command on each read. It sends the clicked
        /// item to RegisterInstalledClicked.
        /// </summary>
        public ICommand RegisterClickedInstalled
        {
            get
            {
                return new DelegateCommand(RegisterInstalledClicked, (param) => CanExecute);
            }
        }

        #endregion Properties
        #region Methods
        /// <summary>
        /// Handles a click on an unregistered-list item. Installed items are ignored, browser items
        /// open their link, and other items download only after the offer dialog is accepted. Every
        /// path that reaches the dialog ends in InitData, so the list is rebuilt whether or not the
        /// download runs.
        /// </summary>
        private void ClickedInstalled(object oCommandParameter)
        {
            try
            {

                if (oCommandParameter is ActDisplayModelBase)
                {
                    ActDisplayModelBase oCurrentActItem = (ActDisplayModelBase)oCommandParameter;
                    bool OpenInBrowser = false;
                    if (oCurrentActItem != null)
                    {
                        OpenInBrowser = oCurrentActItem.OpenInBrowser;
                        
                        // An item already installed needs nothing here, so the click does nothing.
                        if (oCurrentActItem.InstallStatus == true)
                        {
                            return;
                        }
                        if (OpenInBrowser == true)
                        {
                            OpenWebLink(oCurrentActItem.SLinkUrl);
                        }
                        else
                        {
                            // The dialog's boolean result decides between starting the download
                            // and simply refreshing the list.
                            if(cDialogNotifier.ShowOfferAppDialog(oCurrentActItem))
                            {
                                oCurrentActItem.IsClickedButton = true;
                                // The download runs on a separate task so the click handler
                                // returns at once. It writes to the startup path and passes the
                                // item's prepared parameters.
                                Task.Factory.StartNew<BelbeRio.Upgrader.eDownloadStatus>(() =>
                                    UIGlobalObjects.oNotificationManager.DowloadFile(oCurrentActItem.SLinkUrl, GlobalObjects.GetStartupPath(), oCurrentActItem.SLinkParams)).ContinueWith(res =>
                                 {
                                     // Clears the flag set before the download and refreshes the
                                     // lists. InitData sends its UI updates through oDispatcher,
                                     // so it can be called from this continuation.
                                     oCurrentActItem.IsClickedButton = false;
                                     InitData();
                                     // Any status other than Success, such as a failure or a
                                     // status that was never set, shows the download-failed
                                     // message after the refresh.
                                     if(res.Result!= BelbeRio.Upgrader.eDownloadStatus.Success)
                                     {
                                         cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("strDlgMsgProductDownloadFail"), MessageDialogType.OK, null);
                                     }
                                 });
                            }
                            else
                            {
                                // The dialog was declined, so the list is still rebuilt to reflect
                                // the current state.
                                InitData();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Error On Clicked OfferAction", e);
            }
        }

        /// <summary>
        /// Handles a click on a registered-list item. Traced cases: OpenInBrowser true and
        /// installed opens the link and then launches the app. OpenInBrowser true and not installed
        /// opens the link only. OpenInBrowser false and installed launches only. Both false opens
        /// the link only.
        /// </summary>
        private void RegisterInstalledClicked(object oCommandParameter)
        {
            try
            {                
                if (oCommandParameter is ActDisplayModelBase)
                {
                    ActDisplayModelBase oActDisplayModelBase = (ActDisplayModelBase)oCommandParameter;
                    if (oActDisplayModelBase != null)
                    {
                        // Items marked OpenInBrowser open their link first. Install state then
                        // decides whether the app is launched or the link is opened, once.
                        if (oActDisplayModelBase.OpenInBrowser == true)
                        {
                            OpenWebLink(oActDisplayModelBase.SLinkUrl);
                        }
                        if (oActDisplayModelBase.InstallStatus)
                        {
                            LaunchInstalledApp(oActDisplayModelBase);
                        }
                        else if (oActDisplayModelBase.OpenInBrowser == false)
                        {
                            OpenWebLink(oActDisplayModelBase.SLinkUrl);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Error On RegisterInstalledClicked", e);
            }
        }

        /// <summary>
        /// Starts the first existing executable from the item's path list. If none exists it opens
        /// the product website instead. If the list is null, nothing happens.
        /// </summary>
        private void LaunchInstalledApp(ActDisplayModelBase oActDisplayModelBase)
        {
            try
            {
                if(oActDisplayModelBase.AppExePath!=null)
                {
                    // Paths are tried in list order. For example, with ["C:\\A\\x.exe",
                    // "C:\\B\\x.exe"] where only the second exists, the second is started.
                    string sAppPath = oActDisplayModelBase.AppExePath.FirstOrDefault(X => cFileSystemHelper.FileExists(X));
                    if(!string.IsNullOrEmpty(sAppPath))
                    {
                        System.Diagnostics.Process.Start(sAppPath);
                    }
                    else
                    {
                        // No listed executable was found, so the website link is the fallback.
                        // OpenWebLink ignores it if it is not an http or https address.
                        OpenWebLink(oActDisplayModelBase.SWebsite);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Error On LaunchInstalledApp", e);
            }
        }

        /// <summary>
        /// Opens a URL only when it parses as an absolute http or https URI. Null, relative or
        /// other-scheme values, such as a file: or mailto: address, are dropped without a message
        /// or exception.
        /// </summary>
        private static void OpenWebLink(string sUrl)
        {
            Uri oUri;
            if (Uri.TryCreate(sUrl, UriKind.Absolute, out oUri) &&
                (oUri.Scheme == Uri.UriSchemeHttp || oUri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(oUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Returns NotStarted unless a download is actually attempted: when the parameter is not an
        /// ActDisplayModelBase, when the item opens in a browser, and when the item is already
        /// installed. Otherwise it returns whatever status DowloadFile reports. Errors are logged
        /// and the last status is returned.
        /// </summary>
        private BelbeRio.Upgrader.eDownloadStatus DownloadSelectedItem(object oCommandParameter)
        {
            string sDownloadUrl, sParams, sThumbUrl;
            BelbeRio.Upgrader.eDownloadStatus eDownloadStatus= BelbeRio.Upgrader.eDownloadStatus.NotStarted;
            try
            {
                sThumbUrl = null;
                sParams = null;
                sDownloadUrl = null;
                if (!(oCommandParameter is ActDisplayModelBase))
                {
                    return eDownloadStatus;
                }
                ActDisplayModelBase oActDisplayModelBase = (ActDisplayModelBase)oCommandParameter;
                sDownloadUrl = oActDisplayModelBase.SLinkUrl;
                sParams = oActDisplayModelBase.SLinkParams;

                    if (oActDisplayModelBase.OpenInBrowser == true)
                    {
                        OpenWebLink(sDownloadUrl);
                    }
                    else
                    {
                        if (oActDisplayModelBase.InstallStatus == false)
                        {
                            // This call runs on the current thread and blocks until DowloadFile
                            // returns. Its second argument is the local sThumbUrl, which is null
                            // here.
                            eDownloadStatus = UIGlobalObjects.oNotificationManager.DowloadFile(sDownloadUrl, sThumbUrl, sParams);
                        }
                    }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Error on Double Click Offer", e);
            }
            return eDownloadStatus;
        }

        /// <summary>
        /// Rebuilds the list that matches the current licence state and then asks the main window
        /// to show the offer count. Because each run creates new collections, it can be called
        /// repeatedly, for example after every download.
        /// </summary>
        public void InitData()
        {
            BelbeRio.Upgrader.cActCenterDetails oActFullDetails = null;
            try
            {
                // The licence state is read on every call, so a registration that happens while
                // the app runs takes effect on the next refresh.
                IsRegistered = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered);
                // Returns null when no downloaded data exists or loading fails. That case skips
                // the list rebuild and leaves the lists as they were.
                oActFullDetails = GetOfferDataAfterExclusion();
                if (oActFullDetails != null)
                {
                    ObservableCollection<ActDisplayModelBase> lstFinalData = new ObservableCollection<ActDisplayModelBase>();                    
                    // The caller waits until the UI thread runs this. Called from the UI thread,
                    // it runs inline.
                    cUIThread.UIThread(oDispatcher, new Action(() => {
                        if (!IsRegistered)
                        {
                            // true selects the unregistered variant, which keeps items that are
                            // not marked ShowInRegisterOnly.
                            lstFinalData = FilterOfferData(oActFullDetails, true);

                            if (lstFinalData.Count() > 0)
                            {
                                LsActItems = new ObservableCollection<ActDisplayModelBase>(lstFinalData);
                                IsNoItemFound = false;
                            }
                            else
                            {
                                // An empty result still replaces the list, so items from an
                                // earlier refresh do not linger next to the empty-state flag.
                                LsActItems = new ObservableCollection<ActDisplayModelBase>();
                                IsNoItemFound = true;
                            }
                        }
                        else
                        {
                            // false selects the registered variant, which drops items marked
                            // ShowInTrialOnly and requires a price entry for each item.
                            lstFinalData = FilterOfferData(oActFullDetails, false);
                            if (lstFinalData.Count() > 0)
                            {
                                LsActItemsReg = new ObservableCollection<ActDisplayModelBase>(lstFinalData);
                                IsNoItemFound = false;
                            }
                            else
                            {
                                LsActItemsReg = new ObservableCollection<ActDisplayModelBase>();
                                IsNoItemFound = true;
                            }
                        }
                    }));
                }
                else
                {
                    // Only the flag changes here. The current list contents stay bound.
                    IsNoItemFound = true;
                }
                
                
                // Runs even when no data was found, so the main window's count refreshes on every
                // InitData. It casts the main window's DataContext to MainWindowViewModel.
                cUIThread.UIThread(oDispatcher, () => { ((MainWindowViewModel)(App.oMainWindowReference.DataContext)).ShowOfferCount(); });
            }

            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error on InitData", ex);
            }
        }

        /// <summary>
        /// Builds display items from offer entries. Entries are kept only if they match the
        /// operating system, pass the source inclusion and exclusion lists, and have text for the
        /// current language or the default fallback. The registered variant also needs a price
        /// entry. A failure on one entry logs and skips that entry. A failure outside the loop
        /// returns the items gathered so far.
        /// </summary>
        private ObservableCollection<ActDisplayModelBase> FilterOfferData(BelbeRio.Upgrader.cActCenterDetails oActFullDetails, bool bIsNotRegister = false)
        {
            ObservableCollection<ActDisplayModelBase> lstResult = null;
            try
            {
                lstResult = new ObservableCollection<ActDisplayModelBase>();
                if (bIsNotRegister)
                {
                    // All is used only to visit each entry. Every path in the lambda returns true,
                    // so enumeration never stops early, and a skipped entry is one that returns
                    // before Add.
                    oActFullDetails.LsItems.Where(X => X.oNotiferType != BelbeRio.Upgrader.eNotifyType.ShowInRegisterOnly).All(X =>
                   {
                       try
                       {
                           bool bOSList = true, bInList = true, bOutList = true;
                           if (X.LsOSList != null)
                           {
                               // Blank and whitespace-only entries are removed from the entry's
                               // own lists in place, so an entry holding only blanks counts as
                               // having no restriction.
                               X.LsOSList.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                           }
                           if (X.InclusioncSrc != null)
                           {
                               X.InclusioncSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                           }
                           if (X.ExclusionSrc != null)
                           {
                               X.ExclusionSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                           }
                           // An empty list means no restriction of that kind. For example, an
                           // empty OS list admits every operating system.
                           bOSList = X.LsOSList.Count > 0;
                           bInList = X.InclusioncSrc.Count > 0;
                           bOutList = X.ExclusionSrc.Count > 0;
                           if (bOSList)
                           {
                               // A match is a case-insensitive substring test against the
                               // machine's OS description. For example, "windows 10" matches
                               // "Microsoft Windows 10 Pro", while "windows 7" does not, and that
                               // entry is skipped.
                               if (X.LsOSList.FirstOrDefault(x => GlobalObjects.oHardwareDetails.OS.ToLower().Contains(x.ToLower())) == null)
                               {
                                   return true;
                               }
                           }
                           // The source is lowercased but list entries are compared as stored, so
                           // only lowercase entries can match. If the list is not empty and lacks
                           // the source, the entry is skipped.
                           if (bInList)
                           {
                               if (!X.InclusioncSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                               {
                                   return true;
                               }
                           }
                           // A source found in the exclusion list skips the entry. In this variant
                           // inclusion is tested first, but either failure skips the entry, so the
                           // order does not change the result.
                           if (bOutList)
                           {
                               if (X.ExclusionSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                               {
                                   return true;
                               }
                           }
                           ActDisplayModelBase oActDisplayModelBase = new ActDisplayModelBase();
                           oActDisplayModelBase.ProductId = X.ProductID;
                           oActDisplayModelBase.ProductName = X.ProductName;
                           oActDisplayModelBase.DisplayIcon = X.IconUrl;
                           // Install status is computed once per entry and then picks between the
                           // installed and not-installed texts below.
                           oActDisplayModelBase.InstallStatus = GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg);
                           oActDisplayModelBase.SLinkUrl = X.DownloadURL;
                           oActDisplayModelBase.STrackURL = X.TrackUrl;
                           // The raw executable parameters are passed through
                           // GlobalObjects.PrepaireExeParam before being stored for the download
                           // call.
                           oActDisplayModelBase.SLinkParams = GlobalObjects.PrepaireExeParam(X.ExeParams);
                           oActDisplayModelBase.OpenInBrowser = X.DownloadURLIsWeb;
                           oActDisplayModelBase.SWebsite = X.WebsiteUrl;
                           oActDisplayModelBase.SEula = X.ProductEula;
                           oActDisplayModelBase.SPrivacyPolicy = X.ProductPrivacy;
                           // Copied into a new list, so later changes to the display item's paths
                           // do not touch the source entry.
                           oActDisplayModelBase.AppExePath = new List<string>(X.AppExePathList);
                           // Uses the text item whose language code matches the current UI
                           // language, compared case-insensitively. For example, "EN" in the data
                           // matches a current language abbreviation of "en".
                           BelbeRio.Upgrader.cActTextItem oTextItem = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                           if (oTextItem == null && X.bShowEnglish)
                           {
                               // The fallback is tried only when the entry allows English. The
                               // lowercased code is compared with the resource string exactly as
                               // loaded.
                               oTextItem = X.TextDetails.FirstOrDefault(y => y.LangCode.ToLower() == StringLoader.GetString("strDefaultLang"));
                           }
                           if (oTextItem != null)
                           {
                               oActDisplayModelBase.DescHead1 = oActDisplayModelBase.InstallStatus ? oTextItem.InstalledDesc : oTextItem.NotInstalledDesc;
                               oActDisplayModelBase.DescHead2 = oActDisplayModelBase.InstallStatus ? oTextItem.InstalledDesc2 : oTextItem.NotInstalledDesc2;
                               oActDisplayModelBase.SLinkText = oActDisplayModelBase.InstallStatus ? oTextItem.DlBtnInstalledText : oTextItem.DlBtnNotInstalledText;
                           }
                           else
                           {
                               // Without text in either language the entry cannot be shown, so it
                               // is skipped before Add.
                               return true;
                           }

                           lstResult.Add(oActDisplayModelBase);
                       }
                       catch (Exception ex)
                       {
                           // A failure on one entry logs and leaves that entry out. The loop goes
                           // on with the next entry because the lambda still returns true.
                           GlobalObjects.AppLogger.LogException("Error Row to Offer Data", ex);
                       }
                       return true;
                   });
                }
                else
                {
                    // The registered variant differs from the unregistered one in four ways: it
                    // excludes ShowInTrialOnly items, links to BuyNowUrl, needs a price entry, and
                    // takes DescHead1 from the price entry.
                    oActFullDetails.LsItems.Where(X => X.oNotiferType != BelbeRio.Upgrader.eNotifyType.ShowInTrialOnly).All(X =>
                    {
                        try
                        {
                            bool bOSList = true, bInList = true, bOutList = true;
                            if (X.LsOSList != null)
                            {
                                X.LsOSList.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                            }
                            if (X.InclusioncSrc != null)
                            {
                                X.InclusioncSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                            }
                            if (X.ExclusionSrc != null)
                            {
                                X.ExclusionSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                            }
                            bOSList = X.LsOSList.Count > 0;
                            bInList = X.InclusioncSrc.Count > 0;
                            bOutList = X.ExclusionSrc.Count > 0;
                            if (bOSList)
                            {
                                if (X.LsOSList.FirstOrDefault(x => GlobalObjects.oHardwareDetails.OS.ToLower().Contains(x.ToLower())) == null)
                                {
                                    return true;
                                }
                            }
                            // Exclusion is tested before inclusion here. A source in both lists is
                            // skipped either way.
                            if (bOutList)
                            {
                                if (X.ExclusionSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                                {
                                    return true;
                                }
                            }
                            if (bInList)
                            {
                                if (!X.InclusioncSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                                {
                                    return true;
                                }
                            }
                            ActDisplayModelBase oActDisplayModelBase = new ActDisplayModelBase();
                            oActDisplayModelBase.ProductId = X.ProductID;
                            oActDisplayModelBase.ProductName = X.ProductName;
                            oActDisplayModelBase.DisplayIcon = X.IconUrl;
                            oActDisplayModelBase.InstallStatus = GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg);
                            // Registered users get the buy link, not the download link, in
                            // SLinkUrl.
                            oActDisplayModelBase.SLinkUrl = X.BuyNowUrl;
                            oActDisplayModelBase.STrackURL = X.TrackUrl;
                            oActDisplayModelBase.SLinkParams = GlobalObjects.PrepaireExeParam(X.ExeParams);
                            oActDisplayModelBase.OpenInBrowser = X.DownloadURLIsWeb;
                            oActDisplayModelBase.SWebsite = X.WebsiteUrl;
                            oActDisplayModelBase.SEula = X.ProductEula;
                            oActDisplayModelBase.SPrivacyPolicy = X.ProductPrivacy;
                            oActDisplayModelBase.AppExePath = new List<string>(X.AppExePathList);
                            // Looks up the price entry whose country code matches
                            // GetCountryCodeForPrice(true), compared case-insensitively.
                            BelbeRio.Upgrader.cPriceDetail oPriceDetail = X.LsPriceDetails.FirstOrDefault(x => x.CountryCode.ToLower() == GlobalObjects.GetCountryCodeForPrice(true).ToLower());
                            BelbeRio.Upgrader.cActTextItem oTextItem = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                            if (oTextItem == null && X.bShowEnglish)
                            {
                                oTextItem = X.TextDetails.FirstOrDefault(y => y.LangCode.ToLower() == StringLoader.GetString("strDefaultLang"));
                                if (oPriceDetail == null)
                                {
                                    X.LsPriceDetails.FirstOrDefault(x => x.CountryCode.ToLower() == "eng");
                                }
                            }
                            if (oTextItem != null)
                            {
                                // The "eng" price entry is a fallback only when the entry allows
                                // English. It applies whether the text came from the current
                                // language or from the default fallback.
                                if (oPriceDetail == null && X.bShowEnglish)
                                {
                                    oPriceDetail = X.LsPriceDetails.FirstOrDefault(x => x.CountryCode.ToLower() == "eng");
                                }
                                if (oPriceDetail == null)
                                {
                                    // An entry with text but no usable price is skipped, so every
                                    // item in the registered list carries price text.
                                    return true;
                                }
                                oActDisplayModelBase.SLinkText = oActDisplayModelBase.InstallStatus ? oTextItem.DlBtnInstalledUrlText : oTextItem.DlBtnNotInstalledUrlText;
                                // The conditional binds looser than ??. Not installed gives
                                // SalePriceDesc. Installed gives SalePriceFoundDesc, or
                                // SalePriceDesc when that is null.
                                oActDisplayModelBase.DescHead1 = (!oActDisplayModelBase.InstallStatus) ? oPriceDetail.SalePriceDesc : oPriceDetail.SalePriceFoundDesc ?? oPriceDetail.SalePriceDesc;
                            }
                            else
                            {
                                return true;
                            }


                            lstResult.Add(oActDisplayModelBase);
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Error Row to Offer Data", ex);
                        }
                        return true;
                    });
                }
                // The list is built in full before this return. Setting the local to null in
                // finally does not affect the reference already being returned.
                return lstResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error on FilterOfferData()", ex);
                // Returns whatever was added before the failure. The result can be null only if
                // the collection itself was never created.
                return lstResult;
            }
            finally
            {
                lstResult = null;
            }
        }

        /// <summary>
        /// Counts offers with the same source, OS and language rules as FilterOfferData, but it
        /// leaves out any entry that is already installed. Returns 0 when there is no data or the
        /// outer block fails.
        /// </summary>
        internal int GetOfferCount()
        {
            int nResult = 0;
            BelbeRio.Upgrader.cActCenterDetails oActFullDetails = null;
            try
            {
                // True when the licence status is Registered. The branch below that runs when this
                // is false is the one that excludes ShowInRegisterOnly entries.
                bool bIsNotRegister = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered);
                oActFullDetails = GetOfferDataAfterExclusion();
                if (oActFullDetails != null)
                {
                    if (!bIsNotRegister)
                    {
                        // Install status is checked in the Where filter, before the other tests,
                        // so installed entries never reach the counter.
                        oActFullDetails.LsItems.Where(X => X.oNotiferType != BelbeRio.Upgrader.eNotifyType.ShowInRegisterOnly && !GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg)).All(X =>
                        {
                            try
                            {
                                bool bOSList = true, bInList = true, bOutList = true;
                                if (X.LsOSList != null)
                                {
                                    X.LsOSList.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                                }
                                if (X.InclusioncSrc != null)
                                {
                                    X.InclusioncSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                                }
                                if (X.ExclusionSrc != null)
                                {
                                    X.ExclusionSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                                }
                                bOSList = X.LsOSList.Count > 0;
                                bInList = X.InclusioncSrc.Count > 0;
                                bOutList = X.ExclusionSrc.Count > 0;
                                if (bOSList)
                                {
                                    if (X.LsOSList.FirstOrDefault(x => GlobalObjects.oHardwareDetails.OS.ToLower().Contains(x.ToLower())) == null)
                                    {
                                        return true;
                                    }
                                }
                                if (bOutList)
                                {
                                    if (X.ExclusionSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                                    {
                                        return true;
                                    }
                                }
                                if (bInList)
                                {
                                    if (!X.InclusioncSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                                    {
                                        return true;
                                    }
                                }
                                BelbeRio.Upgrader.cActTextItem oTextItem = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                                if (oTextItem == null && X.bShowEnglish)
                                {
                                    oTextItem = X.TextDetails.FirstOrDefault(y => y.LangCode.ToLower() == StringLoader.GetString("strDefaultLang"));
                                }
                                if (oTextItem != null)
                                {
                                    // In this branch, text in the current or fallback language is
                                    // enough for an entry to count.
                                    nResult++;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("Error Row to Offer Data Count", ex);
                            }
                            return true;
                        });
                    }
                    else
                    {
                        // Used when the licence is Registered. It drops ShowInTrialOnly entries
                        // and installed entries before testing.
                        oActFullDetails.LsItems.Where(X => X.oNotiferType != BelbeRio.Upgrader.eNotifyType.ShowInTrialOnly && !GlobalObjects.oHelper.CheckPathInstalled(X.InstalledPath, X.InstallTypeReg)).All(X =>
                        {
                            try
                            {
                                bool bOSList = true, bInList = true, bOutList = true;
                                if (X.LsOSList != null)
                                {
                                    X.LsOSList.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                                }
                                if (X.InclusioncSrc != null)
                                {
                                    X.InclusioncSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                                }
                                if (X.ExclusionSrc != null)
                                {
                                    X.ExclusionSrc.RemoveAll(x => string.IsNullOrEmpty(x.Trim()));
                                }
                                bOSList = X.LsOSList.Count > 0;
                                bInList = X.InclusioncSrc.Count > 0;
                                bOutList = X.ExclusionSrc.Count > 0;
                                if (bOSList)
                                {
                                    if (X.LsOSList.FirstOrDefault(x => GlobalObjects.oHardwareDetails.OS.ToLower().Contains(x.ToLower())) == null)
                                    {
                                        return true;
                                    }
                                }
                                if (bOutList)
                                {
                                    if (X.ExclusionSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                                    {
                                        return true;
                                    }
                                }
                                if (bInList)
                                {
                                    if (!X.InclusioncSrc.Contains(GlobalObjects.GetUTMSource().ToLower()))
                                    {
                                        return true;
                                    }
                                }
                                BelbeRio.Upgrader.cActTextItem oTextItem = X.TextDetails.FirstOrDefault(Y => Y.LangCode.ToLower() == GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                                if (oTextItem == null && X.bShowEnglish)
                                {
                                    oTextItem = X.TextDetails.FirstOrDefault(y => y.LangCode.ToLower() == StringLoader.GetString("strDefaultLang"));
                                }
                                if (oTextItem != null)
                                {
                                    BelbeRio.Upgrader.cPriceDetail oPriceDetail = X.LsPriceDetails.FirstOrDefault(x => x.CountryCode.ToLower() == GlobalObjects.GetCountryCodeForPrice(true).ToLower());
                                    if (oPriceDetail == null && X.bShowEnglish)
                                    {
                                        oPriceDetail = X.LsPriceDetails.FirstOrDefault(x => x.CountryCode.ToLower() == "eng");
                                    }
                                    // Mirrors the registered list: an entry counts only with both
                                    // text and a price entry. Apart from installed entries, the
                                    // count matches what FilterOfferData would build.
                                    if (oPriceDetail != null)
                                    {
                                        nResult++;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("Error Row to Offer Data Count", ex);
                            }
                            return true;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error on GetOfferCount()", ex);
            }
            // The count is a plain total of entries that passed, not of list items, since no
            // display items are built here.
            return nResult;
        }

        /// <summary>
        /// Loads the downloaded offer data and removes every entry whose ProductID is in the
        /// exclusion list. Returns null when nothing was downloaded. A failure returns whatever had
        /// been loaded before it.
        /// </summary>
        private BelbeRio.Upgrader.cActCenterDetails GetOfferDataAfterExclusion()
        {
            BelbeRio.Upgrader.cActCenterDetails oActFullDetails = null;
            List<int> lstExcludedProducttId = null;
            try
            {
                // A new UpgradeManager is created on each call, so every caller reads the data
                // anew instead of sharing a cached result in this class.
                BelbeRio.Upgrader.UpgradeManager oUpgradeManager = new BelbeRio.Upgrader.UpgradeManager();
                oActFullDetails = oUpgradeManager.GetDownloadedActData();
                lstExcludedProducttId = GlobalObjects.GetOfferExcuionProducts();
                if (lstExcludedProducttId.Count() > 0 && oActFullDetails != null)
                {
                    // Matching entries are removed in place from the loaded data's list. For
                    // example, with excluded ids [5, 9], entries 5 and 9 are removed and all
                    // others kept.
                    oActFullDetails.LsItems.RemoveAll(X => lstExcludedProducttId.Contains(X.ProductID));
                }
                return oActFullDetails;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error on GetOfferDataAfterExclusion()", ex);
                return oActFullDetails;
            }
            finally
            {
                // Clearing the local here does not change the object already handed back by the
                // return statement.
                oActFullDetails = null;
            }
        }

        #endregion Methods
    }
}
