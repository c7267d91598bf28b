/*
 * Builds the lists of locations that a privacy-trace scan and a junk-file scan visit: folders,
 * files, registry keys, SQLite tables and a shell folder. It also has helpers that find other
 * Windows user profiles and their browser profiles. GetSystemUsers fills the shared SystemUsers
 * list with the folders next to the current user's profile folder. GetChromeProfiles and
 * GetMozillaProfiles call it when that list is null, then rewrite the current user's AppData paths
 * for each of those users. GetPrivacyPathsToScan and GetJunkPathsToScan rebuild their static lists
 * on every call and log rather than throw, so a caller can get a partly filled list. The remaining
 * helpers walk folders recursively and test whether a path exists through native calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using BelbeRio;
using BelbeRio.Base;
using BelbeRio.Objects;
using BelbeRio.Utility;
using System.Security.Principal;

namespace BelbeRio.JunkBase
{
    /// <summary>
    /// All state is static, so every caller shares one set of cached user names, profile lists and
    /// scan lists. A value assigned through a setter stays in place until it is assigned again.
    /// </summary>
    public static class JunkPrivacyLocs
    {
        #region variables
        /// <summary>
        /// Backing field for MozillaProfiles. Only the setter writes it; while it is null, each
        /// read of the property enumerates the profiles again.
        /// </summary>
        private static List<string> lst_MozillaProfile;
        /// <summary>
        /// Backing field for ChromeProfiles. Only the setter writes it; while it is null, each read
        /// of the property enumerates the profiles again.
        /// </summary>
        private static List<string> lst_ChromeProfile;
        /// <summary>
        /// Holds the result of the latest GetPrivacyPathsToScan call. That method sets it to null
        /// at its start and replaces it with a new list.
        /// </summary>
        public static List<cPrivacyScanItem> LsPrivacyPathList;
        /// <summary>
        /// Holds the result of the latest GetJunkPathsToScan call. That method sets it to null and
        /// then rebuilds it, in the same way as the privacy list.
        /// </summary>
        public static List<cJunkScanItem> LsJunkPathList;
        #endregion

        #region properties
        /// <summary>
        /// Stays null until the setter is used, and the getter treats null as "not set".
        /// </summary>
        private static string _userName;
        /// <summary>
        /// This is the profile folder name that the path-rewriting methods search for between two
        /// separators. It must therefore match the folder name in the AppData paths, not just the
        /// logon name. While no value is set, each read calls GetCurrentUserName again.
        /// </summary>
        public static string userName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_userName == null)
                    return GetCurrentUserName();
                else
                    return _userName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _userName = value;
            }
        }

        public static bool IsNewContent = false;

        /// <summary>
        /// Null means the user folders have not been listed yet. Both browser-profile methods test
        /// for null to decide whether to call GetSystemUsers first.
        /// </summary>
        private static List<string> systemUsers = null;
        /// <summary>
        /// Plain access to the shared list of user folder names. GetSystemUsers writes it only when
        /// the whole enumeration succeeds.
        /// </summary>
        public static List<string> SystemUsers
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return systemUsers; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { systemUsers = value; }
        }
        public static List<string> MozillaProfiles
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The built list is returned but not stored in lst_MozillaProfile, so reads before
                // a set repeat the directory scan.
                if (lst_MozillaProfile == null)
                    return GetMozillaProfiles();
                else
                    return lst_MozillaProfile;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lst_MozillaProfile = value;
            }
        }
        public static List<string> ChromeProfiles
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The built list is returned but not stored in lst_ChromeProfile, so reads before
                // a set repeat the directory scan.
                if (lst_ChromeProfile == null)
                    return GetChromeProfiles();
                else
                    return lst_ChromeProfile;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lst_ChromeProfile = value;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns the last folder name of USERPROFILE, which is the name the path rewriting
        /// depends on. If that lookup fails, for example because the variable is unset and the
        /// DirectoryInfo constructor is given null, the exception is logged and
        /// Environment.UserName is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentUserName()
        {
            // This is the fallback value. It is only replaced when the USERPROFILE folder name can
            // be read.
            string retval = Environment.UserName;
            try
            {
                DirectoryInfo UserProfileDir = new DirectoryInfo(Environment.GetEnvironmentVariable("USERPROFILE"));
                // DirectoryInfo.Name gives the last path segment, so a USERPROFILE of
                // "C:\Users\A.B" yields "A.B".
                retval = UserProfileDir.Name;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetCurrentUserName", ex);
            }
            return retval;

        }
        /// <summary>
        /// Lists the folder names in the parent of the current profile folder, leaving out folders
        /// whose attributes include System. The current user's own folder is kept in the result. If
        /// anything throws, the exception is logged and SystemUsers keeps its earlier value, which
        /// may still be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetSystemUsers()
        {
            try
            {
                // Removing the current user's folder name from USERPROFILE leaves the parent
                // folder with its trailing separator. For example, "C:\Users\A" with userName "A"
                // gives "C:\Users\", so the name in the format call below can be appended directly
                // without a separator. Only the last match of the name, the profile folder, is
                // removed, as the name may also appear earlier in the path.
                var UserProfileDir = Environment.GetEnvironmentVariable("USERPROFILE").Remove(Environment.GetEnvironmentVariable("USERPROFILE").LastIndexOf(userName));
                // Path.GetFileName turns each full folder path into its bare name. The Where
                // clause checks the folder's attributes through the text of the FileAttributes
                // flags, such as "Hidden, System, Directory". It runs while ToList enumerates, so
                // one unreadable folder aborts the whole assignment.
                SystemUsers = Directory.GetDirectories(UserProfileDir).Select(x => Path.GetFileName(x)).
                    Where(x => !File.GetAttributes(string.Format("{0}{1}", UserProfileDir, x)).ToString().Contains("System")).ToList();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetSystemUsers", ex);
            }
        }
        /// <summary>
        /// Returns one Chrome "Default" profile path for each user folder that has one. The result
        /// is an empty list if no user has the folder, and null only if something throws before the
        /// list is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetChromeProfiles()
        {
            List<string> l_strProfilesFound = null;
            try
            {
                // Fills SystemUsers on first use. If GetSystemUsers fails and leaves it null, the
                // foreach below throws; the catch then returns the empty list already created.
                if (SystemUsers == null)
                {
                    GetSystemUsers();
                }
                // Creating the list here, after the user lookup, means the method returns an empty
                // list rather than null when the loop itself fails.
                l_strProfilesFound = new List<string>();
                // Read once so that every iteration replaces the same name.
                string UserName = userName;//Current user's profile folder name
                string strHomeDrive = string.Empty;
                foreach (string x in SystemUsers)
                {
                    // The current user's local AppData path is turned into another user's path by
                    // replacing the current user's profile folder with that user's folder.
                    // Only the "Default" Chrome profile is looked at, and a path is added only if
                    // that folder exists.
                    string strPath = string.Format(@"{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"\Google\Chrome\User Data\Default").Replace(Path.DirectorySeparatorChar + UserName + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + x + Path.DirectorySeparatorChar);
                    // With LocalApplicationData "C:\Users\A\AppData\Local" and user folder "B",
                    // the checked path is "C:\Users\B\AppData\Local\Google\Chrome\User
                    // Data\Default". Because the replaced text includes the separators on both
                    // sides, a folder name that only contains "A" is left alone.
                    if (Directory.Exists(strPath))
                    {
                        l_strProfilesFound.Add(strPath);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetChromeProfiles", ex);
            }
            return l_strProfilesFound;
        }
        /// <summary>
        /// Returns every subfolder of each user's Firefox Profiles folder. The list is created
        /// before the try block, so the result is never null, even when the user lookup fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetMozillaProfiles()
        {
            List<string> l_strProfilesFound = new List<string>();
            try
            {
                // Same lazy fill of SystemUsers as in GetChromeProfiles. A null result makes the
                // foreach throw, and the outer catch then returns the empty list.
                if (SystemUsers == null)
                {
                    GetSystemUsers();
                }
                string strHomeDrive = string.Empty;
                foreach (string x in SystemUsers)
                {
                    // A new list for each user means a failure for one user adds nothing for that
                    // user, while the loop goes on to the next one.
                    List<string> entries = new List<string>();
                    try
                    {
                        // This builds each user's Firefox Profiles folder from the current user's
                        // roaming AppData by replacing the userName folder with that user's folder.
                        // Every subfolder found there counts as one profile.
                        string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\Profiles").Replace(Path.DirectorySeparatorChar + userName + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + x + Path.DirectorySeparatorChar);
                        // A user with no Firefox Profiles folder adds no entries.
                        if (Directory.Exists(strPath))
                        {

                            // The full paths of the profile folders are collected, so later
                            // Path.Combine calls can append file names directly.
                            entries = Directory.GetDirectories(strPath).ToList<string>();
                        }

                    }
                    catch (Exception ex)
                    {
                        // This handles errors such as access denied on another user's folder. Only
                        // this user is skipped.
                        GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetMozillaProfiles (Mozilla profile directory not found)", ex);
                    }
                    if (entries.Count > 0)
                    {
                        l_strProfilesFound.AddRange(entries);
                    }
                    entries = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetMozillaProfiles", ex);
            }
            return l_strProfilesFound;
        }

        /// <summary>
        /// Builds the privacy item list in a fixed order. It starts with the Internet Explorer and
        /// Windows items, then adds seven items for each Firefox profile, the Firefox install and
        /// crash items, and thirteen items for each Chrome profile. The Recycle Bin item comes
        /// last. If any step throws, the exception is logged and the list built so far is returned.
        /// The browser profiles are enumerated again on every call, not read from the
        /// MozillaProfiles or ChromeProfiles properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<cPrivacyScanItem> GetPrivacyPathsToScan(bool fillBrowserProfiles = false)
        {
            // The list is cleared first, so a failure before the new list is made returns null
            // instead of the previous list.
            LsPrivacyPathList = null;
            try
            {
                LsPrivacyPathList = new List<cPrivacyScanItem>();
                var sIETldCacheIndex = string.Concat(Environment.GetEnvironmentVariable("USERPROFILE"), @"\AppData\Roaming\Microsoft\Windows\IETldCache\index.dat");
                var strDesktopDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY);
                var strFavoriteDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_FAVORITES);
                var strCommonAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var strProgramCommonMenuDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_PROGRAMS);
                var strProgramStartupDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_STARTUP);
                var strProgramFilesDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES);
                var strProgramFilesCommonDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES_COMMON);
                var strWindowsDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_WINDOWS);
                NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM);
                var strUserDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_APPDATA);
                var strLocalAppDataDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_LOCAL_APPDATA);
                var strInternetCacheDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_INTERNET_CACHE);
                var strHistDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_HISTORY);
                NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COOKIES);

                // Internet Explorer temporary files: the whole internet cache folder, scanned
                // recursively.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.Temp_Internet_Files_Folder,
                    PathToScan = strInternetCacheDir,
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                // The Temp folder under local AppData is filed under the same
                // temporary-internet-files category as the cache entry above.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.Temp_Internet_Files_Folder,
                    PathToScan = System.IO.Path.Combine(strLocalAppDataDir, @"Temp"),
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                // This item is a registry key rather than a file path. The string names no hive,
                // only the key path under it.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.Address_Bar_History,
                    PathToScan = @"Software\Microsoft\Windows\CurrentVersion\Explorer\TypedPaths",
                    ScanRecursive = true,
                    PathType = ePathType.Registry
                });
                // This entry uses the history folder path but is tagged as Cookies. The History
                // entry below lists the same path.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.Cookies,
                    PathToScan = strHistDir,
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                // Cookie folder under local AppData, scanned recursively.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.Cookies,
                    PathToScan = System.IO.Path.Combine(strLocalAppDataDir, @"Microsoft\Windows\INetCookies"),
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.History,
                    PathToScan = strHistDir,
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                // A second history location under local AppData, next to the CSIDL history folder
                // added above.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_IETrace,
                    TraceType = ePrivacyTraceType.IETrace,
                    SubTraceType = eSubPrivacyTraceType.History,
                    PathToScan = System.IO.Path.Combine(strLocalAppDataDir, @"Microsoft\Windows\History"),
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });

                //===================
                GetMozillaProfiles().ForEach(x =>
                {
                    // Each Firefox profile folder x adds seven items, from this one down to the
                    // Testpilo_Error_Log file. This first item reads the moz_cookies table in the
                    // profile's cookies.sqlite file.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Cookies,
                        PathToScan = Path.Combine(x, "cookies.sqlite"),
                        ScanRecursive = true,
                        PathType = ePathType.Sqlite,
                        SqliteTableNames = "moz_cookies",
                        SqliteColumns = "baseDomain,'Count',expiry"
                    });
                    // Bookmark backup folder inside the profile.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Bookmark_Backup,
                        PathToScan = Path.Combine(x, "bookmarkbackups"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    // This item uses the same cookies.sqlite file as the cookie item above but
                    // names a different table, moz_history_log.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Browsing_History,
                        PathToScan = Path.Combine(x, "cookies.sqlite"),
                        ScanRecursive = true,
                        PathType = ePathType.Sqlite,
                        SqliteTableNames = "moz_history_log",
                        SqliteColumns = "baseDomain,'Count',expiry"
                    });
                    // Cache folder inside the profile, scanned recursively.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Cache,
                        PathToScan = Path.Combine(x, @"Cache"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    // The profile's datareporting folder, filed as dump files.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Dump_Files,
                        PathToScan = Path.Combine(x, "datareporting"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    // Single session file inside the profile.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Session,
                        PathToScan = Path.Combine(x, "sessionstore.js"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Testpilo_Error_Log,
                        PathToScan = Path.Combine(x, "eabef43a-0661-47f1-afac-2d328c5afb1a"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                });
                // Added once, whatever the number of profiles. It points at the Firefox folder
                // under the Program Files folder returned by CSIDL_PROGRAM_FILES.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_FFTrace,
                    TraceType = ePrivacyTraceType.FFTrace,
                    SubTraceType = eSubPrivacyTraceType.Install_log_FF,
                    PathToScan = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"Mozilla Firefox"),
                    ScanRecursive = true,
                    PathType = ePathType.File
                });
                // When the platform is reported as X64, the same folder under the x86 Program
                // Files location is added as well.
                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                {
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_FFTrace,
                        TraceType = ePrivacyTraceType.FFTrace,
                        SubTraceType = eSubPrivacyTraceType.Install_log_FF,
                        PathToScan = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"Mozilla Firefox"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                }
                // Pending crash reports under local AppData. ExtensionToScan holds several
                // extensions joined by '|'.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_FFTrace,
                    TraceType = ePrivacyTraceType.FFTrace,
                    SubTraceType = eSubPrivacyTraceType.CrashReport_FF,
                    PathToScan = Path.Combine(strLocalAppDataDir, @"Mozilla\Firefox\Crash Reports\pending"),
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                    ,
                    ExtensionToScan = @".txt|.extra|.dmp|.memory.json.lz4"
                });
                //===================
                GetChromeProfiles().ForEach(x =>
                {
                    // Each Chrome profile path x adds thirteen items, from this one through the
                    // "Last..." folder, covering cookies, caches, visited links, history and
                    // session data. If GetChromeProfiles returns null, the ForEach call throws,
                    // and the returned list lacks the Chrome items and the Recycle Bin item.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Cookies,
                        PathToScan = Path.Combine(x, @"Cookies"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    // The journal file that goes with the Cookies database.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Cookies,
                        PathToScan = Path.Combine(x, @"Cookies-Journal"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    // The Chrome Cookies path appears twice: once as a File item and once as a
                    // Sqlite item that reads its cookies table. Both entries share one
                    // SubTraceType.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Cookies,
                        PathToScan = Path.Combine(x, @"Cookies"),
                        ScanRecursive = true,
                        PathType = ePathType.Sqlite,
                        SqliteTableNames = "cookies",
                        SqliteColumns = "baseDomain,'Count',expiry"
                    });
                    // Three cache folders follow: Cache, Code Cache and Cache Storage. All are
                    // filed as Cache.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Cache,
                        PathToScan = Path.Combine(x, @"Cache"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Cache,
                        PathToScan = Path.Combine(x, @"Code Cache"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Cache,
                        PathToScan = Path.Combine(x, @"Cache Storage"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    // Visited Links is handled as a single file.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Visited_links,
                        PathToScan = Path.Combine(x, @"Visited Links"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    // History database and its journal file, both filed as History.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.History,
                        PathToScan = Path.Combine(x, @"History"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.History,
                        PathToScan = Path.Combine(x, @"History-Journal"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    // Four session items follow. Two are files (Current Session, Current Tabs) and
                    // two are folders.
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Session,
                        PathToScan = Path.Combine(x, @"Current Session"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Session,
                        PathToScan = Path.Combine(x, @"Current Tabs"),
                        ScanRecursive = true,
                        PathType = ePathType.File
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Session,
                        PathToScan = Path.Combine(x, @"Sessions"),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                    LsPrivacyPathList.Add(new cPrivacyScanItem()
                    {
                        SubType = eSubTypes.Disk_CGTrace,
                        TraceType = ePrivacyTraceType.CGTrace,
                        SubTraceType = eSubPrivacyTraceType.Session,
                        PathToScan = Path.Combine(x, @"Last..."),
                        ScanRecursive = true,
                        PathType = ePathType.Folder
                    });
                });
                // The Recycle Bin is handled as a shell folder and is not scanned recursively.
                // Because it is added last, any earlier exception leaves it out of the returned
                // list.
                LsPrivacyPathList.Add(new cPrivacyScanItem()
                {
                    SubType = eSubTypes.Disk_System,
                    TraceType = ePrivacyTraceType.System,
                    SubTraceType = eSubPrivacyTraceType.System_RecycleBin,
                    PathToScan = "",
                    ScanRecursive = false,
                    PathType = ePathType.ShellFolder
                });

            }
            catch (Exception ex)
            {
                // The exception is logged, and the partly filled list is returned instead of being
                // discarded.
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetPrivacyPathsToScan", ex);
            }
            return LsPrivacyPathList;
        }
        /// <summary>
        /// Builds the junk item list with the same reset-then-rebuild pattern as
        /// GetPrivacyPathsToScan. It covers Windows Update files, two temp folders, font caches for
        /// the LocalService profile and each service account, and the Explorer thumbnail cache.
        /// Each path is then logged verbosely. On an exception the list built so far is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<cJunkScanItem> GetJunkPathsToScan()
        {
            LsJunkPathList = null;
            try
            {
                LsJunkPathList = new List<cJunkScanItem>();
                //===========================
                var sIETldCacheIndex = string.Concat(Environment.GetEnvironmentVariable("USERPROFILE"), @"\AppData\Roaming\Microsoft\Windows\IETldCache\index.dat");
                var strDesktopDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY);
                var strFavoriteDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_FAVORITES);
                var strCommonAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var strProgramCommonMenuDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_PROGRAMS);
                var strProgramStartupDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_STARTUP);
                var strProgramFilesDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES);
                var strProgramFilesCommonDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES_COMMON);
                string strWindowsDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_WINDOWS);
                NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEM);
                var strUserDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_APPDATA);
                var strLocalAppDataDir = NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_LOCAL_APPDATA);
                Environment.GetEnvironmentVariable("");
                // Path.GetTempPath gives the current user's temp folder, which becomes the first
                // TempFiles item.
                var strTempDir = Path.GetTempPath();

                // The SoftwareDistribution folder under the Windows folder is filed as log and
                // activity files.
                LsJunkPathList.Add(new cJunkScanItem()
                {
                    SubType = eSubTypes.Disk_LogFilesActivityTrace,
                    TraceType = eJunkTraceType.LogFilesActivityTrace,
                    PathToScan = Path.Combine(strWindowsDir, @"SoftwareDistribution"),
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                //===========================
                LsJunkPathList.Add(new cJunkScanItem()
                {
                    SubType = eSubTypes.Disk_TempFiles,
                    TraceType = eJunkTraceType.TempFiles,
                    PathToScan = strTempDir,
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                //===========================
                LsJunkPathList.Add(new cJunkScanItem()
                {
                    SubType = eSubTypes.Disk_TempFiles,
                    TraceType = eJunkTraceType.TempFiles,
                    PathToScan = Path.Combine(strWindowsDir, @"Temp"),
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                //===========================
                LsJunkPathList.Add(new cJunkScanItem()
                {
                    SubType = eSubTypes.Disk_WPFFont,
                    TraceType = eJunkTraceType.WPFFont,
                    PathToScan = Path.Combine(strWindowsDir, @"ServiceProfiles\LocalService\AppData\Local\FontCache"),
                    ScanRecursive = true,
                    PathType = ePathType.File
                });

                // Adds one item for each name returned by cHardwareManager.GetAllServiceUsers. For
                // name "S", the path is
                // "<Windows>\ServiceProfiles\S\AppData\Local\FontCache\FontCache". That last
                // "FontCache" segment is paired with PathType FileStartsWith and ExtensionToScan
                // ".dat". A failure in this lookup skips the thumbnail item and the logging below.
                new cHardwareManager().GetAllServiceUsers().ForEach(x => LsJunkPathList.Add(new cJunkScanItem()
                {
                    SubType = eSubTypes.Disk_WPFFont,
                    TraceType = eJunkTraceType.WPFFont,
                    PathToScan = Path.Combine(string.Format(@"{0}\ServiceProfiles\{1}\AppData\Local\FontCache", strWindowsDir, x), @"FontCache"),
                    ExtensionToScan = @".dat",
                    ScanRecursive = true,
                    PathType = ePathType.FileStartsWith
                }));
                //===========================
                LsJunkPathList.Add(new cJunkScanItem()
                {
                    SubType = eSubTypes.Disk_ThumbCache,
                    TraceType = eJunkTraceType.ThumbnailCache,
                    PathToScan = Path.Combine(strLocalAppDataDir, @"Microsoft\Windows\Explorer"),
                    ExtensionToScan = @"Thumbcache_.*.db",
                    ScanRecursive = true,
                    PathType = ePathType.Folder
                });
                // Runs only after every item has been added, so the log shows the complete list
                // only when no step threw.
                LsJunkPathList.ForEach(x =>
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("GetJunkPathsToScan: " + x.PathToScan);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetJunkPathsToScan", ex);
            }
            return LsJunkPathList;
        }
        /// <summary>
        /// Returns true only when UserFileAccessRights reports both write and read access. Any
        /// other outcome is logged verbosely and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool hasWriteAccessToFolder(string folderPath)
        {
            UserFileAccessRights userAccessRights = new UserFileAccessRights(folderPath);
            if (userAccessRights.canWrite() && userAccessRights.canRead())
                return true;
            else
            {
                GlobalObjects.AppLogger.WriteLogVerbose(folderPath + ": does not have required permissions.");
                return false;
            }
        }

        //Code to Recursively List sub dirs of a given dir
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<string> DirRecursiveScan(string sDir)
        {
            // Returns every folder below sDir, at any depth. All direct children of a level come
            // first, then each child's full subtree in turn. For example, if A holds B and C, and
            // B holds D, then scanning A gives B, C, D. An error in a subfolder is caught inside
            // that recursive call, so only that branch comes back short.
            List<string> l_strDirList = new List<string>();
            try
            {
                // The first pass adds only the direct children of this level.
                foreach (String f in Directory.GetDirectories(sDir))
                {
                    l_strDirList.Add(f);
                }
                foreach (String d in Directory.GetDirectories(sDir))
                {
                    // The second pass calls Directory.GetDirectories again and recurses into each
                    // child.
                    l_strDirList.AddRange(DirRecursiveScan(d));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.DirRecursiveScan", ex);
            }
            return l_strDirList;
        }

        //Code to Recursively List all files in dir and sub dirs
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetFilesList(string sDir, ref List<string> files)
        {
            // Appends every file under sDir to the caller's list and returns that same list. Each
            // folder's own files are added before any of its subfolders are visited, depth first.
            // A folder that does not exist adds nothing. An error while reading one folder is
            // logged, and the files gathered so far are kept.
            try
            {
                if (Directory.Exists(sDir))
                {
                    try
                    {
                        // Files of the current folder come first, so for A holding a.txt and
                        // subfolder B holding b.txt, the order is a.txt, then b.txt.
                        foreach (string f in Directory.GetFiles(sDir))
                        {
                            try
                            {
                                files.Add(f);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("PathFileScanned", ex);
                            }
                        }
                        foreach (string d in Directory.GetDirectories(sDir))
                        {
                            try
                            {
                                // The recursive call adds to the same list, so its return value
                                // can be ignored here.
                                GetFilesList(d, ref files);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("PathFileScanned", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetFilesList", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyLocs.GetFilesList", ex);
            }
            return files;
        }

        /// <summary>
        /// Asks the native attribute call and treats only a result of -1 as missing. Any other
        /// result counts as present.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FileExists(string File)
        {
            int iResult = NativeWin32Calls.GetFileAttributes(File);
            return (iResult != -1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DirectoryExists(string path)
        {
            // True only when the native call returns exactly 1. Any other value is treated as not
            // existing.
            return (NativeWin32Calls.PathFileExists(path) == 1);
        }


        #endregion
    }
}
