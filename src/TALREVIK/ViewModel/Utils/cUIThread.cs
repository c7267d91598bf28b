using System;
using System.Windows.Threading;
using BelbeRio.Base;

namespace TALREVIK.ViewModel.Utils
{
    public static class cUIThread
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread and waits for it: at once when called on
        /// that thread.
        /// </summary>
        public static void UIThread(Dispatcher oDispatcher, Action oAction)
        {
            try
            {
                if (oDispatcher.CheckAccess())
                    oAction();
                else
                    oDispatcher.Invoke(DispatcherPriority.Send, oAction);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cUIThread.UIThread", ex);
            }
        }
    }
}
