/*
 * Pairs a Scan_Type_Results item with an icon path and an arbitrary tag, and relays the item's
 * change events as its own notification. The relay runs only while bRaiseEvent is true;
 * SettingsModel clears the flag while it updates many items at once.
 */
using BelbeRio.Base;
using TALREVIK.Repository;
using TALREVIK.View;
using TALREVIK.ViewModel.Utils;
using System.ComponentModel;

namespace TALREVIK.ViewModel.UC.GenSettings
{
    public class SettingsMemberModel : BaseNotifyViewModel
    {
        private string _sIconPath;
        private Scan_Type_Results _Item;
        private object _Tag;
        public bool bRaiseEvent;

        public string sIconPath
        {
            get { return _sIconPath; }
            set { _sIconPath = value; }
        }

        public Scan_Type_Results Item
        {
            get { return _Item; }
            set { 
                _Item = value;
                // Assigning null throws here, because Item then reads null when the handler is
                // attached.
                Item.PropertyChanged += Item_PropertyChanged;
            }
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name of the item property that changed is ignored, so any change raises the same
            // single notification.
            if (bRaiseEvent)
                OnPropertyChanged(ApplicationSync.xs("h4zixo97qvdbeavb"));
        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public SettingsMemberModel()
        {
            // Relaying is on by default.
            bRaiseEvent = true;
        }

    }
}
