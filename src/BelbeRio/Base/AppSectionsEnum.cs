/*
 * Declares the enums that label scan results, app sections, driver install modes, registration
 * states, sub-categories and super sections. Most members carry a Title and a Description
 * attribute holding key strings. In eSubTypes most Descriptions hold a glyph, eRegStats carries
 * only Titles, and ePro has no attributes. Many members share one key pair, so a label read back
 * cannot name a single member. Members without an explicit value count from zero in declaration
 * order, so inserting one shifts every later value.
 */
using TALREVIK.Properties;
using System.ComponentModel;

namespace BelbeRio.Base
{
    /// <summary>
    /// Values run 0 to 32 in declaration order. The key set numbers follow neither that order nor
    /// one set per member: set 1 covers None and the first two Control members, and set 13 covers
    /// five members spread across the list.
    /// </summary>
    public enum REG_RESULT_TYPE
    {
        /// <summary>
        /// None shares set 1 with ControlAppID and ControlProcServer, so only the numeric value
        /// tells None apart from them.
        /// </summary>
        [Title("IDS_SCANSEC_1")]
        [Description("IDS_SCANSEC_DESC1")]
        None,

        [Title("IDS_SCANSEC_1")]
        [Description("IDS_SCANSEC_DESC1")]
        ControlAppID,
        [Title("IDS_SCANSEC_1")]
        [Description("IDS_SCANSEC_DESC1")]
        ControlProcServer,
        /// <summary>
        /// ControlTypeLib takes set 3 although it sits between members that use sets 1 and 2.
        /// </summary>
        [Title("IDS_SCANSEC_3")]
        [Description("IDS_SCANSEC_DESC3")]
        ControlTypeLib,
        [Title("IDS_SCANSEC_2")]
        [Description("IDS_SCANSEC_DESC2")]
        ControlInterfaceType,
        [Title("IDS_SCANSEC_2")]
        [Description("IDS_SCANSEC_DESC2")]
        ControlInterfaceProxy,
        [Title("IDS_SCANSEC_2")]
        [Description("IDS_SCANSEC_DESC2")]
        ControlTypeHelp,
        [Title("IDS_SCANSEC_2")]
        [Description("IDS_SCANSEC_DESC2")]
        ControlTypeWin32,
        /// <summary>
        /// ControlClassSubExt takes set 6 and the next two members take set 4.
        /// </summary>
        [Title("IDS_SCANSEC_6")]
        [Description("IDS_SCANSEC_DESC6")]
        ControlClassSubExt,
        [Title("IDS_SCANSEC_4")]
        [Description("IDS_SCANSEC_DESC4")]
        ControlClassSubOpen,
        [Title("IDS_SCANSEC_4")]
        [Description("IDS_SCANSEC_DESC4")]
        ControlClassSubEdit,

        [Title("IDS_SCANSEC_5")]
        [Description("IDS_SCANSEC_DESC5")]
        User,
        [Title("IDS_SCANSEC_5")]
        [Description("IDS_SCANSEC_DESC5")]
        FullClassName,
        [Title("IDS_SCANSEC_5")]
        [Description("IDS_SCANSEC_DESC5")]
        FullClsid,
        [Title("IDS_SCANSEC_5")]
        [Description("IDS_SCANSEC_DESC5")]
        FullIcon,
        /// <summary>
        /// Font through Vdf, values 15 to 20, each have a set of their own, numbered 7 to 12.
        /// </summary>
        [Title("IDS_SCANSEC_7")]
        [Description("IDS_SCANSEC_DESC7")]
        Font,
        [Title("IDS_SCANSEC_8")]
        [Description("IDS_SCANSEC_DESC8")]
        Help,
        [Title("IDS_SCANSEC_9")]
        [Description("IDS_SCANSEC_DESC9")]
        Shared,
        [Title("IDS_SCANSEC_10")]
        [Description("IDS_SCANSEC_DESC10")]
        Startup,
        [Title("IDS_SCANSEC_11")]
        [Description("IDS_SCANSEC_DESC11")]
        Uninstall,
        [Title("IDS_SCANSEC_12")]
        [Description("IDS_SCANSEC_DESC12")]
        Vdf,
        /// <summary>
        /// HistoryExplorer through HistoryMenu (21 to 24) share set 13 with FileSystemShortcuts
        /// (30).
        /// </summary>
        [Title("IDS_SCANSEC_13")]
        [Description("IDS_SCANSEC_DESC13")]
        HistoryExplorer,
        [Title("IDS_SCANSEC_13")]
        [Description("IDS_SCANSEC_DESC13")]
        HistoryStart,
        [Title("IDS_SCANSEC_13")]
        [Description("IDS_SCANSEC_DESC13")]
        HistoryLink,
        [Title("IDS_SCANSEC_13")]
        [Description("IDS_SCANSEC_DESC13")]
        HistoryMenu,
        [Title("IDS_SCANSEC_14")]
        [Description("IDS_SCANSEC_DESC14")]
        DeepMs,
        [Title("IDS_SCANSEC_14")]
        [Description("IDS_SCANSEC_DESC14")]
        DeepSft,
        [Title("IDS_SCANSEC_15")]
        [Description("IDS_SCANSEC_DESC15")]
        Mru,
        /// <summary>
        /// SoundStart and StartManager (28 and 29) share set 16, while Mru alone has set 15.
        /// </summary>
        [Title("IDS_SCANSEC_16")]
        [Description("IDS_SCANSEC_DESC16")]
        SoundStart,
        [Title("IDS_SCANSEC_16")]
        [Description("IDS_SCANSEC_DESC16")]
        StartManager,
        [Title("IDS_SCANSEC_13")]
        [Description("IDS_SCANSEC_DESC13")]
        FileSystemShortcuts,

        /// <summary>
        /// AppPaths (31) and FullClsidEmptyRemoveKey (32) reuse set 4 from ControlClassSubOpen and
        /// ControlClassSubEdit. Being last, they leave the earlier values unchanged.
        /// </summary>
        [Title("IDS_SCANSEC_4")]
        [Description("IDS_SCANSEC_DESC4")]
        AppPaths,

        [Title("IDS_SCANSEC_4")]
        [Description("IDS_SCANSEC_DESC4")]
        FullClsidEmptyRemoveKey
    }

    /// <summary>
    /// Values run 0 to 15 in order. The last two members repeat the key pairs of
    /// Security_Filefolder and Security_Browsers, so their labels read the same as those members'
    /// labels.
    /// </summary>
    public enum eBaseSections
    {
        /// <summary>
        /// None uses one key for both title and description, and
        /// eDriverInstallationType.PartialInstall and eSuperSections.None use that same key.
        /// </summary>
        [Title("IDS_CLEAN_PRE")]
        [Description("IDS_CLEAN_PRE")]
        None,

        [Title("IDS_SECURITY_SUBTITLE1")]
        [Description("IDS_SECURITY_DESC1")]
        Security_Filefolder,
        [Title("IDS_SECURITY_SUBTITLE2")]
        [Description("IDS_SECURITY_DESC2")]
        Security_Browsers,
        [Title("IDS_SECURITY_SUBTITLE3")]
        [Description("IDS_SECURITY_DESC3")]
        Security_Registry,
        [Title("IDS_SECURITY_SUBTITLE4")]
        [Description("IDS_SECURITY_DESC4")]
        Security_Startup,
        [Title("IDS_SECURITY_SUBTITLE5")]
        [Description("IDS_SECURITY_DESC5")]
        Security_Services,

        [Title("IDS_SYSTEM_ERR_TITLE")]
        [Description("IDS_SYSTEM_ERR_DESC")]
        Reg_System,
        [Title("IDS_SOFT_ERR_TITLE")]
        [Description("IDS_SOFT_ERR_DESC")]
        Reg_Software_FileHistory,
        [Title("IDS_STARTUP_ERR_TITLE")]
        [Description("IDS_STARTUP_ERR_DESC")]
        Reg_Start_uninstall,

        [Title("IDS_WEB_SUBTITLE1")]
        [Description("IDS_WEB_DESC1")]
        Web_Protection_Addn,
        /// <summary>
        /// Web_Protection_Firewall has its own title key but reuses IDS_WEB_DESC1, so both web
        /// members share one description key.
        /// </summary>
        [Title("IDS_WEB_SUBTITLE2")]
        [Description("IDS_WEB_DESC1")]
        Web_Protection_Firewall,

        /// <summary>
        /// IDS_UPDATE_DRIVERS fills both attributes here, as it does on
        /// eDriverInstallationType.InstallAll and eSuperSections.DriverUpdater.
        /// eSubTypes.Driver_Updater uses it only as its title.
        /// </summary>
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("IDS_UPDATE_DRIVERS")]
        Device_Driver_Updater,

        [Title("IDS_DISK_SUBTITLE1")]
        [Description("IDS_DISK_DESC1")]
        Disk_Privacy_Cleaner,
        [Title("IDS_DISK_SUBTITLE2")]
        [Description("IDS_DISK_DESC2")]
        Disk_Junk_Cleaner,

        /// <summary>
        /// Appended after Disk_Junk_Cleaner, these two members take 14 and 15 and leave values 1 to
        /// 13 as they were.
        /// </summary>
        [Title("IDS_SECURITY_SUBTITLE1")]
        [Description("IDS_SECURITY_DESC1")]
        Security_Md5Hash,
        [Title("IDS_SECURITY_SUBTITLE2")]
        [Description("IDS_SECURITY_DESC2")]
        ScanForSafety,
    }

    /// <summary>
    /// PartialInstall (0) is the default value and InstallAll is 1.
    /// </summary>
    public enum eDriverInstallationType
    {
        [Title("IDS_CLEAN_PRE")]
        [Description("IDS_CLEAN_PRE")]
        PartialInstall,

        [Title("IDS_UPDATE_DRIVERS")]
        [Description("IDS_UPDATE_DRIVERS")]
        InstallAll
    }

    /// <summary>
    /// The only member has the explicit value 103, so default(ePro), which is 0, names no member.
    /// </summary>
    public enum ePro
    {
        BITDU = 103,
    }

    /// <summary>
    /// Values are pinned at 1 to 4, so default(eRegStats), which is 0, names no state.
    /// </summary>
    public enum eRegStats
    {
        [Title("IDS_TRIAL_VERSION")]
        Trial = 1,
        [Title("IDS_REGISTERD")]
        Registered = 2,
        [Title("IDS_TRIALEXPIRED")]
        TrialExpired = 3,
        [Title("IDS_SUBSCRIPTIONEXPIRED")]
        SubscriptionExpired = 4
    }

    /// <summary>
    /// Values are fixed 0 to 39; Description holds a single glyph, not a resource key, except for
    /// None, Sec_Browser and BrowserSetting.
    /// </summary>
    public enum eSubTypes
    {
        [Title("IDS_SUBCAT_CONTROL")]
        [Description("")]
        None = 0,
        [Title("IDS_SUBCAT_CONTROL")]
        [Description("W")]
        Control = 1,
        [Title("IDS_SUBCAT_FONT")]
        [Description("X")]
        Font = 2,
        [Title("IDS_SUBCAT_HELP")]
        [Description("o")]
        Help = 3,
        [Title("IDS_SUBCAT_SHARED")]
        [Description("Y")]
        Shared = 4,
        [Title("IDS_SUBCAT_VDF")]
        [Description("Z")]
        VirtualDev = 5,
        [Title("IDS_SUBCAT_DEEPSCAN")]
        [Description("&")]
        DeepScan = 6,
        [Title("IDS_SUBCAT_USERSOFT")]
        [Description("0")]
        CurrentUser = 7,
        [Title("IDS_SUBCAT_SYSSOFT")]
        [Description("1")]
        FileType_SoftwarePath = 8,
        [Title("IDS_SUBCAT_STARTUP")]
        [Description("T")]
        Startup = 9,
        [Title("IDS_SUBCAT_HIST_STU")]
        [Description("2")]
        StartMenu_Shortcuts = 10,
        [Title("IDS_SUBCAT_UNINS")]
        [Description("V")]
        Uninstall = 11,
        [Title("IDS_SUBCAT_MRU")]
        [Description("3")]
        MRU = 12,
        [Title("IDS_SUBCAT_SOUND")]
        [Description("U")]
        SoundStart = 13,
        /// <summary>
        /// Sec_File_Folders through Sec_GC (14 to 21) use IDS_SECSCAT_ title keys. Sec_Md5CRC (38)
        /// repeats both the title and the glyph of Sec_File_Folders.
        /// </summary>
        [Title("IDS_SECSCAT_FILEDIR")]
        [Description("N")]
        Sec_File_Folders = 14,
        [Title("IDS_SECSCAT_SERVICES")]
        [Description("O")]
        Sec_Services = 15,
        [Title("IDS_SECSCAT_STU")]
        [Description("D")]
        Sec_Startup = 16,
        [Title("IDS_SECSCAT_SOFT")]
        [Description("P")]
        Sec_Softwares = 17,
        [Title("IDS_SECSCAT_REG")]
        [Description("t")]
        Sec_Registry = 18,
        [Title("IDS_SECSCAT_IE")]
        [Description("Q")]
        Sec_IE = 19,
        [Title("IDS_SECSCAT_FF")]
        [Description("R")]
        Sec_FF = 20,
        [Title("IDS_SECSCAT_GC")]
        [Description("S")]
        Sec_GC = 21,
        /// <summary>
        /// Sec_Browser and BrowserSetting (39) hold the same key pair as
        /// eBaseSections.Security_Browsers.
        /// </summary>
        [Title("IDS_SECURITY_SUBTITLE2")]
        [Description("IDS_SECURITY_DESC2")]
        Sec_Browser = 22,
        /// <summary>
        /// These three members reuse the glyphs of Sec_IE, Sec_FF and Sec_GC, and Web_AddonIE,
        /// Web_AddonFF and Web_AddonGC reuse them again, so a glyph alone does not identify a
        /// member. Their titles, together with Disk_System's, match the four ePrivacyTraceType
        /// members in order.
        /// </summary>
        [Title("IDS_PRIV_IETRACE")]
        [Description("Q")]
        Disk_IETrace = 23,
        [Title("IDS_PRIV_FFTRACE")]
        [Description("R")]
        Disk_FFTrace = 24,
        [Title("IDS_PRIV_CGTRACE")]
        [Description("S")]
        Disk_CGTrace = 25,
        [Title("IDS_PRIV_STTRACE")]
        [Description("9")]
        Disk_System = 26,
        /// <summary>
        /// Disk_TempFiles through Disk_ThumbCache (27 to 32) take IDS_JUNK_HEAD1 to 6, the same
        /// titles as the eJunkTraceType members in the same order.
        /// </summary>
        [Title("IDS_JUNK_HEAD1")]
        [Description("ჩ")]
        Disk_TempFiles = 27,
        [Title("IDS_JUNK_HEAD2")]
        [Description("ዹ")]
        Disk_OldPrefetch = 28,
        [Title("IDS_JUNK_HEAD3")]
        [Description("Ỗ")]
        Disk_LogFilesActivityTrace = 29,
        [Title("IDS_JUNK_HEAD4")]
        [Description("►")]
        Disk_WPFFont = 30,
        [Title("IDS_JUNK_HEAD5")]
        [Description("ไ")]
        Disk_RLogFiles = 31,
        [Title("IDS_JUNK_HEAD6")]
        [Description("ಎ")]
        Disk_ThumbCache = 32,
        /// <summary>
        /// Title keys are out of member order here: Web_AddonFF takes IDS_WEB_HEAD3 and Web_AddonGC
        /// takes IDS_WEB_HEAD2.
        /// </summary>
        [Title("IDS_WEB_HEAD1")]
        [Description("Q")]
        Web_AddonIE = 33,
        [Title("IDS_WEB_HEAD3")]
        [Description("R")]
        Web_AddonFF = 34,
        [Title("IDS_WEB_HEAD2")]
        [Description("S")]
        Web_AddonGC = 35,
        [Title("IDS_WEB_HEAD4")]
        [Description("H")]
        Web_Firewall = 36,
        [Title("IDS_UPDATE_DRIVERS")]
        [Description("$")]
        Driver_Updater = 37,
        [Title("IDS_SECSCAT_FILEDIR")]
        [Description("N")]
        Sec_Md5CRC = 38,
        [Title("IDS_SECURITY_SUBTITLE2")]
        [Description("IDS_SECURITY_DESC2")]
        BrowserSetting = 39
    }

    /// <summary>
    /// None (0) and DriverUpdater (1) carry the same key pairs as the two eDriverInstallationType
    /// members.
    /// </summary>
    public enum eSuperSections
    {
        [Title("IDS_CLEAN_PRE")]
        [Description("IDS_CLEAN_PRE")]
        None,

        [Title("IDS_UPDATE_DRIVERS")]
        [Description("IDS_UPDATE_DRIVERS")]
        DriverUpdater
    }
}
