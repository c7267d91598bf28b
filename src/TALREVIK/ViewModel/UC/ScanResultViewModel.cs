using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelbeRio.Base;
using TALREVIK.Model.UC;

namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// The rows of the scan results list: all the findings of the last scan, and those of them that
    /// the search text keeps. The scan adds rows from its worker threads, so LsScanResult is
    /// changed only under a lock on itself.
    /// </summary>
    public class ScanResultViewModel : cBaseWindowModel
    {
        private readonly List<cDisplayResult> lsAllResults = new List<cDisplayResult>();
        private string sSearchText = string.Empty;

        private bool _IsItemSelected;
        public bool IsItemSelected
        {
            get { return _IsItemSelected; }
            set
            {
                _IsItemSelected = value;
                OnPropertyChanged("IsItemSelected");
            }
        }

        public ObservableCollection<cDisplayResult> LsScanResult { get; } = new ObservableCollection<cDisplayResult>();

        /// <summary>
        /// True when the row's finding or section holds the text, ignoring case; every row
        /// matches an empty text.
        /// </summary>
        private static bool IsMatch(cDisplayResult oRow, string sText)
        {
            return (oRow.DetectedItem + " " + oRow.ScanPhase).IndexOf(sText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        internal void AddRow(cDisplayResult oRow)
        {
            try
            {
                lock (LsScanResult)
                {
                    lsAllResults.Add(oRow);
                    if (IsMatch(oRow, sSearchText))
                        LsScanResult.Add(oRow);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ScanResultViewModel.AddRow", ex);
            }
        }

        /// <summary>
        /// Removes the rows from the list; with no rows given, all of them.
        /// </summary>
        internal void RemoveRows(IEnumerable<cDisplayResult> lsRows = null)
        {
            try
            {
                lock (LsScanResult)
                {
                    lsAllResults.RemoveAll(x => lsRows == null || lsRows.Contains(x));
                    Filter(sSearchText);
                }
                IsItemSelected = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ScanResultViewModel.RemoveRows", ex);
            }
        }

        /// <summary>
        /// Shows only the rows that hold the text; an empty text shows them all.
        /// </summary>
        internal void Filter(string sText)
        {
            try
            {
                lock (LsScanResult)
                {
                    sSearchText = sText ?? string.Empty;
                    LsScanResult.Clear();
                    lsAllResults.Where(x => IsMatch(x, sSearchText)).ToList().ForEach(LsScanResult.Add);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ScanResultViewModel.Filter", ex);
            }
        }
    }
}
