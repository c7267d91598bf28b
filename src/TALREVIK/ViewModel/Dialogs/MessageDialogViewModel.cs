/*
 * Backs a modal message box by holding its title, description, optional second description, dialog
 * type and localized button captions for binding, and recording which button closed it. Code using
 * it calls one SetDialogType overload and shows the window bound to this model. Each button
 * command receives the view's Window as its parameter, stores the matching MessageDialogResult and
 * closes that window. The result is kept in an internal field that code in the same assembly can
 * read once the window has closed. It defaults to No, so a window closed without any of the four
 * commands reports No.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BelbeRio.Base;
using TALREVIK.ViewModel.NG;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.ViewModel.Dialogs
{
    public class MessageDialogViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Set to No by the constructor and overwritten only by the four click handlers, each time
        /// just before the window is closed.
        /// </summary>
        internal MessageDialogResult oMessageDialogResult;

        private WindowPopupNagViewModel oWindowPopupNagViewModel;

        private MessageDialogType _oMessageDialogType;
        /// <summary>
        /// Raises a change notification on every set, even when the value is the same, so bindings
        /// always re-read it.
        /// </summary>
        public MessageDialogType oMessageDialogType
        {
            get { return _oMessageDialogType; }
            set
            {
                _oMessageDialogType = value;
                OnPropertyChanged("oMessageDialogType");
            }
        }

        private bool _IsVisibleDescriptionChild;
        /// <summary>
        /// Starts false; only the four-argument SetDialogType turns it on, and nothing in this
        /// class turns it off again.
        /// </summary>
        public bool IsVisibleDescriptionChild
        {
            get { return _IsVisibleDescriptionChild; }
            set
            {
                _IsVisibleDescriptionChild = value;
                OnPropertyChanged("IsVisibleDescriptionChild");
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

        private string _DescriptionChild;
        public string DescriptionChild
        {
            get { return _DescriptionChild; }
            set
            {
                _DescriptionChild = value;
                OnPropertyChanged("DescriptionChild");
            }
        }

        private string _Ok;
        public string Ok
        {
            get { return _Ok; }
            set
            {
                _Ok = value;
                OnPropertyChanged("Ok");
            }
        }

        private string _Yes;
        public string Yes
        {
            get { return _Yes; }
            set
            {
                _Yes = value;
                OnPropertyChanged("Yes");
            }
        }

        private string _No;
        public string No
        {
            get { return _No; }
            set
            {
                _No = value;
                OnPropertyChanged("No");
            }
        }

        private string _Cancel;
        public string Cancel
        {
            get { return _Cancel; }
            set
            {
                _Cancel = value;
                OnPropertyChanged("Cancel");
            }
        }

        /// <summary>
        /// The default result is set before the try block, so it is defined even if loading a
        /// caption throws. In that case the exception is logged, and that caption and the ones
        /// after it stay null.
        /// </summary>
        public MessageDialogViewModel()
            : base()
        {
            oMessageDialogResult = MessageDialogResult.No;
            try
            {
                Ok = StringLoader.GetString("Ok");
                Cancel = StringLoader.GetString("Cancel");
                No = StringLoader.GetString("No");
                Yes = StringLoader.GetString("Yes");
                oWindowPopupNagViewModel = new WindowPopupNagViewModel();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::MessageDialogViewModel", ex);
            }
        }

        #region DelegateCommand
        /// <summary>
        /// Every read of a command property builds a new DelegateCommand. All four commands are
        /// gated by the same inherited CanExecute value.
        /// </summary>
        public ICommand YesCommand
        {
            get { return new DelegateCommand(YesClicked, (param) => CanExecute); }
        }

        public ICommand NoCommand
        {
            get { return new DelegateCommand(NoClicked, (param) => CanExecute); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(CancelClicked, (param) => CanExecute); }
        }

        public ICommand OkCommand
        {
            get { return new DelegateCommand(OkClicked, (param) => CanExecute); }
        }
        #endregion DelegateCommand

        /// <summary>
        /// Leaves DescriptionChild and IsVisibleDescriptionChild as they are, so the second text
        /// area keeps any earlier state.
        /// </summary>
        internal void SetDialogType(string sTitle, string sDescription, MessageDialogType oDialogType)
        {
            try
            {
                Title = sTitle;
                Description = sDescription;
                oMessageDialogType = oDialogType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::SetDialogType", ex);
            }
        }

        /// <summary>
        /// Same as the three-argument overload, but also fills the second description and makes its
        /// area visible.
        /// </summary>
        internal void SetDialogType(string sTitle, string sDescription, string sDescriptionChild, MessageDialogType oDialogType)
        {
            try
            {
                Title = sTitle;
                Description = sDescription;
                DescriptionChild = sDescriptionChild;
                oMessageDialogType = oDialogType;
                IsVisibleDescriptionChild = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::SetDialogType", ex);
            }
        }

        /// <summary>
        /// Does nothing unless the parameter is a Window: a null or other parameter leaves the
        /// result unchanged and the window open. The result is stored before Close because WPF
        /// raises the window's Closing and Closed events inside that call.
        /// </summary>
        private void YesClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oMessageDialogResult = MessageDialogResult.Yes;
                    ((Window)oCommandParameter).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::YesClicked", ex);
            }
        }

        /// <summary>
        /// Same pattern as YesClicked, recording No.
        /// </summary>
        private void NoClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oMessageDialogResult = MessageDialogResult.No;
                    ((Window)oCommandParameter).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::NoClicked", ex);
            }
        }

        /// <summary>
        /// Same pattern as YesClicked, recording Cancel.
        /// </summary>
        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oMessageDialogResult = MessageDialogResult.Cancel;
                    ((Window)oCommandParameter).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::CancelClicked", ex);
            }
        }

        /// <summary>
        /// Same pattern as YesClicked, recording OK.
        /// </summary>
        private void OkClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    oMessageDialogResult = MessageDialogResult.OK;

                    ((Window)oCommandParameter).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel::OkClicked", ex);
            }
        }
    }
}
