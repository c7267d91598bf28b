/*
 * Keeps a list of excluded scan results in a binary file at
 * GlobalObjects.GetSecExlcusionListPath(). GetSecExclusionList reads that file on every call and
 * falls back to an empty list, and AddItemToSecExclusion and RemoveItemfromSecExlcusion reload it,
 * change it and write the whole list back. IsItemInExclusion checks an item against the
 * lsExclusionItems property, choosing which fields must match by the item's scan type. Until Add
 * or Remove assigns the property, every read of it deserializes the file again, because the getter
 * does not keep what it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Settings;
using BelbeRio.JunkBase;
using StartupManager = BelbeRio.Base.StartupManager;

namespace BelbeRio.SecBase
{
    /// <summary>
    /// This Class contains functions for Security Exclusion
    /// </summary>
    public class cSecExclusion
    {
        private List<ScanResult> _lsExclusionItems;
        public List<ScanResult> lsExclusionItems
        {
            get { return _lsExclusionItems ?? GetSecExclusionList(); }
            set { _lsExclusionItems = value; }
        }

        /// <summary>
        /// This method adds the item to SEC Exclusion
        /// </summary>
        /// <param name="Item">Item to Add</param>
        public ExlusionStatus AddItemToSecExclusion(ScanResult Item)
        {
            // Stays Error when the save returns false or any step throws, since the exception is
            // logged and not rethrown.
            ExlusionStatus ret = ExlusionStatus.Error;

            try
            {
                // Reloading first means the duplicate check and the written file both start from
                // the stored list, and assigning it here makes IsItemInExclusion read this same
                // list object.
                lsExclusionItems = GetSecExclusionList();
                if (!IsItemInExclusion(Item))
                {
                    lsExclusionItems.Add(Item);
                    // The entire list is rewritten, not just the new entry.
                    if (GlobalObjects.SERIALIZE_DATA.SerializeBinData<ScanResult>(lsExclusionItems, GlobalObjects.GetSecExlcusionListPath()))
                    {
                        ret = ExlusionStatus.ItemAdded;
                    }
                }
                else
                {
                    ret = ExlusionStatus.ItemAlreadyExists;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error at AddItemToSecExexlusion", ex);
            }

            return ret;
        }

        /// <summary>
        /// This method is used to remove item from Security Exclusion
        /// </summary>
        /// <returns>Returns true/false</returns>
        public bool RemoveItemfromSecExlcusion(ScanResult sItem)
        {
            bool bResult = false;
            List<ScanResult> ls = null;
            try
            {
                ls = GetSecExclusionList();
                // Entries are matched on sGuid alone. Removing a guid that is not in the list
                // still rewrites the file. True is returned only when the list was saved.
                ls.RemoveAll(x => sItem.sGuid == x.sGuid);
                bResult = GlobalObjects.SERIALIZE_DATA.SerializeBinData<ScanResult>(ls, GlobalObjects.GetSecExlcusionListPath());
                lsExclusionItems = ls;
                return bResult;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("error at RemoveItemfromSecExlcusion", ex);
            }
            finally
            {
                ls = null;
            }
            return bResult;
        }
        /// <summary>
        /// This method is used to get the list of Security Exlcuded items
        /// </summary>
        /// <returns>Return List<ScanResult></returns>
        public List<ScanResult> GetSecExclusionList()
        {

            List<ScanResult> list = null;
            // Either a reported failure or a null result yields an empty list, so callers never
            // receive null from this method.
            if (!GlobalObjects.SERIALIZE_DATA.DeserializeBinData<List<ScanResult>>(ref list, GlobalObjects.GetSecExlcusionListPath()))
            {
                list = new List<ScanResult>();
            }
            return list ?? new List<ScanResult>();
        }

        /// <summary>
        /// This method is used to check if sSTringToCheck contain sInput
        /// </summary>
        /// <returns>Returns bool</returns>
        private bool ContainItem(string sInput, string sStringToCheck)
        {
            bool retVal = false;
            try
            {
                // The trailing backslash makes a folder match only at a path boundary. Excluding
                // C:\Temp gives C:\Temp\, which is found in C:\Temp\a.txt\ but not in
                // C:\Temporary\x\. The match is case-insensitive and may occur anywhere in the
                // string, not only at the start.
                sInput = sInput + @"\";
                sStringToCheck = sStringToCheck + @"\";
                retVal = sStringToCheck.ToLower().Contains(sInput.ToLower());
                return retVal;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Unable to find string in exlusion", ex);
            }


            return retVal;
        }


        /// <summary>
        /// This method is used to see if item is in exclusion list
        /// </summary>
        /// <returns>Returns bool</returns>
        public bool IsItemInExclusion(ScanResult mItem)
        {
            bool bResult = false;

            // Every case also requires the same secScanType on the stored entry. Scan types not
            // listed here fall through and return false.
            switch (mItem.secScanType)
            {
                case eSecScanType.Files:
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null);
                case eSecScanType.Folders:
                    // The stored folder path is looked for inside the item's path, so one folder
                    // entry also covers everything beneath it.
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && ContainItem(x.FullPath, mItem.FullPath)) != null);
                case eSecScanType.Services:
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.DisplayName.ToLower() == mItem.DisplayName.ToLower()) != null);
                case eSecScanType.Softwares:
                case eSecScanType.RegKeyVal:
                case eSecScanType.RegCLSID:
                case eSecScanType.IEUrls:
                case eSecScanType.Products:
                    // Root is compared with ==, Key and Value ignore case, and Data is compared by
                    // its ToString text.
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Root == mItem.Root && x.Key.ToLower() == mItem.Key.ToLower() && x.Value.ToLower() == mItem.Value.ToLower() && x.Data.ToString() == mItem.Data.ToString()) != null);
                case eSecScanType.Startuptasks:
                    // StartupType must also match. StartupName is compared case-sensitively while
                    // FileName ignores case.
                    switch (mItem.StartupType)
                    {
                        case StartupManager.eStartupType.TaskSchedule:
                            return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.StartupName == mItem.StartupName && x.FileName.ToLower() == mItem.FileName.ToLower()&& x.StartupType == mItem.StartupType) != null);
                        case StartupManager.eStartupType.RegistryDefault_64_32_view:
                        case StartupManager.eStartupType.Registry32View:
                            // In the registry views Key is compared case-sensitively, unlike
                            // Value.
                            return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Key == mItem.Key && x.Value.ToLower() == mItem.Value.ToLower() && x.StartupType == mItem.StartupType) != null);
                        case StartupManager.eStartupType.StartupFolder:
                            return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.StartupName == mItem.StartupName && x.FileName.ToLower() == mItem.FileName.ToLower() && x.StartupType == mItem.StartupType) != null);
                    };
                    // Any other startup type reaches this break and returns false.
                    break;

                case eSecScanType.ChromeExtensions:
                    // Extension and browser file entries match only on the exact path, ignoring
                    // case, with no folder containment.
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null);

                case eSecScanType.ChromeFiles:
                case eSecScanType.FireFoxFiles:
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null);

                case eSecScanType.FireFoxExtensions:
                    return (lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null);
            };
             
            // Still false here, since every matching case returns directly.
            return bResult;
        }



    }

}
