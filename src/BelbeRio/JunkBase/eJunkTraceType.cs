/*
 * Junk categories run 0 to 5. Each has a Title key, IDS_JUNK_HEAD1 to 6 in order, and a General
 * image file name. The titles match eSubTypes members 27 to 32.
 */
using BelbeRio.Base;

namespace BelbeRio.JunkBase
{
    public enum eJunkTraceType
    {
        [Title("IDS_JUNK_HEAD1")]
        [General("Temporary_Files.gif")]
        TempFiles,

        // PrefetchTool
        [Title("IDS_JUNK_HEAD2")]
        [General("Prefetch_data.gif")]
        OldPrefetch,

        // Activity Trace Info
        [Title("IDS_JUNK_HEAD3")]
        [General("Recent_Activity.gif")]
        LogFilesActivityTrace,

        // WPF Font
        [Title("IDS_JUNK_HEAD4")]
        [General("WPF_font.gif")]
        WPFFont,

        // Report Log Files
        [Title("IDS_JUNK_HEAD5")]
        [General("Log.gif")]
        Report_LogFiles,

        // Thumbnail Cache
        [Title("IDS_JUNK_HEAD6")]
        [General("Thumbnail_Cache.gif")]
        ThumbnailCache,
    }
}
