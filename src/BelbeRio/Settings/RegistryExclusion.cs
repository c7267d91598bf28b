/*
 * Holds the registry scan exclusion lists and adds single items to the saved exclusion list. Each
 * list property returns its backing field when one has been assigned, and otherwise calls a loader
 * method. Adding reads the current list, rejects an item that is already present, appends the new
 * one and writes the whole list back with binary serialization. The outcome is reported as a
 * status value.
 */
using BelbeRio.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BelbeRio.Settings
{
    public partial class RegistryExclusion
    {
        #region ---Загрузка исключений---
        /// <summary>
        /// Null until assigned through the setter. While it is null, each read of
        /// ManualExclusionList calls GetManualExlusionList again, because the getter never stores
        /// what the loader returns.
        /// </summary>
        private List<ExclusionItem> _ManualExclusionList;
        public List<ExclusionItem> ManualExclusionList
        {
            // Like every accessor here, this one is marked NoInlining, so the JIT keeps it as a
            // separate method call.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ManualExclusionList ?? GetManualExlusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ManualExclusionList = value; }
        }

        private List<ExclusionItem> _UninstallExclusionList;
        public List<ExclusionItem> UninstallExclusionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _UninstallExclusionList ?? GetUninstallExclusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _UninstallExclusionList = value; }
        }

        private List<ExclusionItem> _ShareddllExclusionList;
        public List<ExclusionItem> ShareddllExclusionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ShareddllExclusionList ?? GetShareddllExlusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ShareddllExclusionList = value; }
        }

        private List<ExclusionItem> _ControlExclusionList;
        public List<ExclusionItem> ControlExclusionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ControlExclusionList ?? GetControlExclusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ControlExclusionList = value; }
        }

        private List<ExclusionItem> _CurrentUserExclusionList;
        public List<ExclusionItem> CurrentUserExclusionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CurrentUserExclusionList ?? GetCurrentUserExlusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CurrentUserExclusionList = value; }
        }

        private List<ExclusionItem> _DeepScanExclusionList;
        public List<ExclusionItem> DeepScanExclusionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _DeepScanExclusionList ?? GetDeepScanExlusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _DeepScanExclusionList = value; }
        }

        private List<ExclusionItem> _FileTypeExclusionList;
        public List<ExclusionItem> FileTypeExclusionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _FileTypeExclusionList ?? GetFileTypeExlusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FileTypeExclusionList = value; }
        }

        private List<ExclusionItem> _MRUExclusionList;
        public List<ExclusionItem> MRUExclusionList
        {
            // Uses the same loader as ManualExclusionList, so until a value is assigned, both
            // properties return what GetManualExlusionList produces.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MRUExclusionList ?? GetManualExlusionList(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MRUExclusionList = value; }
        }
        #endregion

        #region ---Добавление в исключения--- 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExlusionStatus AddItemToExclusion(ExclusionItem Item)
        {
            // Starts as Error, so a thrown exception and a failed write both end in Error; only
            // the two branches below change it.
            ExlusionStatus RetValue = ExlusionStatus.Error;
            try
            {
                List<ExclusionItem> exclusionlist = GetExclusionList();
                // Duplicates are found with Item's Equals. A match skips both the add and the
                // write, which leaves the file unchanged.
                if (exclusionlist.Count(x => x.Equals(Item)) == 0)
                {
                    exclusionlist.Add(Item);
                    // The whole list is rewritten to the exclusion file, not just the new item. If
                    // SerializeBinData returns false, the item stays in the in-memory list but the
                    // result remains Error.
                    if (GlobalObjects.SERIALIZE_DATA.SerializeBinData(exclusionlist, GlobalObjects.GetExlcusionListPath()))
                    {
                        RetValue = ExlusionStatus.ItemAdded;
                    }
                }
                else
                {
                    RetValue = ExlusionStatus.ItemAlreadyExists;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from loading, comparing or writing are logged under this method's
                // name and not rethrown, so callers see only Error.
                GlobalObjects.AppLogger.LogException("AddItemToExclusion", ex);
            }

            return RetValue;
        }
        #endregion
    }
}
