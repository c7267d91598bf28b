using TALREVIK.ViewModel;

namespace TALREVIK.Repository
{
    /// <summary>
    /// One scan type of a settings section, selected for the scan or not.
    /// </summary>
    public class Scan_Type_Results : BaseNotifyViewModel
    {
        private bool _SelectedState;

        public bool SelectedState
        {
            get { return _SelectedState; }
            set
            {
                _SelectedState = value;
                OnPropertyChanged("SelectedState");
            }
        }
    }
}
