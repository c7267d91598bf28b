using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BelbeRio.Base.Data;
using BelbeRio.SecBase;

namespace BelbeRio.Base
{
	/// <summary>
	/// The program's shared objects and paths. Every path lies under one data folder: the App.config
	/// setting DataFolder when set, else a folder under LocalApplicationData.
	/// </summary>
	public static class GlobalObjects
	{
		public static string DataFolder = GetDefaultDataFolder();

		public static cAppLogger AppLogger = new cAppLogger();

		public static cAppHelper oHelper = new cAppHelper();

		public static cTaskSchedulerHelper oTaskScheduler = new cTaskSchedulerHelper();

		public static cSerializeData SERIALIZE_DATA = new cSerializeData();

		public static cSecExclusion oSecExclusion = new cSecExclusion();

		/// <summary>
		/// Set when a clean left a file to be deleted at the next start of Windows.
		/// </summary>
		public static bool ISREBOOTCLEANINGREQUIRED = false;

		public static cGeneralSettings GENERAL_SETTINGS = new cGeneralSettings();

		/// <summary>
		/// Files larger than this many bytes are not hashed by the security scan (50 MB).
		/// </summary>
		public const long MAX_FILE_SIZE_TO_SCAN = 50L * 1024 * 1024;

		/// <summary>
		/// Paths this long or longer (MAX_PATH) are left out of the checksum scan.
		/// </summary>
		public const int MAX_FILE_LENGTH_TO_SCAN = 260;

		/// <summary>
		/// The user profile folders of the machine.
		/// </summary>
		public static cRegistryStore RegistryStore = new cRegistryStore();

		/// <summary>
		/// "x64" on a 64-bit operating system, else "x86".
		/// </summary>
		public static string SystemType = Environment.Is64BitOperatingSystem ? "x64" : "x86";

		public static cSApplication SApplication = new cSApplication();

		/// <summary>
		/// The licence (a stand-in here: always in trial).
		/// </summary>
		public static cLicManager LicManager = new cLicManager();

		public static cHardwareDetails oHardwareDetails = new cHardwareDetails();

		/// <summary>
		/// The App.config setting SkipNotifierIfVM: the real-time shields don't start on a virtual machine.
		/// </summary>
		public static bool SkipNotifierIfVM = ConfigurationManager.AppSettings["SkipNotifierIfVM"] == "true";

		/// <summary>
		/// Set while the program scans or cleans; the real-time shields report nothing then.
		/// </summary>
		public static bool bIsAppBusy;

		/// <summary>
		/// The nag the user came from to the purchase page, sent with it as its tag.
		/// </summary>
		public static cEnumsAll.eAppNagTracking oAppNagTracking;

		public static bool IsAppBusy()
		{
			return bIsAppBusy;
		}

		/// <summary>
		/// The program's own executable.
		/// </summary>
		public static string GetExecutablePath()
		{
			return typeof(GlobalObjects).Assembly.Location;
		}

		private static string GetDefaultDataFolder()
		{
			string sFolder = ConfigurationManager.AppSettings["DataFolder"];
			if (string.IsNullOrEmpty(sFolder))
			{
				sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TALREVIK");
			}
			return Environment.ExpandEnvironmentVariables(sFolder);
		}

		public static string GetLogFilePath()
		{
			return Path.Combine(DataFolder, "Logs", "TALREVIK.log");
		}

		/// <summary>
		/// The folder of the signature database and of its definition cache files.
		/// </summary>
		public static string GetDatabasePath()
		{
			return Directory.CreateDirectory(Path.Combine(DataFolder, "Database")).FullName;
		}

		/// <summary>
		/// The SQLite signature database, made from SecurityDB.sql.
		/// </summary>
		public static string GetSecurityDBPath()
		{
			return Path.Combine(GetDatabasePath(), "Security.db");
		}

		/// <summary>
		/// The object that a database BLOB holds in binary form; throws when it holds none.
		/// </summary>
		public static T ByteArrayToObject<T>(byte[] arrData)
		{
			try
			{
				using (MemoryStream oStream = new MemoryStream(arrData))
				{
					return (T)new BinaryFormatter().Deserialize(oStream);
				}
			}
			catch (Exception ex)
			{
				AppLogger.LogException("GlobalObjects.ByteArrayToObject", ex);
				throw;
			}
		}

		/// <summary>
		/// Encodes or decodes a text column of the signature database: each printable ASCII
		/// character is turned half way round the 94 of them (ROT47), so applying it twice gives
		/// the text back.
		/// </summary>
		public static string EncryptDecryptString(string sText)
		{
			try
			{
				char[] arrChars = sText.ToCharArray();
				for (int n = 0; n < arrChars.Length; n++)
				{
					if (arrChars[n] >= '!' && arrChars[n] <= '~')
						arrChars[n] = (char)('!' + (arrChars[n] - '!' + 47) % 94);
				}
				return new string(arrChars);
			}
			catch (Exception ex)
			{
				AppLogger.LogException("GlobalObjects.EncryptDecryptString", ex);
				return sText;
			}
		}

		/// <summary>
		/// The file of that name in the folder of the exclusion lists.
		/// </summary>
		private static string GetExclusionFilePath(string sFileName)
		{
			return Path.Combine(Directory.CreateDirectory(Path.Combine(DataFolder, "Exclusions")).FullName, sFileName);
		}

		/// <summary>
		/// The security scan's exclusion list: the findings the user chose to ignore.
		/// </summary>
		public static string GetSecExlcusionListPath()
		{
			return GetExclusionFilePath("SecExclusion.bin");
		}

		/// <summary>
		/// The registry cleaner's exclusion list: its default entries and the keys the user added.
		/// </summary>
		public static string GetExlcusionListPath()
		{
			return GetExclusionFilePath("RegExclusion.bin");
		}

		/// <summary>
		/// The folder of the startup items' icon files, emptied by every startup scan.
		/// </summary>
		public static string GetIconSavePath()
		{
			return Directory.CreateDirectory(Path.Combine(DataFolder, "Icons")).FullName;
		}

		/// <summary>
		/// The folder of the junk and privacy scan's logs, one list of found paths per scan item.
		/// </summary>
		public static string GetJunkLogPath()
		{
			return Directory.CreateDirectory(Path.Combine(DataFolder, "JunkLogs")).FullName;
		}

		/// <summary>
		/// The paths of compressed files, as a regular expression.
		/// </summary>
		public static string GetCompressFilePattern()
		{
			return AppConstants.sCompressFilePath_Regex;
		}

		/// <summary>
		/// The paths of executable (PE) files by their extension, as a regular expression.
		/// </summary>
		public static string GetPEFilePattern()
		{
			return @"\.(exe|dll|sys|scr|com|ocx|cpl|drv)$";
		}

		/// <summary>
		/// True when the scan settings ask for a deep scan, which covers the whole disk; the other
		/// scans cover the user profile.
		/// </summary>
		public static bool IsFullSystemScan()
		{
			return GENERAL_SETTINGS.ScanType == cEnumsAll.eScanType.DeepScan;
		}

		/// <summary>
		/// The user's profile folder (%USERPROFILE%).
		/// </summary>
		public static string GetUserProfilePath()
		{
			return Environment.ExpandEnvironmentVariables("%USERPROFILE%");
		}

		/// <summary>
		/// The folder that compressed files are extracted to for the security scan.
		/// </summary>
		public static string TempPathForExtractCompressFile()
		{
			return Path.Combine(DataFolder, "Extract");
		}

		/// <summary>
		/// True when the folder holds at least one file, in it or below it.
		/// </summary>
		public static bool IsFolderHashFile(string sFolder)
		{
			try
			{
				return Directory.EnumerateFiles(sFolder, "*", SearchOption.AllDirectories).Any();
			}
			catch (Exception ex)
			{
				AppLogger.LogException("GlobalObjects.IsFolderHashFile", ex);
				return false;
			}
		}

		/// <summary>
		/// The offered products the user chose not to be shown again.
		/// </summary>
		public static List<int> GetOfferExcuionProducts()
		{
			List<int> lsProductIds = new List<int>();
			try
			{
				string sPath = GetOfferExclusionListPath();
				if (File.Exists(sPath))
					SERIALIZE_DATA.DeserializeBinData(ref lsProductIds, sPath);
			}
			catch (Exception ex)
			{
				AppLogger.LogException("GlobalObjects.GetOfferExcuionProducts", ex);
			}
			return lsProductIds;
		}

		public static void UpdateOfferExclusionProduct(int nProductId)
		{
			try
			{
				List<int> lsProductIds = GetOfferExcuionProducts();
				if (!lsProductIds.Contains(nProductId))
				{
					lsProductIds.Add(nProductId);
					SERIALIZE_DATA.SerializeBinData(lsProductIds, GetOfferExclusionListPath());
				}
			}
			catch (Exception ex)
			{
				AppLogger.LogException("GlobalObjects.UpdateOfferExclusionProduct", ex);
			}
		}

		private static string GetOfferExclusionListPath()
		{
			return GetExclusionFilePath("OfferExclusion.bin");
		}

		/// <summary>
		/// The offer catalogue that the offer updater downloads (UpgradeManager reads it).
		/// </summary>
		public static string GetActDataPath()
		{
			return Path.Combine(DataFolder, "ActCenter.xml");
		}

		/// <summary>
		/// The source the program was installed from, from the App.config setting UtmSource ("" when
		/// it has none).
		/// </summary>
		public static string GetUTMSource()
		{
			return ConfigurationManager.AppSettings["UtmSource"] ?? "";
		}

		/// <summary>
		/// An offered installer's command line, its environment variables expanded.
		/// </summary>
		public static string PrepaireExeParam(string sExeParams)
		{
			return Environment.ExpandEnvironmentVariables(sExeParams ?? "");
		}

		/// <summary>
		/// The country of the user's region that offer prices are chosen by: its ISO code of three
		/// letters, else of two.
		/// </summary>
		public static string GetCountryCodeForPrice(bool bThreeLetter)
		{
			try
			{
				return bThreeLetter ? RegionInfo.CurrentRegion.ThreeLetterISORegionName : RegionInfo.CurrentRegion.TwoLetterISORegionName;
			}
			catch (Exception ex)
			{
				AppLogger.LogException("GlobalObjects.GetCountryCodeForPrice", ex);
				return "";
			}
		}

		/// <summary>
		/// The program's folder, where accepted offers' installers are downloaded to.
		/// </summary>
		public static string GetStartupPath()
		{
			return Path.GetDirectoryName(GetExecutablePath());
		}

		/// <summary>
		/// The product's website, from the App.config setting WebsiteUrl.
		/// </summary>
		public static string GetURLWeb()
		{
			return ConfigurationManager.AppSettings["WebsiteUrl"];
		}

		/// <summary>
		/// The licence agreement's page, from the App.config setting EulaUrl.
		/// </summary>
		public static string GetLicenseAggrementURL()
		{
			return ConfigurationManager.AppSettings["EulaUrl"];
		}

		/// <summary>
		/// The privacy policy's page, from the App.config setting PrivacyPolicyUrl.
		/// </summary>
		public static string GetPrivacyPolicyURL()
		{
			return ConfigurationManager.AppSettings["PrivacyPolicyUrl"];
		}

		/// <summary>
		/// The product's display name.
		/// </summary>
		public static string GetProductNameDesc()
		{
			return "TALREVIK";
		}

		/// <summary>
		/// The program's own scheduled scan task.
		/// </summary>
		public static string GetScheduleName()
		{
			return "TALREVIK Scan";
		}

		/// <summary>
		/// The program's own task that starts it at logon.
		/// </summary>
		public static string GetLogonScheduleName()
		{
			return "TALREVIK Logon";
		}
	}
}
