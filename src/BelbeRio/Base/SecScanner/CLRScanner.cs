/*
 * Defines the serializable records a security scan passes around: malware and registry details,
 * browser-setting signature entries, and cSecurityScanResult, which gathers one finding's data. A
 * new cSecurityScanResult gets a random hyphen-free id and "Unknown" defaults, and creates its own
 * cStartupItem, cRegistryItem, cServiceItem and cBrowserSettings, so code filling in a finding can
 * write into those parts at once. cBrowserSettingsDetails carries the bad and good data of a
 * signature entry, and cBrowserSettings copies that pair when built from an entry or through Add.
 * Apart from constructors and Add, the classes hold only plain get/set properties with no checks.
 */
using System;
using System.Windows;
using System.Runtime.Remoting;
using System.Security.Policy;
using System.Web;
using BelbeRio.Base;

namespace BelbeRio.Base.SecScanner
{
    /// <summary>
    /// Plain holder of a malware's name, category, category text and threat level. No constructor
    /// sets defaults, so the strings start null and ThreatLevel starts at 0 until assigned.
    /// </summary>
    [Serializable]
    public class cMalwareDetail
    {
        #region cMalwareDetail

        #region Variables

        private string _sMalwareCategory;
        private string _sMalwareCategoryDescription;
        private string _sMalwareName;
        /// <summary>
        /// Any int is accepted, because nothing here limits the range of the level.
        /// </summary>
        private int _nThreatLevel;
        #endregion

        #region Getter Setter

        public string MalwareCategory
        {
            get
            {
                return _sMalwareCategory;
            }
            set
            {
                _sMalwareCategory = value;
            }
        }

        public string MalwareCategoryDescription
        {
            get
            {
                return _sMalwareCategoryDescription;
            }
            set
            {
                _sMalwareCategoryDescription = value;
            }
        }

        public string MalwareName
        {
            get
            {
                return _sMalwareName;
            }
            set
            {
                _sMalwareName = value;
            }
        }

        public int ThreatLevel
        {
            get
            {
                return _nThreatLevel;
            }
            set
            {
                _nThreatLevel = value;
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Describes one registry value by hive, key and value name, with its current data alongside
    /// ValueBadData and ValueGoodData. All six strings start null because no constructor fills
    /// them.
    /// </summary>
    [Serializable]
    public class cRegistryDetail
    {
        #region cRegistryDetail

        #region Variables

        private string _sHive;
        private string _sKey;
        private string _sValueName;
        private string _sValueData;
        private string _sValueBadData;
        private string _sValueGoodData;
        #endregion

        #region Getter Setter
        public string Hive
        {
            get
            {
                return _sHive;
            }
            set
            {
                _sHive = value;
            }
        }

        public string Key
        {
            get
            {
                return _sKey;
            }
            set
            {
                _sKey = value;
            }
        }

        public string ValueName
        {
            get
            {
                return _sValueName;
            }
            set
            {
                _sValueName = value;
            }
        }

        public string ValueData
        {
            get
            {
                return _sValueData;
            }
            set
            {
                _sValueData = value;
            }
        }

        public string ValueBadData
        {
            get
            {
                return _sValueBadData;
            }
            set
            {
                _sValueBadData = value;
            }
        }
        public string ValueGoodData
        {
            get
            {
                return _sValueGoodData;
            }
            set
            {
                _sValueGoodData = value;
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// One browser-settings signature entry: a malware id plus the bad and good data that
    /// cBrowserSettings copies through its two-argument constructor or Add. None of its members get
    /// defaults, so the strings and objects start null and the ints start at 0.
    /// </summary>
    [Serializable]
    public class cBrowserSettingsDetails
    {
        #region cBrowserSettingsDetails

        #region Variables

        private int _nMalwareId;
        /// <summary>
        /// These are the backing fields for sBadData and sGoodData, and they hold strings despite
        /// the n prefix. cBrowserSettings reads them only through those properties.
        /// </summary>
        private string _nBadData;
        private string _nGoodData;
        #endregion

        #region Getter Setter
        public int nMalwareId
        {
            get
            {
                return _nMalwareId;
            }
            set
            {
                _nMalwareId = value;
            }
        }

        public string sBadData
        {
            get
            {
                return _nBadData;
            }
            set
            {
                _nBadData = value;
            }
        }

        public string sGoodData
        {
            get
            {
                return _nGoodData;
            }
            set
            {
                _nGoodData = value;
            }
        }

        /// <summary>
        /// A hijacked address found by the browser hijack check, the file it was found in, its
        /// status (eThreatStatus) and its browser (eSearchBrowser).
        /// </summary>
        public string sFilePath { get; set; }
        public string sHijackedURL { get; set; }
        public int Is_Fixed { get; set; }
        public int nSignatureID { get; set; }

        /// <summary>
        /// The texts a settings file is searched for, for 64-bit and for 32-bit Windows.
        /// </summary>
        public cSearchText sSearch { get; set; }
        public cSearchText sSearch32 { get; set; }
        #endregion

        #endregion
    }

    /// <summary>
    /// Wraps one search string, so sSearch and sSearch32 can each be null or carry their own text.
    /// Text starts null.
    /// </summary>
    [Serializable]
    public class cSearchText
    {
        public string Text { get; set; }
    }

    [Serializable]
    public class cSecurityScanResult
    {
        #region cScanResult

        #region Variables

        /// <summary>
        /// The constructor sets this to 32 hexadecimal digits, and the setter still lets a caller
        /// replace it with any string.
        /// </summary>
        private string _sGuid;
        /// <summary>
        /// The constructor explicitly sets these four scan classification values to their Unknown
        /// members.
        /// </summary>
        private cEnumsAll.eScanType _oScanType;
        private cEnumsAll.eScanSection _oScanSection;
        private cEnumsAll.eDatabaseUpdateTables _oSubScanSection;
        private cEnumsAll.eScanItemType _oScanItemType;
        /// <summary>
        /// The constructor does not set these four enum fields, so each starts at its enum's zero
        /// value, whichever member that is.
        /// </summary>
        private eBaseSections _oBaseSections;
        private BelbeRio.SecBase.eSecScanType _oSecScanType;
        private eSubTypes _oSubTypes;
        private BelbeRio.Base.StartupManager.eStartupType _StartupType;

        /// <summary>
        /// The constructor gives category and description the text "Unknown" and gives the name its
        /// own placeholder text. _nThreatLevel starts at 0.
        /// </summary>
        private string _sMalwareName;
        private string _sMalwareCategory;
        private string _sMalwareCategoryDescription;
        private int _nThreatLevel;

        /// <summary>
        /// The constructor does not set _sDisplayLocation, so it stays null until assigned. By
        /// contrast, _sItemLocation and _sItemMd5 start as empty strings.
        /// </summary>
        private string _sDisplayLocation;
        private string _sItemLocation;
        private string _sItemMd5;

        /// <summary>
        /// The constructor creates each of these four parts, so a new result never holds null here
        /// unless a caller later assigns null.
        /// </summary>
        private cBrowserSettings _BrowserSettings;
        private BelbeRio.Base.StartupManager.cStartupItem _oStartupItem;
        private cRegistryItem _oRegistryItem;
        private cServiceItem _oServiceItem;

        /// <summary>
        /// The constructor does not set these, so they keep the defaults false and 0.
        /// </summary>
        private bool _bIsCompressFile;
        private int _nMalwareId;
        #endregion

        #region Getter Setter
        public string sGuid
        {
            get
            {
                return _sGuid;
            }
            set
            {
                _sGuid = value;
            }
        }

        public cEnumsAll.eScanType oScanType
        {
            get
            {
                return _oScanType;
            }
            set
            {
                _oScanType = value;
            }
        }

        public cEnumsAll.eScanSection oScanSection
        {
            get
            {
                return _oScanSection;
            }
            set
            {
                _oScanSection = value;
            }
        }

        public cEnumsAll.eDatabaseUpdateTables oSubScanSection
        {
            get
            {
                return _oSubScanSection;
            }
            set
            {
                _oSubScanSection = value;
            }
        }

        public cEnumsAll.eScanItemType oScanItemType
        {
            get
            {
                return _oScanItemType;
            }
            set
            {
                _oScanItemType = value;
            }
        }

        public eBaseSections oBaseSections
        {
            get
            {
                return _oBaseSections;
            }
            set
            {
                _oBaseSections = value;
            }
        }

        public BelbeRio.SecBase.eSecScanType oSecScanType
        {
            get
            {
                return _oSecScanType;
            }
            set
            {
                _oSecScanType = value;
            }
        }

        public eSubTypes oSubTypes
        {
            get
            {
                return _oSubTypes;
            }
            set
            {
                _oSubTypes = value;
            }
        }

        public BelbeRio.Base.StartupManager.eStartupType StartupType
        {
            get
            {
                return _StartupType;
            }
            set
            {
                _StartupType = value;
            }
        }

        public string sMalwareName
        {
            get
            {
                return _sMalwareName;
            }
            set
            {
                _sMalwareName = value;
            }
        }

        public string sMalwareCategory
        {
            get
            {
                return _sMalwareCategory;
            }
            set
            {
                _sMalwareCategory = value;
            }
        }

        public string sMalwareCategoryDescription
        {
            get
            {
                return _sMalwareCategoryDescription;
            }
            set
            {
                _sMalwareCategoryDescription = value;
            }
        }

        public int ThreatLevel
        {
            get
            {
                return _nThreatLevel;
            }
            set
            {
                _nThreatLevel = value;
            }
        }

        public string sDisplayLocation
        {
            get
            {
                return _sDisplayLocation;
            }
            set
            {
                _sDisplayLocation = value;
            }
        }

        public string sItemLocation
        {
            get
            {
                return _sItemLocation;
            }
            set
            {
                _sItemLocation = value;
            }
        }

        public string sItemMd5
        {
            get
            {
                return _sItemMd5;
            }
            set
            {
                _sItemMd5 = value;
            }
        }

        public cBrowserSettings oBrowserSettings
        {
            get
            {
                return _BrowserSettings;
            }
            set
            {
                _BrowserSettings = value;
            }
        }

        public BelbeRio.Base.StartupManager.cStartupItem oStartupItem
        {
            get
            {
                return _oStartupItem;
            }
            set
            {
                _oStartupItem = value;
            }
        }

        public cRegistryItem oRegistryItem
        {
            get
            {
                return _oRegistryItem;
            }
            set
            {
                _oRegistryItem = value;
            }
        }

        public cServiceItem oServiceItem
        {
            get
            {
                return _oServiceItem;
            }
            set
            {
                _oServiceItem = value;
            }
        }

        public bool IsCompressFile
        {
            get
            {
                return _bIsCompressFile;
            }
            set
            {
                _bIsCompressFile = value;
            }
        }

        public int nMalwareId
        {
            get
            {
                return _nMalwareId;
            }
            set
            {
                _nMalwareId = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Sets every field the rest of the scan code relies on finding non-null. A result made
        /// this way can be filled in piece by piece in any order.
        /// </summary>
        public cSecurityScanResult()
        {
            // Guid.ToString() gives the 36-character form xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx.
            // Removing the four hyphens leaves 32 hex digits, and every call gives a new value.
            this.sGuid = Guid.NewGuid().ToString().Replace("-", "");
            this.oScanType = cEnumsAll.eScanType.Unknown;
            this.oScanSection = cEnumsAll.eScanSection.Unknown;
            this.oSubScanSection = cEnumsAll.eDatabaseUpdateTables.Unknown;
            this.oScanItemType = cEnumsAll.eScanItemType.Unknown;
            this.sMalwareCategory = "Unknown";
            this.sMalwareCategoryDescription = "Unknown";
            this.sMalwareName = "Unknow";
            // Empty rather than null, so calls such as Length or comparisons on these don't throw
            // before a file is attached.
            this.sItemLocation = "";
            this.sItemMd5 = "";

            // Creating the parts here lets callers write, for example, oRegistryItem.sRootKey
            // without a null check. The cRegistryItem, cServiceItem and cBrowserSettings
            // constructors below then fill their own strings with empty text.
            this.oStartupItem = new BelbeRio.Base.StartupManager.cStartupItem();
            this.oRegistryItem = new cRegistryItem();
            this.oServiceItem = new cServiceItem();
            this.oBrowserSettings = new cBrowserSettings();
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Registry root key, key, value name and default data for a finding, with an action enum, a
    /// restart type enum and the bIsScanIn32View flag. The constructor fills every field, so no
    /// string member starts null.
    /// </summary>
    [Serializable]
    public class cRegistryItem
    {
        #region cRegistryItem

        #region Variables

        private cEnumsAll.eActionToPerform _oActionToPerform;
        private cEnumsAll.eSystmeRestartType _oSystmeRestartType;
        private string _sRootKey;
        private string _sRegistryKey;
        private string _sRegistryValueName;
        private string _sRegistryDefaultValueData;

        private bool _bIsScanIn32View;
        #endregion

        #region Getter Setter

        public cEnumsAll.eActionToPerform oActionToPerform
        {
            get
            {
                return _oActionToPerform;
            }
            set
            {
                _oActionToPerform = value;
            }
        }

        public cEnumsAll.eSystmeRestartType oSystmeRestartType
        {
            get
            {
                return _oSystmeRestartType;
            }
            set
            {
                _oSystmeRestartType = value;
            }
        }

        public string sRootKey
        {
            get
            {
                return _sRootKey;
            }
            set
            {
                _sRootKey = value;
            }
        }

        public string sRegistryKey
        {
            get
            {
                return _sRegistryKey;
            }
            set
            {
                _sRegistryKey = value;
            }
        }

        public string sRegistryValueName
        {
            get
            {
                return _sRegistryValueName;
            }
            set
            {
                _sRegistryValueName = value;
            }
        }

        public string sRegistryDefaultValueData
        {
            get
            {
                return _sRegistryDefaultValueData;
            }
            set
            {
                _sRegistryDefaultValueData = value;
            }
        }

        public bool bIsScanIn32View
        {
            get
            {
                return _bIsScanIn32View;
            }
            set
            {
                _bIsScanIn32View = value;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Writes the backing fields directly. This gives the same result as going through the
        /// properties, since their setters only assign.
        /// </summary>
        public cRegistryItem()
        {
            // Both enums start at their Unknown members, and all four strings start empty.
            this._oActionToPerform = cEnumsAll.eActionToPerform.Unknown;
            this._oSystmeRestartType = cEnumsAll.eSystmeRestartType.Unknown;
            this._sRootKey = "";
            this._sRegistryKey = "";
            this._sRegistryValueName = "";
            this._sRegistryDefaultValueData = "";
            // The explicit false matches the bool default, so removing this line changes nothing.
            this._bIsScanIn32View = false;
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Service name and service file path of a finding. The constructor sets both to empty strings
    /// so they are never null on a new object.
    /// </summary>
    [Serializable]
    public class cServiceItem
    {
        #region cServiceItem

        #region Variables

        private string _sServiceFilePath;
        private string _sServiceName;
        #endregion

        #region Getter Setter
        public string sServiceFilePath
        {
            get
            {
                return _sServiceFilePath;
            }
            set
            {
                _sServiceFilePath = value;
            }
        }

        public string sServiceName
        {
            get
            {
                return _sServiceName;
            }
            set
            {
                _sServiceName = value;
            }
        }
        #endregion

        #region Constructor
        public cServiceItem()
        {
            this._sServiceFilePath = "";
            this._sServiceName = "";
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Links one browser settings file to the bad and good data of the signature entry it matched
    /// and to the item found there. The default constructor and the property initializer leave
    /// every string empty rather than null.
    /// </summary>
    [Serializable]
    public class cBrowserSettings
    {
        #region cBrowserSettings

        #region Variables

        /// <summary>
        /// Only the two-argument constructor or the sFilePath setter changes this. Add leaves it as
        /// it is.
        /// </summary>
        private string _sFilePath;
        private string _sBadData;
        private string _sGoodData;
        #endregion

        #region Getter Setter
        public string sFilePath
        {
            get
            {
                return _sFilePath;
            }
            set
            {
                _sFilePath = value;
            }
        }

        public string sBadData
        {
            get
            {
                return _sBadData;
            }
            set
            {
                _sBadData = value;
            }
        }

        public string sGoodData
        {
            get
            {
                return _sGoodData;
            }
            set
            {
                _sGoodData = value;
            }
        }

        /// <summary>
        /// What was found: an extension id, a file name or a setting's value.
        /// </summary>
        public string sFoundItem { get; set; } = "";

        /// <summary>
        /// Takes the bad and good data of a signature entry that the file holds, and the item found.
        /// </summary>
        public void Add(cBrowserSettingsDetails oDetails, int nCount, string sFoundItem)
        {
            // oDetails must not be null: its properties are read first, so a null throws before
            // any field changes. Each call replaces the bad data, good data and found item instead
            // of adding to them, so after several calls only the last entry's values remain. For
            // example, Add(a, 1, "x") followed by Add(b, 2, "y") leaves b's data and "y".
            this._sBadData = oDetails.sBadData;
            this._sGoodData = oDetails.sGoodData;
            // The this qualifier separates the property from the parameter of the same name.
            // Passing null stores null here, although the initializer gave the property "".
            this.sFoundItem = sFoundItem;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// sFoundItem does not appear here because its "" initializer runs before the body of
        /// either constructor.
        /// </summary>
        public cBrowserSettings()
        {
            this._sFilePath = "";
            this._sBadData = "";
            this._sGoodData = "";
        }

        /// <summary>
        /// The setting at the path, with the bad and good data of the signature entry it matched.
        /// </summary>
        public cBrowserSettings(string sFilePath, cBrowserSettingsDetails oDetails)
        {
            // The path is stored exactly as given, null included, while oDetails is read without a
            // check, so passing a null entry throws a NullReferenceException. sFoundItem keeps the
            // "" from its initializer until Add or its setter changes it.
            this._sFilePath = sFilePath;
            this._sBadData = oDetails.sBadData;
            this._sGoodData = oDetails.sGoodData;
        }
        #endregion

        #endregion
    }
}
