/*
 * Lists the privacy trace groups and their sub-items. Each group member has a Title key and a
 * General image file name, and each sub-item has a Title key. The group titles match eSubTypes
 * Disk_IETrace through Disk_System in order.
 */
using BelbeRio.Base;

namespace BelbeRio.JunkBase
{
    public enum ePrivacyTraceType
    {
        [Title("IDS_PRIV_IETRACE")]
        [General("InternetExplorer.gif")]
        IETrace,
        [General("Firefox.gif")]
        [Title("IDS_PRIV_FFTRACE")]
        FFTrace,
        [General("Google_Chrome.gif")]
        [Title("IDS_PRIV_CGTRACE")]
        CGTrace,
        [General("System.gif")]
        [Title("IDS_PRIV_STTRACE")]
        System
    }

    /// <summary>
    /// Sub-item values run 0 to 15 and hold IDS_PRIV_SUBHEAD1 to 16 in order, so the key number is
    /// always the value plus one. For example, Cookies is 2 and takes SUBHEAD3.
    /// </summary>
    public enum eSubPrivacyTraceType
    {
        [Title("IDS_PRIV_SUBHEAD1")]
        Temp_Internet_Files_Folder,
        [Title("IDS_PRIV_SUBHEAD2")]
        Address_Bar_History,
        [Title("IDS_PRIV_SUBHEAD3")]
        Cookies,
        [Title("IDS_PRIV_SUBHEAD4")]
        History,
        [Title("IDS_PRIV_SUBHEAD5")]
        Bookmark_Backup,
        [Title("IDS_PRIV_SUBHEAD6")]
        Browsing_History,
        [Title("IDS_PRIV_SUBHEAD7")]
        Cache,
        [Title("IDS_PRIV_SUBHEAD8")]
        CrashReport_FF,
        [Title("IDS_PRIV_SUBHEAD9")]
        Dump_Files,
        [Title("IDS_PRIV_SUBHEAD10")]
        Install_log_FF,
        [Title("IDS_PRIV_SUBHEAD11")]
        Session,
        [Title("IDS_PRIV_SUBHEAD12")]
        Testpilo_Error_Log,
        [Title("IDS_PRIV_SUBHEAD13")]
        Optimize_databases,
        [Title("IDS_PRIV_SUBHEAD14")]
        Visited_links,
        [Title("IDS_PRIV_SUBHEAD15")]
        System_RecycleBin,
        [Title("IDS_PRIV_SUBHEAD16")]
        System_MemoryDump,
    }
}
