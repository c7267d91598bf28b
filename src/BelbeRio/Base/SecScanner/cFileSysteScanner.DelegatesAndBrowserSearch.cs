/*
 * Looks through the current user's browser data for known malicious items and records each hit
 * through the shared Store_* methods, tagged with the malware id taken from the matching
 * dictionary key. The Firefox file scan joins listed path suffixes onto each profile folder and
 * stores any file that exists, with its MD5 hash. The Chrome search scan parses a journal file in
 * each extension's storage folder for a search URL. The Firefox search scan checks each profile's
 * home and start pages against listed search strings. Each scan runs its work items through
 * Parallel.ForEach and logs exceptions per item, so one failing item does not stop the rest.
 */
using BelbeRio.SecBase;
using BelbeRio.Utility;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BelbeRio.Base.SecScanner
{
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Callback signatures for reporting a threat with its malware id and result, a scanned
        /// startup item, the item now being scanned, and a low-disk condition.
        /// </summary>
        public delegate void delThreatFound(int nMalwareId, cSecurityScanResult oSecurityScanResult);
        public delegate void delStartupItemScanned(Base.StartupManager.cStartupItem oStartupItem);
        public delegate void delDisplayScanItem(string sScanItem);
        public delegate void delLowDiskSpaceFound();

        /// <summary>
        /// Each pair holds a malware id and the file suffixes to probe in every Firefox profile.
        /// The Directory.GetDirectories call is outside any try block, so a missing Profiles folder
        /// throws to the caller.
        /// </summary>
        private void scanMaliciousFirefoxFile1(List<KeyValuePair<int, List<string>>> Firefox)
        {
            string profilesDirFolder = Path.Combine(BelbeRio.Configs.cConfigDefinition.UserDataFolderPath, "Mozilla\\Firefox\\Profiles");
            string[] profiles = Directory.GetDirectories(profilesDirFolder);
            foreach (string sProfile in profiles)
            {
                // Joins with no separator, so each listed suffix must start with a backslash:
                // profile "...\abc.default" and "\x.js" give "...\abc.default\x.js". Lowercasing
                // still finds files because Windows paths are case-insensitive.
                Func<string, string> fnGetProfileFilePath = delegate (string X) { return string.Format("{0}{1}", sProfile, X).ToLower(); };
                // Malware entries run in parallel while each entry's files run in order, so
                // DisplayScanedItem and Store_FileFolder_ScanResult can be called from several
                // threads at once.
                Parallel.ForEach(Firefox, delegate (KeyValuePair<int, List<string>> Ext)
                {
                    Ext.Value.Select(fnGetProfileFilePath).ToList().ForEach(delegate (string sFile)
                    {
                        try
                        {
                            // Returning here skips only the current file; the remaining files
                            // still iterate but each returns at once once the stop flag is set.
                            if (bIsScanStop) return;
                            DisplayScanedItem(sFile);
                            if (cFileSystemHelper.FileExists(sFile))
                            {
                                Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxFiles,
                                eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File,
                                cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxFiles, Ext.Key, sFile, GetFileMd5Hash(sFile));
                            }

                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("cSecurity", ex);
                        }
                    });
                });
            }

        }

        /// <summary>
        /// Keys are malware ids and values are lists of search URL fragments, compared with
        /// bIsExistItem against the search URL found in each Chrome extension's stored data.
        /// </summary>
        private void ScanMaliciousChromeSearch(Dictionary<int, List<string>> dicChromeSearch)
        {
            try
            {
                List<string> lstChromeExtension = new List<string>();

                // Each returned path is treated as a user profile root; folder names under Local
                // Extension Settings from all profiles are gathered into one list.
                List<string> lstProfiles = GlobalObjects.RegistryStore.GetIdImagepaths();
                Func<string, string> fnGetChromSearchFolderPath = new Func<string, string>(X =>
                {
                    // Picks the profile layout by SystemType: "x64" uses AppData\Local, any other
                    // value uses "Local Settings\Application Data". Only the Default Chrome
                    // profile is looked at.
                    if (GlobalObjects.SystemType == "x64")
                    {
                        return string.Format(@"{0}\AppData\Local\Google\Chrome\User Data\Default\Local Extension Settings", X);
                    }

                    return string.Format(@"{0}\Local Settings\Application Data\Google\Chrome\User Data\Default\Local Extension Settings", X);
                });
                foreach (string sProfile in lstProfiles)
                {
                    try
                    {
                        string sChromExtensionFolder = fnGetChromSearchFolderPath(sProfile);
                        if (cFileSystemHelper.DirectoryExists(sChromExtensionFolder))
                        {
                            lstChromeExtension.AddRange(Directory.GetDirectories(sChromExtensionFolder));
                        }
                    }
                    catch (Exception exInner)
                    {
                        // A failure on one profile is logged and the loop moves on to the next
                        // profile.
                        GlobalObjects.AppLogger.LogException("cFileSysteScanner", exInner);
                    }
                }
                Parallel.ForEach(lstChromeExtension, sExt =>
                {
                    JObject oJsonObject = null;
                    try
                    {
                        bool bIsFound = false;
                        int nMalwareId = 0;
                        string sSearchItem = "";
                        // Takes the first file ending in "-journal.log" found anywhere below the
                        // extension folder. Its whole text must be one JSON object, else
                        // JObject.Parse throws and the extension is logged and skipped.
                        string sManifestJson = Directory.GetFiles(sExt, "*-journal.log", SearchOption.AllDirectories).FirstOrDefault();
                        if (string.IsNullOrEmpty(sManifestJson) == false)
                        {
                            oJsonObject = JObject.Parse(File.ReadAllText(sManifestJson));
                            if (oJsonObject["search_url"] != null)
                            {
                                sSearchItem = Convert.ToString(oJsonObject["search_url"]);
                            }
                            // FirstOrDefault on a dictionary gives a default pair with a null
                            // Value when nothing matches, which is why the check below tests Value
                            // rather than the pair.
                            KeyValuePair<int, List<string>> MatchingItem = dicChromeSearch.FirstOrDefault(S => bIsExistItem(S.Value,sSearchItem));
                            if (MatchingItem.Value == null)
                            {
                                sSearchItem = "";
                                // Fallback when the top-level search_url is absent or unmatched.
                                // The JArray cast throws if content_object is not an array, which
                                // sends the whole extension to the outer catch.
                                if (oJsonObject["content_object"] != null)
                                {
                                    JArray oJArrayHistory = (JArray)oJsonObject["content_object"];
                                    if (oJArrayHistory != null && oJArrayHistory.Children().Count() > 0 && oJArrayHistory.Children().Children().Count() > 0)
                                    {
                                        // Children().Children() yields the properties of each
                                        // array element; a child that is not a JProperty fails the
                                        // cast and is logged without ending the loop.
                                        foreach (var child in oJArrayHistory.Children().Children())
                                        {
                                            try
                                            {
                                                JProperty a = (JProperty)child;
                                                if (a.Name.ToLower() == "search_url")
                                                {
                                                    // Takes a plain value itself, else the first
                                                    // token inside it.
                                                    sSearchItem = Convert.ToString(a.Value is JValue ? a.Value : a.Value.First) ?? "";
                                                    // The first search_url property wins; later elements
                                                    // are not examined.
                                                    break;
                                                }
                                            }
                                            catch (Exception ex) { GlobalObjects.AppLogger.LogException("cSecurity", ex); }
                                        }
                                    }
                                }
                                // The dictionary is searched again only when the fallback found a
                                // non-empty value.
                                if (string.IsNullOrEmpty(sSearchItem) == false)
                                {
                                    MatchingItem = dicChromeSearch.FirstOrDefault(S => bIsExistItem(S.Value, sSearchItem));
                                    if (MatchingItem.Value != null)
                                    {
                                        nMalwareId = MatchingItem.Key;
                                        bIsFound = true;
                                    }
                                }
                            }
                            else
                            {
                                nMalwareId = MatchingItem.Key;
                                bIsFound = true;
                            }
                            if (bIsFound)
                            {
                                // The extension folder is stored as the location, together with
                                // the matched search URL.
                                Store_ChromeSearch_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeExtensions,
                                eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserSearch,
                                cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeSearch, nMalwareId, sExt, sSearchItem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cFileSysteScanner", ex);
                    }
                    finally
                    {
                        oJsonObject = null;
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner", ex);
            }
        }

        /// <summary>
        /// Keys are malware ids and values are search strings, matched case-insensitively as
        /// substrings of each profile's home page or browser start page.
        /// </summary>
        private void ScanMaliciousFirefoxSearch(Dictionary<int, List<string>> dicFirefoxSearch)
        {
            try
            {
                // One cFirefox instance is shared by all parallel profile iterations.
                cFirefox oFirefox = new cFirefox();
                string profilesDirFolder = Path.Combine(Configs.cConfigDefinition.UserDataFolderPath, @"Mozilla\Firefox\Profiles");
                string[] profiles = Directory.GetDirectories(profilesDirFolder);
                Parallel.ForEach(profiles, sProfile =>
                {
                    try
                    {
                        // This prefs.js path is both the input read and the location stored for a
                        // hit.
                        string sPrefsPath = Path.Combine(sProfile, "prefs.js");
                        string sBrowserStartPage = "";
                        // Returns the home page and fills sBrowserStartPage through the ref
                        // argument.
                        string sStartPage = oFirefox.GetHomeAndBrowserStartPageURL(sPrefsPath, ref sBrowserStartPage);
                        // Profiles with neither page set are skipped with nothing stored.
                        if (string.IsNullOrEmpty(sStartPage) == false || string.IsNullOrEmpty(sBrowserStartPage) == false)
                        {
                            // These flags are local to one profile iteration, so parallel profiles
                            // do not share them.
                            bool bIsFound = false;
                            int nMalwareId = 0;
                            // All stops enumerating on the first false. After a hit the inner
                            // lambda still returns true, but the next inner call and the next
                            // outer item return false, ending both loops. Home page is tested
                            // before start page: a home page containing a listed string records
                            // that key even when the start page matches another key.
                            dicFirefoxSearch.All(oItem => 
                            {
                                try
                                {
                                    if (bIsFound == true)
                                    {
                                        return false;
                                    }
                                    oItem.Value.All(sSearch =>
                                    {
                                        try
                                        {
                                            if (bIsFound == true)
                                            {
                                                return false;
                                            }
                                            if (string.IsNullOrEmpty(sStartPage) == false && sStartPage.ToLower().Contains(sSearch.ToLower()))
                                            {
                                                nMalwareId = oItem.Key;
                                                bIsFound = true;
                                            }
                                            else if (string.IsNullOrEmpty(sBrowserStartPage) == false && sBrowserStartPage.ToLower().Contains(sSearch.ToLower()))
                                            {
                                                nMalwareId = oItem.Key;
                                                bIsFound = true;
                                            }
                                        }
                                        catch (Exception exInner) { GlobalObjects.AppLogger.LogException("cFileSysteScanner", exInner); }
                                        return true;
                                    });
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("cFileSysteScanner", ex);
                                }
                                return true;
                            });
                            // prefs.js is stored as the location, with an empty final argument
                            // where the file scan passes an MD5 hash.
                            if (bIsFound == true)
                            {
                                //Store the security to database
                                Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions,
                                eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserSearch,
                                cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxSearch, nMalwareId, sPrefsPath, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cFileSysteScanner", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Reached when the Profiles folder is missing or unreadable, so no Firefox profile
                // is checked.
                GlobalObjects.AppLogger.LogException("cFileSysteScanner", ex);
            }
        }
    }
}
