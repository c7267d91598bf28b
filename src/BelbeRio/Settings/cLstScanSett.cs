/*
 * Holds a PropertyChanged event and a private helper that raises it with the given property name
 * when a handler is attached.
 */
using System.ComponentModel;

namespace BelbeRio.Settings
{
    public class cLstScanSett : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
