/*
 * Holds one scan result: a Guid plus icon, scan phase and detected-item strings. Each string
 * setter reports its assignment through the inherited OnPropertyChanged, passing the property's
 * own name.
 */
using TALREVIK.ViewModel;
using Newtonsoft.Json;
using System;

namespace TALREVIK.Model.UC
{
    public class cDisplayResult : cBaseWindowModel
    {
        private Guid _sGuid;

        private string _Icon;

        private string _ScanPhase;

        private string _DetectedItem;

        public cDisplayResult()
        {
        }

        /// <summary>
        /// Unlike the string properties, assigning sGuid raises no change notification, so
        /// listeners are not told of a new value.
        /// </summary>
        public Guid sGuid
        {
            get { return _sGuid; }
            set { _sGuid = value; }
        }

        public string Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                _Icon = value;
                // The string passed must match the property name exactly, or listeners receive the
                // wrong name.
                OnPropertyChanged("Icon");
            }
        }

        public string ScanPhase
        {
            get
            {
                return _ScanPhase;
            }
            set
            {
                _ScanPhase = value;
                OnPropertyChanged("ScanPhase");
            }
        }
        public string DetectedItem
        {
            get
            {
                return _DetectedItem;
            }
            set
            {
                // Notification fires on every assignment, even when the value is unchanged.
                _DetectedItem = value;
                OnPropertyChanged("DetectedItem");
            }
        }
    }
}
