/*
 * Finds or closes WPF windows among those Application.Current lists: one window by the view model
 * set as its DataContext, the others by their Name. Both methods log any exception and carry on,
 * and the lookup then gives null.
 */
using System;
using System.Linq;
using System.Windows;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.Utils
{
    public static class cWindowsUtils
    {
        /// <summary>
        /// The open window that shows the view model, or null.
        /// </summary>
        public static Window GetCorresponingWindow<T>(T oViewModel)
        {
            try
            {
                // Compares by reference, so a view model that is equal to the DataContext but is a
                // different instance matches no window.
                return Application.Current.Windows.OfType<Window>().FirstOrDefault(x => ReferenceEquals(x.DataContext, oViewModel));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cWindowsUtils.GetCorresponingWindow", ex);
                return null;
            }
        }

        /// <summary>
        /// Closes the open windows of that name.
        /// </summary>
        public static void CloseSpecificWindow(string sWindowName)
        {
            try
            {
                // ToList copies the matches first, so closing a window does not change the
                // sequence being walked.
                foreach (Window oWindow in Application.Current.Windows.OfType<Window>().Where(x => x.Name == sWindowName).ToList())
                    oWindow.Close();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cWindowsUtils.CloseSpecificWindow", ex);
            }
        }
    }
}
