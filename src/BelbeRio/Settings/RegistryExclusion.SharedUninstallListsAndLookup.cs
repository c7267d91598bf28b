/*
 * Builds, caches and queries the registry exclusion list that decides which keys, value names and
 * value data are left alone in each scan category. GetExclusionList loads the list from a binary
 * file at GlobalObjects.GetExlcusionListPath(). When that load fails, it assembles defaults from
 * the per-category getters and writes them back. When it succeeds, it splits the items into
 * per-category fields. IsItemInExclusion lowercases its inputs and matches them against the list
 * chosen by category, using the rule named by the exclusion type. RemoveItemfromExlcusion reloads
 * the list, drops a matching manual entry and saves the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Utility;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace BelbeRio.Settings
{
    public partial class RegistryExclusion
    {
        //list getter's
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ExclusionItem> GetShareddllExlusionList()
        {
            // Returns the SharedDlls defaults; every item uses ValueNameContains, so a value under
            // that HKLM key is excluded when its name contains one of these lowercased folder
            // paths.
            return new List<ExclusionItem>
            {
                new ExclusionItem()
                {
                    // Keys, names and data are stored lowercased because IsItemInExclusion
                    // lowercases its arguments and then compares with case-sensitive equality and
                    // IndexOf, so an entry holding capitals would never match.
                    Category = eSubTypes.Shared,
                    RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                    RegKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\SharedDlls".ToLower(),
                    ValueName = "C:\\WINDOWS\\System32\\spool\\DRIVERS\\color".ToLower(),
                    ExclusionType = eExclusionType.ValueNameContains
                },

                new ExclusionItem()
                {
                    Category = eSubTypes.Shared,
                    RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                    RegKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\SharedDlls".ToLower(),
                    ValueName = "C:\\Program Files\\Common Files\\Microsoft Shared\\MSInfo".ToLower(), //Microsoft
                    ExclusionType = eExclusionType.ValueNameContains
                },


                new ExclusionItem()
                {
                    Category = eSubTypes.Shared,
                    RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                    RegKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\SharedDlls".ToLower(),
                    ValueName ="C:\\Program Files (x86)\\Common Files\\Microsoft Shared\\MSInfo".ToLower(), //Microsoft 
                    ExclusionType = eExclusionType.ValueNameContains
                },

                new ExclusionItem()
                {
                    Category = eSubTypes.Shared,
                    RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                    RegKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\SharedDlls".ToLower(),
                    ValueName = "C:\\Program Files\\Common Files\\Microsoft Shared\\MSInfo".ToLower() ,
                    ExclusionType = eExclusionType.ValueNameContains
                },




            };
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ExclusionItem> GetUninstallExclusionList()
        {
            // Uninstall defaults: the first excludes the Uninstall key itself by exact path, the
            // second excludes any value whose data contains the folder read from the programfiles
            // environment variable, whatever its hive or key.
            return new List<ExclusionItem>
            {
                new ExclusionItem()
                {
                   // KeyExact matches only this exact key path, so subkeys below it such as
                   // uninstall\someapp are not covered by this entry.
                   Category = eSubTypes.Uninstall,                    
                   RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                   RegKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall".ToLower(),                   
                   ExclusionType = eExclusionType.KeyExact
                },

                new ExclusionItem()
                {
                   Category = eSubTypes.Uninstall,
                   RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                   ValueData = Environment.GetEnvironmentVariable("programfiles").ToLower(),
                   ExclusionType = eExclusionType.OnlyValueDataContains
                }
            };

        }

        /// <summary>
        /// Returns an empty list; GetExclusionList does not add it to the defaults, and manual
        /// entries are found instead through the isManual flag of loaded items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ExclusionItem> GetManualExlusionList()
        {
            return new List<ExclusionItem>
            {                
            };
        }



        //get main list
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ExclusionItem> GetExclusionList()
        {
            // Stays null until DeserializeBinData fills it through the ref argument; the false
            // branch replaces it with a fresh list.
            List<ExclusionItem> lsDefaultList = null;
            // When the load returns false, the defaults are rebuilt from the category getters and
            // saved, so later calls read the file instead of rebuilding.
            if (!GlobalObjects.SERIALIZE_DATA.DeserializeBinData(ref lsDefaultList, GlobalObjects.GetExlcusionListPath()))
            {
                
                lsDefaultList = new List<ExclusionItem>();
                lsDefaultList.AddRange(GetShareddllExlusionList());
                lsDefaultList.AddRange(GetCurrentUserExlusionList());
                lsDefaultList.AddRange(GetControlExclusionList());
                lsDefaultList.AddRange(GetDeepScanExlusionList());
                lsDefaultList.AddRange(GetFileTypeExlusionList());
                lsDefaultList.AddRange(GetUninstallExclusionList());

                // Writing the defaults here means the next call takes the else branch; this branch
                // itself leaves the per-category fields as they were.
                GlobalObjects.SERIALIZE_DATA.SerializeBinData(lsDefaultList, GlobalObjects.GetExlcusionListPath());
            }
            else
            {

                   
               // Each field gets its own filtered copy, so IsItemInExclusion sees the list as it
               // stood at this load; later edits to the returned list do not reach these fields
               // until the next call.
               _ControlExclusionList = lsDefaultList.Where(x => x.Category == eSubTypes.Control).ToList();
               _CurrentUserExclusionList = lsDefaultList.Where(x => x.Category == eSubTypes.CurrentUser).ToList();
               _DeepScanExclusionList = lsDefaultList.Where(x => x.Category == eSubTypes.DeepScan).ToList();
               _FileTypeExclusionList = lsDefaultList.Where(x => x.Category == eSubTypes.FileType_SoftwarePath).ToList();
               _ShareddllExclusionList = lsDefaultList.Where(x => x.Category == eSubTypes.Shared).ToList();
               _UninstallExclusionList = lsDefaultList.Where(x => x.Category == eSubTypes.Uninstall).ToList();
               // Manual entries are picked by the isManual flag rather than by category, so an
               // item that is manual and also has a category sits both in that category's field
               // and in this one.
               _ManualExclusionList = lsDefaultList.Where(x => x.isManual).ToList();


                
            }
            



            // The same list object is returned in both branches, so callers can edit it and pass
            // it back to SerializeBinData, as RemoveItemfromExlcusion does.
            return lsDefaultList;



        }

        //remove
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RemoveItemfromExlcusion(string sItem)
        {
            // Returns true whenever the reload and save finish without an exception, even if no
            // entry matched sItem; any exception is logged and yields false.
            bool bres = false;
            List<ExclusionItem> lsDefaultList = null;
            try
            {
                
                

                lsDefaultList = this.GetExclusionList();

                // Only entries that are manual and have category None are removed, matched by
                // comparing GetString with sItem after ToLowerOrDefault on both, so case
                // differences are ignored and categorized defaults are never touched.
                lsDefaultList.RemoveAll(x => x.isManual && x.Category == eSubTypes.None && x.GetString.ToLowerOrDefault() == sItem.ToLowerOrDefault());
                

                // The whole remaining list replaces the file; the per-category fields filled
                // during GetExclusionList still hold the removed entry until the next load.
                GlobalObjects.SERIALIZE_DATA.SerializeBinData(lsDefaultList, GlobalObjects.GetExlcusionListPath());
                bres = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RemoveItemfromExlcusion:", ex);
            }
            finally
            {
                lsDefaultList = null;
            }

            return bres;
        }



        /// <summary>
        /// Tells whether the given registry location matches an exclusion entry of the given type
        /// in the list picked by category; the result stays false when the category or the type has
        /// no case below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsItemInExclusion(eSubTypes oCategory , eExclusionType oType , cRegMainLight.ROOT_KEY Hive , string SubKey , string ValueName = "" , string sValueData ="")
        {
            // Lowercasing here pairs with the lowercase stored entries; the empty defaults let
            // callers check only a key without passing a name or data.
            SubKey = SubKey.ToLower();
            ValueName = ValueName.ToLower();
            sValueData = sValueData.ToLower();
            bool bRes = false;
            // The action runs once on the chosen list and sets bRes through the closure; each case
            // considers only entries whose ExclusionType equals oType.
            Action<List<ExclusionItem>> Act = x =>
                                       {
                                         switch (oType)
                                         {
                                             case eExclusionType.KeyExact:
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive  && i.RegKey == SubKey).FirstOrDefault() != null;
                                                break;

                                             case eExclusionType.KeyContains:
                                                // KeyContains is a prefix test: entry key software\x
                                                // matches software\x\y but not a\software\x, which
                                                // KeyTreeAfter below would match.
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive && SubKey.StartsWith(i.RegKey)).FirstOrDefault() != null;
                                                break;

                                             case eExclusionType.ValueNameExact:
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive && i.RegKey == SubKey && i.ValueName == ValueName).FirstOrDefault() !=null;
                                                break;

                                             case eExclusionType.ValueNameContains:
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive && i.RegKey == SubKey && ValueName.IndexOf(i.ValueName) > -1).FirstOrDefault() != null;
                                                break;

                                             case eExclusionType.ValueDataExact:
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive && i.RegKey == SubKey && i.ValueName == ValueName && i.ValueData == sValueData).FirstOrDefault() != null;
                                                break;
                                                
                                             case eExclusionType.ValueDataContains:
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive && i.RegKey == SubKey && i.ValueName == ValueName && sValueData.IndexOf(i.ValueData) >  -1).FirstOrDefault() != null;
                                                break;

                                             case eExclusionType.OnlyValueDataExtact:
                                                bRes = x.Where(i => i.ExclusionType == oType && sValueData == i.ValueData).FirstOrDefault() != null;
                                                break;
                                             case eExclusionType.OnlyValueDataContains:
                                                bRes = x.Where(i => i.ExclusionType == oType &&  sValueData.IndexOf(i.ValueData) > -1).FirstOrDefault() != null;
                                                break;
                                             case eExclusionType.KeyTreeAfter:
                                                // Matches when the entry key appears anywhere inside
                                                // SubKey, not only at its start.
                                                bRes = x.Where(i => i.ExclusionType == oType && i.RegHive == Hive && SubKey.IndexOf(i.RegKey) > -1).FirstOrDefault() != null;
                                                break;
                                         }


                                       };

             // The category picks which list property is searched. None and the font, help,
             // virtual device, startup, start menu, MRU and sound categories all search the manual
             // list. Any other category leaves the result false.
             switch (oCategory)
             {
                 case eSubTypes.None:
                     Act(ManualExclusionList);
                     break;

                  case eSubTypes.Control:
                     Act(ControlExclusionList);
                     break;

                  case eSubTypes.CurrentUser:
                     Act(CurrentUserExclusionList);

                     break;

                  case eSubTypes.DeepScan:
                     Act(DeepScanExclusionList);

                     break;

                  case eSubTypes.FileType_SoftwarePath:
                     Act(FileTypeExclusionList);

                     break;

                  case eSubTypes.Font:
                  case eSubTypes.Help:
                  case eSubTypes.VirtualDev:
                  case eSubTypes.Startup:
                  case eSubTypes.StartMenu_Shortcuts:
                  case eSubTypes.MRU:
                  case eSubTypes.SoundStart:
                     Act(ManualExclusionList);

                     break;

                  case eSubTypes.Shared:
                     Act(ShareddllExclusionList);

                     break;

                  case eSubTypes.Uninstall:
                     Act(UninstallExclusionList);

                     break;


             }



            return bRes;

        }



    }
}
