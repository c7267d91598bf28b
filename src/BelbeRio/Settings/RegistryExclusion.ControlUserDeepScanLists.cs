/*
 * Builds hard-coded lists of registry exclusion entries. Each entry is an ExclusionItem that names
 * a hive, a lower-cased key path, an optional value name and data, and an eExclusionType that says
 * how the entry is matched. GetControlExclusionList turns every class ID from AllExclusionClsid
 * into three entries, adds fixed interface keys and two value-data entries, and then tags the
 * whole list as Control in one pass. The current-user and deep-scan lists set Category on each
 * entry as it is created. The methods share no state, and every call returns a freshly built list.
 */
using System;
using System.Collections.Generic;
using BelbeRio.Base;

namespace BelbeRio.Settings
{
    public partial class RegistryExclusion
    {
        /// <summary>
        /// Returns a new list on every call, so a caller may change it without touching later
        /// results. With the seven IDs shown it holds 42 entries: 7 × 3 = 21 built per ID, plus 19
        /// interface keys, plus 2 value-data entries. Entries appear in that order, and the per-ID
        /// entries follow the order of AllExclusionClsid.
        /// </summary>
        public List<ExclusionItem> GetControlExclusionList()
        {
            List<ExclusionItem> lsDefaultList = new List<ExclusionItem>();

            // Null or empty IDs are skipped, so a blank string added to AllExclusionClsid yields
            // no entries instead of keys like "clsid\\\inprocserver32".
            this.AllExclusionClsid().ForEach(clsid => 
            {
                if (string.IsNullOrEmpty(clsid))
                    return;

                // The key here is the same fixed inprocserver32 path for every ID; only ValueData
                // changes. That gives seven entries on one key that differ by data. For
                // "{20d04fe0-3aea-1069-a2d8-08002b30309d}" the entry is key
                // "clsid\{00021401-0000-0000-c000-000000000046}\inprocserver32", empty value name,
                // that ID as data, matched with ValueDataContains.
                lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"clsid\{00021401-0000-0000-c000-000000000046}\inprocserver32".ToLower(), ValueName = string.Empty, ValueData = clsid, ExclusionType = eExclusionType.ValueDataContains });
                // The key is built by concatenation. For "{645ff040-101b-9f08-00aa002f954e}"-style
                // IDs it becomes "clsid\{645ff040-...}\inprocserver32". ToLower keeps it
                // lower-case even if an upper-case ID is later added to the list.
                lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = ("clsid\\" + clsid + "\\inprocserver32").ToLower(), ValueName = string.Empty, ValueData = string.Empty,  ExclusionType = eExclusionType.KeyContains });
                // This is the ID's own key under clsid, without the inprocserver32 suffix, also
                // matched with KeyContains. Together with the line above, both the ID key and its
                // inprocserver32 subkey get an entry.
                lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = ("clsid\\" + clsid).ToLower(), ValueName = string.Empty, ValueData = string.Empty, ExclusionType = eExclusionType.KeyContains });
            });

            // These interface keys are matched with KeyExact, and ValueName and ValueData are left
            // unset, so each entry is identified by its key path alone.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0c7-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0c9-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0cb-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0cd-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0cf-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0d1-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0d3-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0d5-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0d7-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0d8-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0da-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0dc-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0de-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0e0-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0e2-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0e4-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0e5-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0ea-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"interface\{ecabb0eb-7f19-11d2-978e-0000f8757e2a}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // There is no RegKey here. OnlyValueDataContains makes value data the only criterion,
            // so this entry is not tied to one key.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, ValueData = "{f9043c85-f6f2-101a-a3c9-08002b2f49fb}".ToLower(), ExclusionType = eExclusionType.OnlyValueDataContains });
            // The literal is written in upper case and lowered here, so the stored data is
            // lower-case like the rest. The match kind is the enum member OnlyValueDataExtact.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, ValueData = "{3364614C-C3BB-4904-98E0-EFE3927CC00A}".ToLower(), ExclusionType = eExclusionType.OnlyValueDataExtact });

            // Category is set in one pass after all entries are built, so every control entry ends
            // up tagged Control even though none sets it when created. Any entry added after
            // this line would miss the tag.
            lsDefaultList.ForEach(item => item.Category = eSubTypes.Control);
            
            // The list is returned only after the Category pass above, so the caller gets every
            // entry tagged.
            return lsDefaultList;
        }

        /// <summary>
        /// Returns a new list of HKEY_CURRENT_USER entries on every call. Unlike the control list,
        /// each entry carries Category = CurrentUser from creation.
        /// </summary>
        private List<ExclusionItem> GetCurrentUserExlusionList()
        {
            List<ExclusionItem> lsDefaultList = new List<ExclusionItem>();

            // The key keeps a literal "{0}" format slot; nothing in this method fills it. No
            // ExclusionType is set, so this entry and the next take eExclusionType's default
            // value.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Policies\Microsoft\Office\{0}".ToLower(), });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Office\Excel".ToLower(), });
            // The next two entries are identical, so the list holds this key with KeyContains
            // twice.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Office\Excel\Security".ToLower(), ExclusionType = eExclusionType.KeyContains });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Office\Excel\Security".ToLower(), ExclusionType = eExclusionType.KeyContains });
            // Only the key is lower-cased; the value name "locale" and data "100" are stored as
            // written and matched with ValueDataExact.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Control Panel\International".ToLower(), ValueName = "locale", ValueData = "100", ExclusionType = eExclusionType.ValueDataExact });
            // No key is given, so this entry matches on value data containing "curprocessid"
            // anywhere under the hive.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER,  ValueData = "CurProcessId".ToLower(), ExclusionType = eExclusionType.OnlyValueDataContains });

            // The Explorer key and its Shell Folders and User Shell Folders subkeys each get their
            // own KeyExact entry.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // The value name comes from GlobalObjects.GetProductNameDesc() at call time,
            // lower-cased. If the product name changes, the next call picks it up.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Writable".ToLower(), ValueName = GlobalObjects.GetProductNameDesc().ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This is the same pattern as the line above, on the Fileexts key, with the product
            // name as value name.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.CurrentUser, RegHive = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Fileexts".ToLower(), ValueName = GlobalObjects.GetProductNameDesc().ToLower(), ExclusionType = eExclusionType.KeyExact});

            // The list returns with the eleven entries in the order added.
            return lsDefaultList;
        }

        /// <summary>
        /// Returns a new list of twelve HKEY_LOCAL_MACHINE entries on every call. Each has Category
        /// = DeepScan and KeyExact matching, with no value name or data.
        /// </summary>
        private List<ExclusionItem> GetDeepScanExlusionList()
        {
            List<ExclusionItem> lsDefaultList = new List<ExclusionItem>();

            // Like the current-user Office policy entry, this key keeps a literal "{0}" format
            // slot that nothing here fills.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"Software\Policies\Microsoft\Office\{0}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SYSTEM\CurrentControlSet\Control\Session Manager".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Memory Management".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\SubSystems".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SOFTWARE\Policies\Microsoft\Windows\System".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Image File Execution Options".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This is the Services root key itself, matched with KeyExact.
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SYSTEM\CurrentControlSet\Services".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SYSTEM\CurrentControlSet\Control\ServiceProvider".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies".ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { Category = eSubTypes.DeepScan, RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = @"SOFTWARE\Microsoft\VBA".ToLower(), ExclusionType = eExclusionType.KeyExact });

            // The list returns in the order added.
            return lsDefaultList;
        }

        /// <summary>
        /// The class IDs of the Windows shell's own objects (the shell link, This PC, Recycle Bin,
        /// Control Panel, Network, the user's files and Documents), which a registry scan must
        /// never offer to remove. They are lower-case, as IsItemInExclusion compares lower-cased
        /// keys.
        /// </summary>
        private List<string> AllExclusionClsid()
        {
            // Builds a new list of seven IDs on every call. Their order sets the order of the
            // per-ID entries in GetControlExclusionList, and each one becomes three entries there.
            return new List<string>
            {
                "{00021401-0000-0000-c000-000000000046}",
                "{20d04fe0-3aea-1069-a2d8-08002b30309d}",
                "{645ff040-5081-101b-9f08-00aa002f954e}",
                "{21ec2020-3aea-1069-a2dd-08002b30309d}",
                "{f02c1a0d-be21-4350-88b0-7367fc96ef3c}",
                "{59031a47-3f72-44a7-89c5-5595fe6b30ee}",
                "{450d8fba-ad25-11d0-98a8-0800361b1103}"
            };
        }
    }
}
