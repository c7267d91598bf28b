/*
 * Holds the data for one product entry shown in a user control: an id, icon, name and subtitle, a
 * link with its text, URL, parameters and tracking URL, description headings, website, privacy
 * policy and licence strings, and a list of executable paths. Values are stored and returned
 * unchanged, with no validation. Only IsClickedButton raises a change notification, using the
 * property name returned by ApplicationSync.xs. A bound view sees changes made through the other
 * setters only if it reads them after they are set.
 */
using System.Collections.Generic;
using BelbeRio.Base;
using TALREVIK.Properties;
using TALREVIK.Repository;
using TALREVIK.ViewModel.Utils;
using System.Windows;
using TALREVIK.View;
using Microsoft.Win32;

namespace TALREVIK.ViewModel.UC
{
    public class ActDisplayModelBase : BaseNotifyViewModel
    {
        private int _ProductId;
        private string _DisplayIcon;
        private string _ProductName;
        private string _ProductSubTitle;
        private string _sLinkText;
        private string _sLinkUrl;
        private string _sLinkParams;
        private string _sTrackURL;
        private bool _OpenInBrowser;
        public bool _InstallStatus;
        private bool _IsClickedButton;
        private string _DescHead1;
        private string _DescHead2;
        private string _sWebsite;
        private string _sPrivacyPolicy;
        private string _sEula;
        /// <summary>
        /// No list is created here, so AppExePath reads null until a caller assigns one.
        /// </summary>
        private List<string> _AppExePath;

        public int ProductId
        {
            get { return _ProductId; }
            set { _ProductId = value; }
        }

        public string DisplayIcon
        {
            get { return _DisplayIcon; }
            set { _DisplayIcon = value; }
        }

        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }

        public string ProductSubTitle
        {
            get { return _ProductSubTitle; }
            set { _ProductSubTitle = value; }
        }

        public string SLinkText
        {
            get { return _sLinkText; }
            set { _sLinkText = value; }
        }

        public string SLinkUrl
        {
            get { return _sLinkUrl; }
            set { _sLinkUrl = value; }
        }

        public string SLinkParams
        {
            get { return _sLinkParams; }
            set { _sLinkParams = value; }
        }

        public string STrackURL
        {
            get { return _sTrackURL; }
            set { _sTrackURL = value; }
        }

        public bool OpenInBrowser
        {
            get { return _OpenInBrowser; }
            set { _OpenInBrowser = value; }
        }

        /// <summary>
        /// Wraps the public field _InstallStatus, which can also be written directly without going
        /// through this property.
        /// </summary>
        public bool InstallStatus
        {
            get { return _InstallStatus; }
            set { _InstallStatus = value; }
        }

        /// <summary>
        /// Bound views are told about changes to this flag only.
        /// </summary>
        public bool IsClickedButton
        {
            get { return _IsClickedButton; }
            // The notification is raised on every assignment, even when the new value equals the
            // old one.
            set { _IsClickedButton = value; OnPropertyChanged(ApplicationSync.xs("cn6ljhntir7bqhsq")); }
        }

        public string DescHead1
        {
            get { return _DescHead1; }
            set { _DescHead1 = value; }
        }

        public string DescHead2
        {
            get { return _DescHead2; }
            set { _DescHead2 = value; }
        }

        public string SWebsite
        {
            get { return _sWebsite; }
            set { _sWebsite = value; }
        }

        public string SPrivacyPolicy
        {
            get { return _sPrivacyPolicy; }
            set { _sPrivacyPolicy = value; }
        }

        public string SEula
        {
            get { return _sEula; }
            set { _sEula = value; }
        }

        public List<string> AppExePath
        {
            get { return _AppExePath; }
            set { _AppExePath = value; }
        }
    }
}
