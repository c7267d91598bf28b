/*
 * Holds one driver's class GUID, name, status and device instance ID as plain properties, plus one
 * flag that is the only member to call the base model's OnPropertyChanged.
 */
namespace TALREVIK.ViewModel.NG
{
    public class DriverErrorDetails : cBaseWindowModel
    {
        private string _strClassGuid;

        public string strClassGuid
        {
            get { return _strClassGuid; }
            // Setters for the first four properties only store the value without calling
            // OnPropertyChanged, so changing them after binding sends no notification.
            set { _strClassGuid = value; }
        }


        private string _DriverName;

        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; }
        }

        private string _Status;

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private string _DeviceInstanceId;

        public string DeviceInstanceId
        {
            get { return _DeviceInstanceId; }
            set { _DeviceInstanceId = value; }
        }

        private bool _ProblemDetectedCount;

        public bool ProblemDetectedCount
        {
            get { return _ProblemDetectedCount; }
            // The property name is passed as a string literal, so renaming the property without
            // updating this string breaks its notification.
            set { _ProblemDetectedCount = value; OnPropertyChanged("ProblemDetectedCount"); }
        }

    }
}
