/*
 * Groups the program's enumerations and a few constants as nested types of one class, so callers
 * write names like cEnumsAll.eScanType. Several enums hold Windows API numbers (window animation,
 * shell folder ids, process access rights, file move flags, shutdown types, service states) that
 * must keep those exact values. Others attach Title or Description strings, such as IDS_ resource
 * keys or .bin file names, to their members. A member with no explicit number is one more than the
 * member before it. So inserting or reordering members shifts the values of everything after them,
 * which matters wherever the numbers are stored or compared.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace BelbeRio.Base
{
	public class cEnumsAll
	{
		/// <summary>
		/// Names and texts of Firefox's files and settings that the browser hijack check reads.
		/// </summary>
		public static class cConstants
		{
			/// <summary>
			/// One shared instance, created when cConstants is first used.
			/// </summary>
			public static readonly cRegExHelper sRegEx = new cRegExHelper();

			/// <summary>
			/// A bare file name, not a full path.
			/// </summary>
			public const string FirefoxDatabasePath = "places.sqlite";
			public const string sFBShortUrl = "fb.me";
			/// <summary>
			/// Holds only the two slashes, not a full address.
			/// </summary>
			public const string sWhiteListSearchURL = "//";
			public const string FirefoxBrowserHomePage = "browser.startup.homepage";
			public const string FirefoxBrowserNewTabURL = "browser.newtab.url";
			/// <summary>
			/// The double quotes are part of the value, so it matches the quoted key text of a JSON
			/// file.
			/// </summary>
			public const string jsonsearchURL = "\"template\"";

			public class cRegExHelper
			{
				/// <summary>
				/// The file name as a search pattern of Directory.GetFiles: the name itself.
				/// </summary>
				public string GetEscapedPath(string sFileName)
				{
					return sFileName;
				}
			}
		}

		/// <summary>
		/// Single-bit values of the Win32 AnimateWindow call that combine with |, e.g. AW_SLIDE |
		/// AW_HOR_POSITIVE = 262144 + 1 = 262145.
		/// </summary>
		[Flags]
		public enum AnimateWindowFlags
		{
			AW_SLIDE = 262144,
			AW_ACTIVATE = 131072,
			AW_HIDE = 65536,
			AW_CENTER = 16,
			AW_VER_NEGATIVE = 8,
			AW_VER_POSITIVE = 4,
			AW_HOR_NEGATIVE = 2,
			AW_HOR_POSITIVE = 1,
			AW_BLEND = 524288
		}

		/// <summary>
		/// Unnumbered members count on from the last explicit one: CSIDL_BITBUCKET follows
		/// CSIDL_SENDTO = 9 and is 10, and CSIDL_DESKTOPDIRECTORY = 16 leaves 15 undefined.
		/// </summary>
		public enum CSIDL
		{
			CSIDL_DESKTOP,
			CSIDL_INTERNET,
			CSIDL_PROGRAMS,
			CSIDL_CONTROLS,
			CSIDL_PRINTERS,
			CSIDL_PERSONAL,
			CSIDL_FAVORITES,
			CSIDL_STARTUP,
			CSIDL_RECENT,
			CSIDL_SENDTO = 9,
			CSIDL_BITBUCKET,
			CSIDL_STARTMENU = 11,
			CSIDL_MYDOCUMENTS,
			CSIDL_MYMUSIC,
			CSIDL_MYVIDEO,
			CSIDL_DESKTOPDIRECTORY = 16,
			CSIDL_DRIVES,
			CSIDL_NETWORK,
			CSIDL_NETHOOD,
			CSIDL_FONTS,
			CSIDL_TEMPLATES,
			CSIDL_COMMON_STARTMENU = 22,
			CSIDL_COMMON_PROGRAMS,
			CSIDL_COMMON_STARTUP,
			CSIDL_COMMON_DESKTOPDIRECTORY,
			CSIDL_APPDATA,
			CSIDL_PRINTHOOD,
			CSIDL_LOCAL_APPDATA,
			CSIDL_ALTSTARTUP,
			CSIDL_COMMON_ALTSTARTUP,
			CSIDL_COMMON_FAVORITES,
			CSIDL_INTERNET_CACHE,
			CSIDL_COOKIES,
			CSIDL_HISTORY,
			CSIDL_COMMON_APPDATA,
			CSIDL_WINDOWS,
			CSIDL_SYSTEM,
			CSIDL_PROGRAM_FILES,
			CSIDL_MYPICTURES,
			CSIDL_PROFILE,
			CSIDL_SYSTEMX86,
			CSIDL_PROGRAM_FILESX86,
			CSIDL_PROGRAM_FILES_COMMON,
			CSIDL_PROGRAM_FILES_COMMONX86,
			CSIDL_COMMON_TEMPLATES,
			CSIDL_COMMON_DOCUMENTS,
			CSIDL_COMMON_ADMINTOOLS,
			CSIDL_ADMINTOOLS,
			CSIDL_CONNECTIONS,
			/// <summary>
			/// The count resumes here after CSIDL_CONNECTIONS, which works out as 49, so 50 to 52
			/// and 60 are not defined.
			/// </summary>
			CSIDL_COMMON_MUSIC = 53,
			CSIDL_COMMON_PICTURES,
			CSIDL_COMMON_VIDEO,
			CSIDL_RESOURCES,
			CSIDL_RESOURCES_LOCALIZED,
			CSIDL_COMMON_OEM_LINKS,
			CSIDL_CDBURN_AREA,
			CSIDL_COMPUTERSNEARME = 61,
			/// <summary>
			/// The CSIDL_FLAG_ members are high bits ORed onto a folder id, not folder ids;
			/// CSIDL_FLAG_MASK, 65280 (0xFF00), covers all of them, e.g. CSIDL_APPDATA |
			/// CSIDL_FLAG_CREATE = 26 + 32768 = 32794.
			/// </summary>
			CSIDL_FLAG_CREATE = 32768,
			CSIDL_FLAG_DONT_VERIFY = 16384,
			CSIDL_FLAG_MASK = 65280,
			CSIDL_FLAG_NO_ALIAS = 4096,
			CSIDL_FLAG_PER_USER_INIT = 2048
		}

		public enum DriverUpdateStatus
		{
			NotScanned,
			UpdateComplete,
			CompletePending
		}

		/// <summary>
		/// Each member but one carries a culture code in Description. The numbers jump, and
		/// unnumbered members follow the one before: Chinese_Hong_Kong_SAR is 24, Dutch_Standard
		/// 30, French_Standard 48, Korean 69, Ukrainian 118.
		/// </summary>
		public enum LangId
		{
			[Description("ar-sa")]
			Arabic__Saudi_Arabia_ = 15,
			[Description("ca")]
			Catalan = 22,
			[Description("zh-cn")]
			Chinese_PRC = 23,
			[Description("zh-hk")]
			Chinese_Hong_Kong_SAR,
			[Description("zh-tw")]
			Chinese__Taiwan_ = 26,
			[Description("da")]
			Danish = 29,
			[Description("nl")]
			Dutch_Standard,
			[Description("en")]
			English = 33,
			[Description("fi")]
			Finnish = 47,
			[Description("fr")]
			French_Standard,
			[Description("de")]
			German_Standard = 54,
			[Description("el")]
			Greek = 59,
			[Description("hu")]
			Hungarian = 62,
			[Description("it")]
			Italian_Standard = 66,
			[Description("ja")]
			Japanese = 68,
			[Description("ko")]
			Korean,
			/// <summary>
			/// The only member without a Description, so it has no culture code; Norwegian_Bokmal
			/// after it is 77.
			/// </summary>
			Norwegian_Nynorsk = 76,
			[Description("no")]
			Norwegian_Bokmal,
			[Description("pl")]
			Polish = 78,
			[Description("pt")]
			Portuguese_Portugal,
			[Description("pt-br")]
			Portuguese_Brazil,
			[Description("ro")]
			Romanian = 82,
			[Description("ru")]
			Russian = 84,
			[Description("sl")]
			Slovenian = 90,
			[Description("es")]
			Spanish_Spain = 92,
			[Description("sv")]
			Swedish = 112,
			[Description("sv-fi")]
			Swedish_Finland,
			[Description("tr")]
			Turkish = 117,
			[Description("uk")]
			Ukrainian
		}

		/// <summary>
		/// Unknown is 2, not 0, so a field left at its default reads as X64.
		/// </summary>
		public enum PROC_ARCHITECTURE
		{
			X64,
			X86,
			Unknown
		}

		/// <summary>
		/// Each member is one bit, so rights combine, e.g. PROCESS_VM_READ |
		/// PROCESS_QUERY_INFORMATION = 16 + 1024 = 1040.
		/// </summary>
		[Flags]
		public enum ProcessAccessType
		{
			PROCESS_TERMINATE = 1,
			PROCESS_CREATE_THREAD = 2,
			PROCESS_SET_SESSIONID = 4,
			PROCESS_VM_OPERATION = 8,
			PROCESS_VM_READ = 16,
			PROCESS_VM_WRITE = 32,
			PROCESS_DUP_HANDLE = 64,
			PROCESS_CREATE_PROCESS = 128,
			PROCESS_SET_QUOTA = 256,
			PROCESS_SET_INFORMATION = 512,
			PROCESS_QUERY_INFORMATION = 1024
		}

		/// <summary>
		/// These are the MOVEFILE_ bits of the Win32 MoveFileEx call; delaying a replace until
		/// reboot is MOVEFILE_DELAY_UNTIL_REBOOT | MOVEFILE_REPLACE_EXISTING = 4 + 1 = 5.
		/// </summary>
		[Flags]
		public enum RebootMoveFileFlags
		{
			MOVEFILE_REPLACE_EXISTING = 1,
			MOVEFILE_COPY_ALLOWED = 2,
			MOVEFILE_DELAY_UNTIL_REBOOT = 4,
			MOVEFILE_WRITE_THROUGH = 8,
			MOVEFILE_CREATE_HARDLINK = 16,
			MOVEFILE_FAIL_IF_NOT_TRACKABLE = 32
		}

		public enum eAccountActions
		{
			Unknown,
			SignIn,
			SignUp,
			ExportSignIn,
			ExportSignUp
		}

		[Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
		public enum eActionToPerform
		{
			Unknown,
			AddValue,
			UpdateValue,
			DeleteValue,
			DeleteKey
		}

		/// <summary>
		/// None is 0, and HasFlag(None) is true for every value, so test for none with == None;
		/// both flows together give 3.
		/// </summary>
		[Flags]
		public enum eActivationFlow
		{
			None = 0,
			CHECKOUTINAPP = 1,
			CHECKOUTWEB = 2
		}

		public enum eAppModelType
		{
			None,
			PAID,
			TRIAL,
			PAIDSKIPSINGIN
		}

		/// <summary>
		/// Numbered 0 to 25 in declared order. Each member has its own Title text, so a new member
		/// needs a text no other member uses, or lookups by that text could not tell the two apart.
		/// </summary>
		public enum eAppNagTracking
		{
			[Title("none")]
			None,
			[Title("tnpnp")]
			From_PNPDetectNag,
			[Title("trappcrs")]
			From_AppCrashNag,
			[Title("cunow")]
			From_CenterUpgradeNow,
			[Title("cunowinfo")]
			From_CenterUpgradeNowInfo,
			[Title("tnnrml")]
			From_TrayNotifierNormal,
			[Title("tnupgrd")]
			From_TrayNotifierUpgraded,
			[Title("tndisng")]
			From_TrayNotifierDiscountNag,
			[Title("rstwin")]
			From_ResultWindow,
			[Title("actwnd")]
			From_ActivateWindow,
			[Title("cstactwnd")]
			From_CustomActivateWindow,
			[Title("rstsgldrvwin")]
			From_SingleResultWindow,
			[Title("bkpactwin")]
			From_BackupActivateWindow,
			[Title("rstractwin")]
			From_RestoreActivateWindow,
			[Title("strtmenu")]
			From_StartMenuCommand,
			[Title("overactv")]
			From_OverviewActivateCommand,
			[Title("scnngwin")]
			From_ScanNAGCompleteWindow,
			[Title("mainwdw")]
			From_MainWindow,
			[Title("mainttle")]
			From_MainWindowTitle,
			[Title("mainwdwgift")]
			From_MainWindowGiftBox,
			[Title("scnrsltact")]
			From_ScanResultActivate,
			[Title("instlwdw")]
			From_DriverInstallWindow,
			[Title("overdscnt")]
			From_OverviewDiscountWindow,
			[Title("finishdscnt")]
			From_FinishScreenDiscWindow,
			[Title("cppping")]
			From_CenterPPINag,
			[Title("trnstup")]
			From_StartupNag
		}

		/// <summary>
		/// AstroReport = 1 restates its counted value; LoveReport is 2.
		/// </summary>
		public enum eAstroReportType
		{
			None,
			AstroReport = 1,
			LoveReport
		}

		/// <summary>
		/// GoogleChrome = 3 restates its counted value, so the numbers run 0 to 6 with no gap.
		/// </summary>
		public enum eBrowserType
		{
			None,
			InternetExplorer,
			Firefox,
			GoogleChrome = 3,
			Edge,
			Opera,
			Safari
		}

		public enum eCheckOutType
		{
			None,
			SINGLEPLAN,
			MULTIPLEPLAN
		}

		/// <summary>
		/// CompletePending and PartialCleaning share the Title IDS_OVERVIEWHEAD1, so that text
		/// alone cannot tell them apart; PartialCleaning = 4 is the next counted value anyway.
		/// </summary>
		public enum eCleanStatus
		{
			[Title("IDS_NOTSCANNED_TITLE")]
			NotScanned,
			[Title("IDS_OVERVIEWHEAD1")]
			CompletePending,
			[Title("IDS_OVERVIEWHEAD2")]
			NoTracesFound,
			[Title("IDS_OVERVIEWHEAD3")]
			CleanComplete,
			[Title("IDS_OVERVIEWHEAD1")]
			PartialCleaning = 4
		}

		/// <summary>
		/// Each grade has its own IDS_OVERVIEWHEAD1_ key; Poor is 0 and so the default.
		/// </summary>
		public enum eCompletePending
		{
			[Title("IDS_OVERVIEWHEAD1_POOR")]
			Poor,
			[Title("IDS_OVERVIEWHEAD1_FAIR")]
			Fair,
			[Title("IDS_OVERVIEWHEAD1_GOOD")]
			Good
		}

		public enum eCustomActivation
		{
			ACTIVATION_SCREEN,
			BACKUP_SCREEN,
			RESTORE_SCREEN
		}

		[Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
		public enum eDatabaseUpdateTables
		{
			Unknown,
			DatabaseDetail,
			[Description("")]
			[Title("MalwareDetails.bin")]
			MalwareDetails,
			[Description("IDS_REGISTRY_THREATS")]
			[Title("CLSID.bin")]
			CLSID,
			[Description("IDS_REGISTRY_THREATS")]
			[Title("Registry.bin")]
			Registry,
			[Title("RegistrySetting.bin")]
			[Description("IDS_REGISTRY_THREATS")]
			RegistrySetting,
			[Description("IDS_FILES_FOLDER_COOKIES_THREATS")]
			[Title("Md5Hash.bin")]
			Md5Hash,
			[Title("Plugins.bin")]
			[Description("IDS_BROWSER_SECURITY")]
			Plugins,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("ChromeFiles.bin")]
			ChromeFiles,
			[Title("ChromeExtentions.bin")]
			[Description("IDS_BROWSER_SECURITY")]
			ChromeExtentions,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("FirefoxFiles.bin")]
			FirefoxFiles,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("FirefoxExtentions.bin")]
			FirefoxExtentions,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("URLS.bin")]
			URLS,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("IEExtension.bin")]
			IEExtension,
			[Description("IDS_SYSTEM_MEMORY")]
			[Title("Services.bin")]
			Services,
			[Description("IDS_STARTUP_THREATS")]
			[Title("StartupTask.bin")]
			StartupTask,
			[Description("IDS_FILES_FOLDER_COOKIES_THREATS")]
			[Title("FolderNames.bin")]
			FolderNames,
			[Description("IDS_FILES_FOLDER_COOKIES_THREATS")]
			[Title("FoldersPath.bin")]
			FoldersPath,
			[Title("FileNames.bin")]
			[Description("IDS_FILES_FOLDER_COOKIES_THREATS")]
			FileNames,
			[Description("IDS_FILES_FOLDER_COOKIES_THREATS")]
			[Title("FilesPath.bin")]
			FilesPath,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("Browsers.bin")]
			Browsers,
			[Title("SafeData.bin")]
			[Description("")]
			SafeData,
			[Description("IDS_SYSTEM_MEMORY")]
			[Title("Process.bin")]
			Process,
			[Title("")]
			[Description("IDS_SYSTEM_MEMORY")]
			WindowSettings,
			[Title("IESearch.bin")]
			[Description("IDS_BROWSER_SECURITY")]
			IESearch,
			[Description("IDS_BROWSER_SECURITY")]
			[Title("ChromeSearch.bin")]
			ChromeSearch,
			[Title("FirefoxSearch.bin")]
			[Description("IDS_BROWSER_SECURITY")]
			FirefoxSearch,
			[Title("ProductIds.bin")]
			[Description("IDS_PRODUCT_IDS")]
			ProductIds,
			[Description("IDS_SOFTWARES_ENTRY")]
			[Title("SoftwaresEntry.bin")]
			SoftwaresEntry,
			[Description("IDS_FILES_FOLDER_COOKIES_THREATS")]
			[Title("HostFiles.bin")]
			HostFiles
		}

		/// <summary>
		/// DownloadFailed = 2 restates its counted value; the members run 0 to 4.
		/// </summary>
		public enum eExtDownloadStatus
		{
			Unknown,
			DownloadReady,
			DownloadFailed = 2,
			DownloadUnknownError,
			DownloadedAndInstalled
		}

		/// <summary>
		/// Three members per browser, numbered 1 to 3, 4 to 6 and 7 to 9; the explicit 4 and 7 only
		/// restate the counted values.
		/// </summary>
		public enum eExtensionActions
		{
			Unknown,
			InternetExplorerInstall,
			InternetExplorerExtensionInstall,
			InternetExplorerExtensionLaunch,
			FirefoxInstall = 4,
			FirefoxExtensionInstall,
			FirefoxExtensionLaunch,
			ChromeInstall = 7,
			ChromeExtensionInstall,
			ChromeExtensionLaunch
		}

		/// <summary>
		/// Only None = 0 and DriverUpdater = 1 exist; a new section needs the next power of two, 2,
		/// to stay combinable with |.
		/// </summary>
		[Flags]
		public enum eFreeCleanSection
		{
			[Title("IDS_NONE")]
			None = 0,
			[Title("IDS_DRIVER_UPDATER")]
			DriverUpdater = 1
		}

		public enum eGeneralSetting
		{
			GeneralSettings,
			Drivers,
			IgnoreDriver,
			Schedule,
			Network,
			SystemRestorePoint
		}

		public enum eInAppPurchasePaddleSreen
		{
			None,
			PlanScreen,
			InAppScreen,
			ThankYouScreen
		}

		public enum eInstallStatus
		{
			NA,
			InstalledEnabled,
			InstalledDisabled,
			NotInstalled
		}

		/// <summary>
		/// None = -1 leaves Overview at 0, so the tabs run 0 to 5, and default(eMainMenuTabs) is
		/// Overview, not None.
		/// </summary>
		public enum eMainMenuTabs
		{
			None = -1,
			Overview,
			Scan,
			Backup,
			Restore,
			Settings,
			ActivateNow
		}

		/// <summary>
		/// Cleaning is 16, and TbSummary jumps to 19, so 17 and 18 are unused; the members after it
		/// count on from there, making ToolBox 32.
		/// </summary>
		public enum eMainScreen
		{
			Unknown,
			Overview,
			Scan,
			ScanResult,
			Finish,
			ActivateNow,
			Help,
			MessageDialog,
			Settings,
			FeedBack,
			EnterLicense,
			CheckForUpdate,
			TechnicalSuport,
			FAQs,
			WebSite,
			AboutUs,
			Cleaning,
			TbSummary = 19,
			TbSystem,
			TbWeb,
			BuyNowSlider,
			BuyNow,
			AddExclusion,
			OverviewWithPurchaseNag,
			Backup,
			Restore,
			UpdateHistory,
			TroubleShoot,
			ActivateNowCustom,
			PurchaseNag,
			ToolBox
		}

		public enum ePCNetworkSC
		{
			Firewall,
			Antivirus,
			GuestAccount,
			RemoteDesktop,
			RemoteAssistance,
			WinSharedResource
		}

		/// <summary>
		/// The four numbered contents are 0 to 3 and Repeat is 4.
		/// </summary>
		public enum ePPINagContent
		{
			First,
			Second,
			Third,
			Fourth,
			Repeat
		}

		public enum ePPINagType
		{
			None,
			TrayNag,
			CenterNag
		}

		/// <summary>
		/// No explicit numbers, so every value is its position from NONE = 0: UNKNOWN is 5,
		/// UNKNOWN1 is 12, and the last member is 15. Inserting a member shifts all later values.
		/// </summary>
		public enum ePaymentGetWay
		{
			NONE,
			PAYPRO,
			FASTSPRING,
			UPCLICK,
			PADDLE,
			UNKNOWN,
			STRIPE,
			CCAVENUE,
			TEST,
			NEXWAY,
			GOOGLE_INAPP,
			IOS_INAPP,
			UNKNOWN1,
			AMAZONPAY_INAPP,
			RAZORPAY,
			COMECERO
		}

		public enum ePhoneTabStatus
		{
			None,
			ShowPhoneTab,
			ShowActivateNow,
			ShowRegisteredStatus,
			ShowRecommended,
			ShowWebOffer,
			Tipoftheday
		}

		public enum ePsychicUserType
		{
			None,
			Your,
			YourPartener
		}

		public enum eRealtimeMonitorType
		{
			None,
			WindowsHostFile,
			BrowserStartPage,
			StartupItem,
			ApplicationEventLog,
			RecycleBinItem,
			SystemMonitorEvent
		}

		[Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
		public enum eScanItemType
		{
			Unknown,
			File,
			Folder,
			Registry,
			Startup,
			Services,
			BrowserSettings,
			BrowserSearch,
			BrowserFix,
			BrowserAccelerators
		}

		/// <summary>
		/// Md5Crc shares its Title with FileFolderCookies, and Chrome and Firefox share theirs with
		/// BrowserSecurity, so these members resolve to the same key.
		/// </summary>
		public enum eScanSection
		{
			[Title("")]
			Unknown,
			[Title("IDS_FILES_FOLDER_COOKIES_THREATS")]
			FileFolderCookies,
			[Title("IDS_SYSTEM_MEMORY")]
			SystemMemory,
			[Title("IDS_REGISTRY_THREATS")]
			RegistryThreat,
			[Title("IDS_STARTUP_THREATS")]
			StartupThreat,
			[Title("IDS_WINDOW_SETTING")]
			InvalidWindowSetting,
			[Title("IDS_BROWSER_SECURITY")]
			BrowserSecurity,
			[Title("IDS_FILES_FOLDER_COOKIES_THREATS")]
			Md5Crc,
			[Title("IDS_BROWSER_SECURITY")]
			Chrome,
			[Title("IDS_BROWSER_SECURITY")]
			Firefox
		}

		[Obfuscation(Feature = "properties renaming", ApplyToMembers = true)]
		public enum eScanType
		{
			[Title("")]
			Unknown,
			[Title("IDS_QUICK_SCAN")]
			QuickScan,
			[Title("IDS_DEEP_SCAN")]
			DeepScan,
			[Title("IDS_CUSTOM_SCAN")]
			CustomScan
		}

		/// <summary>
		/// The browser a hijack entry belongs to, as its signature id.
		/// </summary>
		public enum eSearchBrowser
		{
			/// <summary>
			/// mozilla and firefox are separate members, 1 and 2.
			/// </summary>
			googlechrome,
			mozilla,
			firefox,
			internetexplorer
		}

		/// <summary>
		/// The Win32 ExitWindowsEx values: each Forced member adds 4 to its base (LogOff 0 gives 4,
		/// Shutdown 1 gives 5, Reboot 2 gives 6), and ForcedPowerOff is PowerOff 8 plus 4 = 12.
		/// </summary>
		public enum eShutDownType
		{
			LogOff,
			Shutdown,
			Reboot,
			ForcedLogOff = 4,
			ForcedShutdown,
			ForcedReboot,
			PowerOff = 8,
			ForcedPowerOff = 12
		}

		/// <summary>
		/// The members run 0 to 4 in declared order, so a numeric comparison follows that order.
		/// </summary>
		public enum eStatus
		{
			Excellent,
			Low,
			Medium,
			High,
			Severe
		}

		/// <summary>
		/// Starts at 1, so 0, the default, is no member; BasicHardwareDetails is 11.
		/// </summary>
		[Serializable]
		public enum eSubSection
		{
			DrivePartition = 1,
			CPUSpeed,
			CPUUsage,
			TotalPhysicalMemory,
			UsedPhysicalMemory,
			FreePhysicalMemory,
			Temperature,
			NetworkDetails,
			WindowServices,
			DriveDetails,
			BasicHardwareDetails
		}

		public enum eSystmeRestartType
		{
			Unknown,
			NoAction,
			LogOff,
			Restart,
			RestartInternetExplorer
		}

		/// <summary>
		/// What the user knows of a threat: Aware when it has been found and shown.
		/// </summary>
		public enum eThreatStatus
		{
			/// <summary>
			/// The only member, so it is 0 and the default of the type.
			/// </summary>
			Aware
		}

		/// <summary>
		/// A service's state, with the numbers the service control manager gives it.
		/// </summary>
		public enum ServiceControllerStatus
		{
			/// <summary>
			/// Starts at 1, so a field left at 0 matches no member.
			/// </summary>
			Stopped = 1,
			StartPending = 2,
			StopPending = 3,
			Running = 4,
			ContinuePending = 5,
			PausePending = 6,
			Paused = 7
		}

		/// <summary>
		/// Every member has an explicit number, and they are not in numeric order, so moving
		/// members does not change their values.
		/// </summary>
		public enum eWebBrowserSettings
		{
			ENABLE_SCRIPTING = 1400,
			ENABLE__PROGRAMATIC_CLIPBROARD = 1407,
			ENABLE_WEBBROSWER_SCRIPT = 1206,
			ENABLE_ACTIVEX = 1200
		}
	}
}
