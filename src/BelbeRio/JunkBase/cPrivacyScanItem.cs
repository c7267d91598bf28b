/*
 * Holds one privacy scan target, with its path, recursion and extension settings and its SQLite
 * table and column names. It also derives the name of the report details file for that target.
 */
using BelbeRio.Base;
using BelbeRio.Utility;

namespace BelbeRio.JunkBase
{
    public class cPrivacyScanItem
    {
        public eSubTypes SubType { get; set; }

        public ePrivacyTraceType TraceType { get; set; }

        public eSubPrivacyTraceType SubTraceType { get; set; }

        public ePathType PathType { get; set; }

        public string PathToScan { get; set; }

        public bool ScanRecursive { get; set; }

        public string ExtensionToScan { get; set; }

        public string SqliteTableNames { get; set; }

        public string SqliteColumns { get; set; }

        public string FileDetailsName
        {
            get
            {
                // Only SubTraceType appears in the name directly, but the hash also covers
                // TraceType. Items that differ only in TraceType therefore get different CRC
                // values.
                return string.Format(PathFormatTypes.ApplReportDetailsFile, SubTraceType, $"{SubType}{TraceType}{PathToScan}".GetCrcUInt64());
            }
        }
    }     
}
