/*
 * Backs a dialog that offers a further product and lets the user accept it, decline it, or open
 * its website, EULA and privacy policy. The constructor sets placeholder text. SetContent then
 * copies the name, heading and icon from an ActDisplayModelBase and keeps that object for the
 * other commands. Accept sets the public bIsAccept flag. Cancel can record the product id so it is
 * excluded from later offers. Both, like Close, close the Window passed as the command parameter
 * through the application dispatcher. The link commands read the kept object, so SetContent has to
 * run before they are used.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using BelbeRio.Base;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.ViewModel.Dialogs
{
    public class OfferAppDialogViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Assigned only in SetContent and null until then. CancelClicked checks it for null; the
        /// link handlers read it directly, and any exception there is caught and logged.
        /// </summary>
        private ActDisplayModelBase oActDisplayModelBase;

        /// <summary>
        /// False by default; only AcceptClicked sets it, and nothing here sets it back to false.
        /// </summary>
        public bool bIsAccept;
        private bool _IsDoNotShowAgain;
        /// <summary>
        /// Read only in CancelClicked: when true at that moment, the product id is written to the
        /// exclusion list.
        /// </summary>
        public bool IsDoNotShowAgain
        {
            get { return _IsDoNotShowAgain; }
            set
            {
                _IsDoNotShowAgain = value;
                OnPropertyChanged("IsDoNotShowAgain");
            }
        }
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Assigned once in the constructor from the localized strings; SetContent does not change
        /// it.
        /// </summary>
        private string _Decription2;
        public string Decription2
        {
            get { return _Decription2; }
            set
            {
                _Decription2 = value;
            }
        }
        private string _DisplayIcon;
        public string DisplayIcon
        {
            get { return _DisplayIcon; }
            set
            {
                _DisplayIcon = value;
                OnPropertyChanged("DisplayIcon");
            }
        }

        #region DelegateCommand
        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(AcceptClicked, (param) => CanExecute); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(CancelClicked, (param) => CanExecute); }
        }

        public ICommand WebsiteCommand
        {
            get { return new DelegateCommand(WebsiteClicked, (param) => CanExecute); }
        }

        public ICommand EulaCommand
        {
            get { return new DelegateCommand(EulaClicked, (param) => CanExecute); }
        }

        public ICommand PrivacyPolicyCommand
        {
            get { return new DelegateCommand(PrivacyPolicyClicked, (param) => CanExecute); }
        }

        public ICommand CloseCommand
        {
            get { return new DelegateCommand(CloseClicked, (param) => CanExecute); }
        }
        #endregion DelegateCommand

        /// <summary>
        /// The close is marshalled to the UI thread through cUIThread.UIThread. Nothing else is
        /// recorded, so bIsAccept keeps its current value.
        /// </summary>
        private void CloseClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, ()=> ((Window)oCommandParameter).Close());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::CloseClicked", ex);
            }
        }

        /// <summary>
        /// Title and Description start as fixed English text and are replaced by product values
        /// when SetContent runs.
        /// </summary>
        public OfferAppDialogViewModel()
            : base()
        {
            try
            {
                Title = "Additional Software Offer";
                Description = "Additional Software Offer";
                Decription2 = StringLoader.GetString("AdditionalSoftwareDescription");

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::OfferAppDialogViewModel", ex);
            }
        }

        /// <summary>
        /// bIsAccept is set after the close request, and it is set even when the parameter is not a
        /// Window and nothing is closed.
        /// </summary>
        private void AcceptClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)oCommandParameter).Close());
                }
                bIsAccept = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::AcceptClicked", ex);
            }
        }

        /// <summary>
        /// Recording the exclusion has its own try block, so a failure there is logged under its
        /// own tag and the window still closes.
        /// </summary>
        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                try
                {
                    // Both conditions are needed: the checkbox must be ticked and SetContent must
                    // have supplied a product; otherwise nothing is recorded.
                    if (IsDoNotShowAgain && oActDisplayModelBase != null)
                    {
                        GlobalObjects.UpdateOfferExclusionProduct(oActDisplayModelBase.ProductId);
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::CancelClicked::UpdateOfferExclusionProduct", ex);
                }
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)oCommandParameter).Close());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::CancelClicked", ex);
            }
        }

        /// <summary>
        /// Prefers the product's own URL. For example, an empty or null SWebsite falls back to
        /// GlobalObjects.GetURLWeb(). Process.Start is given the URL string, and a failure to
        /// launch is logged.
        /// </summary>
        private void WebsiteClicked(object oCommandParameter)
        {
            try
            {
                if (!string.IsNullOrEmpty(oActDisplayModelBase.SWebsite))
                {
                    Process.Start(oActDisplayModelBase.SWebsite);
                }
                else
                {
                    Process.Start(GlobalObjects.GetURLWeb());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::WebsiteClicked", ex);
            }
        }

        /// <summary>
        /// Same fallback pattern as WebsiteClicked: SEula first, otherwise the global license
        /// agreement URL.
        /// </summary>
        private void EulaClicked(object oCommandParameter)
        {
            try
            {
                if (!string.IsNullOrEmpty(oActDisplayModelBase.SEula))
                {
                    Process.Start(oActDisplayModelBase.SEula);
                }
                else
                {
                    Process.Start(GlobalObjects.GetLicenseAggrementURL());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::EulaClicked", ex);
            }
        }

        /// <summary>
        /// Same fallback pattern, with SPrivacyPolicy and the global privacy policy URL.
        /// </summary>
        private void PrivacyPolicyClicked(object oCommandParameter)
        {
            try
            {
                if (!string.IsNullOrEmpty(oActDisplayModelBase.SPrivacyPolicy))
                {
                    Process.Start(oActDisplayModelBase.SPrivacyPolicy);
                }
                else
                {
                    Process.Start(GlobalObjects.GetPrivacyPolicyURL());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::PrivacyPolicyClicked", ex);
            }
        }

        /// <summary>
        /// The reference is stored first, so it stays set for the link and cancel commands even if
        /// a later property read throws and is logged.
        /// </summary>
        internal void SetContent(ActDisplayModelBase oActDisplayModelBase)
        {
            try
            {
                this.oActDisplayModelBase = oActDisplayModelBase;
                Title = oActDisplayModelBase.ProductName;
                Description = oActDisplayModelBase.DescHead2;
                DisplayIcon = oActDisplayModelBase.DisplayIcon;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel::SetContent", ex);
            }
        }
    }
}
