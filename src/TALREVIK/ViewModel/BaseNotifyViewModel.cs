using System;
using System.ComponentModel;
using BelbeRio.Base;

namespace TALREVIK.ViewModel
{
    /// <summary>
    /// Base of the bindable models: tells the view which property changed.
    /// </summary>
    public class BaseNotifyViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty name tells the view that every property changed.
        /// </summary>
        protected void OnPropertyChanged(string sPropertyName)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(sPropertyName));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BaseNotifyViewModel.OnPropertyChanged", ex);
            }
        }
    }
}
