/*
 * Groups SettingsMemberModel entries under a parent section and subtype, and exposes one check
 * state for the whole group. Reading ParentBaseSectionState gives true only when no member's
 * Item.SelectedState is false. Setting it writes the value to every member's item, then raises a
 * single notification. Every member must have a non-null Item, or these counts throw.
 */
using BelbeRio.Base;
using TALREVIK.Repository;
using TALREVIK.View;
using TALREVIK.ViewModel.Utils;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace TALREVIK.ViewModel.UC.GenSettings
{
    public class SettingsModel : BaseNotifyViewModel
    {
        private eBaseSections _ParentBaseSection;
        private eSubTypes _ParentSubTypes;

        private BindingList<SettingsMemberModel> _Members;

        private bool _ParentBaseSectionState;

        public SettingsModel()
        {
            Members = new BindingList<SettingsMemberModel>();
            // The handler is attached to this first list only, so a list assigned later through
            // Members is not watched.
            _Members.ListChanged += _Members_ListChanged;
        }

        void _Members_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (Members != null)
            {
                // With states true, false, true the count of unselected members is 1, so the state
                // is false. An empty list counts 0 and gives true.
                _ParentBaseSectionState = Members.Count(x => x.Item.SelectedState == false) == 0;

                OnPropertyChanged(ApplicationSync.xs("jgixyz0bx9qzsu"));
            }
        }

        public eBaseSections ParentBaseSection
        {
            get { return _ParentBaseSection; }
            set { _ParentBaseSection = value; }
        }

        public eSubTypes ParentSubTypes
        {
            get { return _ParentSubTypes; }
            set { _ParentSubTypes = value; }
        }

        public BindingList<SettingsMemberModel> Members
        {
            get { return _Members; }
            set { _Members = value; }
        }

        public bool ParentBaseSectionState
        {
            get { 
                // The state is recomputed on every read, so the backing field acts only as a
                // cache. A null list counts as all selected.
                if (Members == null)
                {
                    _ParentBaseSectionState = true;
                }
                else
                    _ParentBaseSectionState = Members.Count(x => x.Item.SelectedState == false) == 0; 
                return _ParentBaseSectionState; }
            set {
                // The comparison uses the cached field, which holds the last computed or assigned
                // value.
                if (_ParentBaseSectionState == value)
                    return;

                _ParentBaseSectionState = value;

                if (Members != null)
                    Members.All(x =>
                        {
                            // Relaying is paused so that each member does not raise its own
                            // notification while its item changes, and it is restored right after.
                            x.bRaiseEvent = false;
                            x.Item.SelectedState = _ParentBaseSectionState;
                            x.bRaiseEvent = true;
                            return true;
                        });

                OnPropertyChanged(ApplicationSync.xs("jgixyz0bx9qzsu"));
            }
        }
    }
}
