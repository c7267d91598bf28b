using System;
using System.Windows;
using BelbeRio.Base;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.Dialogs;

namespace TALREVIK.UIClasses
{
    /// <summary>
    /// Shows the program's dialogs on the UI thread, from any thread, and waits for them.
    /// </summary>
    public static class cDialogNotifier
    {
        /// <summary>
        /// A message with the buttons of its type; the button the user chose, No when the window
        /// was closed otherwise.
        /// </summary>
        public static MessageDialogResult ShowDialog(string sTitle, string sDescription, MessageDialogType oDialogType, Window oOwner)
        {
            MessageDialogViewModel oViewModel = new MessageDialogViewModel();
            try
            {
                oViewModel.SetDialogType(sTitle, sDescription, oDialogType);
                cUIThread.UIThread(Application.Current.Dispatcher, () => new MessageDialog { DataContext = oViewModel, Owner = oOwner }.ShowDialog());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cDialogNotifier.ShowDialog", ex);
            }
            return oViewModel.oMessageDialogResult;
        }

        /// <summary>
        /// The offer of another product; true when the user accepted it.
        /// </summary>
        public static bool ShowOfferAppDialog(ActDisplayModelBase oItem)
        {
            OfferAppDialogViewModel oViewModel = new OfferAppDialogViewModel();
            try
            {
                oViewModel.SetContent(oItem);
                cUIThread.UIThread(Application.Current.Dispatcher, () => new OfferAppDialog { DataContext = oViewModel }.ShowDialog());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cDialogNotifier.ShowOfferAppDialog", ex);
            }
            return oViewModel.bIsAccept;
        }
    }
}
