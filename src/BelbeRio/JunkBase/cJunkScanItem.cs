/*
 * Holds one junk scan target, with its path, recursion flag, extension filter and classification.
 * It also derives the name of the report details file for that target.
 */
using BelbeRio.Base;
using BelbeRio.Utility;

namespace BelbeRio.JunkBase
{
    public class cJunkScanItem
    {
        public eSubTypes SubType { get; set; }

        public eJunkTraceType TraceType { get; set; }

        public ePathType PathType { get; set; }

        public string PathToScan { get; set; }

        public bool ScanRecursive { get; set; }

        public string ExtensionToScan { get; set; }

        public string FileDetailsName
        {
            get
            {
                // The name is built from TraceType and a 64-bit CRC of SubType joined to
                // PathToScan, so items with equal SubType and path map to the same file.
                return string.Format(PathFormatTypes.ApplReportDetailsFile, TraceType, $"{SubType}{PathToScan}".GetCrcUInt64());
            }
        }
    }
}
