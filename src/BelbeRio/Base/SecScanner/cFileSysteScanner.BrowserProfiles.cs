/*
 * Scans Chrome and Firefox profiles for extension folders, extension files, profile files and
 * settings text that match entries loaded through DBHelper, and records each hit through
 * Store_FileFolder_ScanResult or Store_BrowserSetting_ScanResult. Each path scan fetches a
 * dictionary of id to relative-name lists for one category string. It joins every name onto every
 * profile path from JunkPrivacyLocs, lowercases the result, shows it with DisplayScanedItem and
 * stores it only if it exists. The shared bIsScanStop flag is polled between profiles, entries and
 * paths so a running scan can be cut short. Errors are logged through GlobalObjects.AppLogger at
 * each nesting level, so one bad profile, entry or path does not end the whole scan.
 */
using BelbeRio.SecBase;
using BelbeRio.Utility;
using BelbeRio.JunkBase;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BelbeRio.Base.SecScanner
{
    /// <summary>
    /// Filesystem scanner
    /// </summary>
    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Runs the Chrome extension pass before the Chrome file pass, so extension hits are
        /// recorded first when both passes find something.
        /// </summary>
        private void ScanChromeRelatedItems()
        {
            scanChromeExtensions();
            scanChromeFiles();
        }

        /// <summary>
        /// Runs the Firefox extension pass before the Firefox file pass, in the same order as the
        /// Chrome scan.
        /// </summary>
        private void ScanFireFoxRelatedItems()
        {
            scanFirefoxExtensions();
            scanFirefoxFiles();
        }

        /// <summary>
        /// Checks every Chrome profile for extension folders named in the database and records each
        /// matching folder together with every file inside it.
        /// </summary>
        private void scanChromeExtensions()
        {
            // Scan extention files
            string ChromeExtentions = "CHROME EXTENSIONS";
            // Each key is the database id that is passed to the store call for every hit built
            // from its list, and each value holds the extension folder names for that id.
            Dictionary<int, List<string>> dicChromeExtension = DBHelper.GetSecurityRelatedItems(ChromeExtentions);
            // One list serves every profile and every dictionary entry, so it has to be emptied
            // after each entry or later entries would recheck earlier paths.
            List<string> lstDetectedList = new List<string>();

            // Start scanning for files
            JunkPrivacyLocs.ChromeProfiles.ForEach((sProfile) =>
            {
                // Unlike the other passes, this one does not test the stop flag per profile; the
                // entry-level check returns false at once, so a stopped scan still skips the work
                // for the remaining profiles.
                try
                {
                    // File based scanning
                    dicChromeExtension.All((Ext) =>
                    {
                        try
                        {
                            if (bIsScanStop)
                                return false;

                            // Check and Save extention details
                            lstDetectedList.AddRange(Ext.Value.Select((X) => string.Format("{0}\\Extensions\\{1}", sProfile, X).ToLower()));
                            // Example: profile "c:\p\default" and name "abc" give
                            // "c:\p\default\extensions\abc"; lowercasing also makes the profile
                            // part lower case.
                            lstDetectedList.ForEach((sFullPath) =>
                            {
                                try
                                {
                                    if (bIsScanStop)
                                        return;

                                    // Every candidate is shown, including paths that turn out not
                                    // to exist, so the display follows the scan rather than the
                                    // hits.
                                    DisplayScanedItem(sFullPath);

                                    // Only directories count here; a file at a candidate path is
                                    // ignored by this Chrome pass.
                                    if (cFileSystemHelper.DirectoryExists(sFullPath))
                                    {
                                        // The hash comes from an extension method called on the
                                        // path string. It is computed before the folder check, and
                                        // the same value is stored for the folder and for each
                                        // file under it.
                                        string sMd5 = sFullPath.GetMD5HashResult();
                                        // Folders that fail this check are shown but not recorded.
                                        if (GlobalObjects.IsFolderHashFile(sFullPath))
                                        {
                                            // The folder is stored as a Folder item before its
                                            // contents, using the database id of the entry that
                                            // produced the path.
                                            Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeExtensions,
                                                                  eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.Folder, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, Ext.Key, sFullPath, sMd5);
                                            List<string> lstFileList = null;
                                            try
                                            {
                                                lstFileList = new List<string>();
                                                // Fills the list through the ref argument. Files are
                                                // stored with the folder's hash and not with hashes
                                                // of their own.
                                                JunkPrivacyLocs.GetFilesList(sFullPath, ref lstFileList);

                                                // A failure while listing or storing stops the
                                                // remaining files of this folder only; the catch
                                                // below logs it, and the folder result recorded
                                                // above stays in place.
                                                lstFileList.ForEach((sFile) =>
                                                {
                                                    Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeExtensions,
                                                                                    eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, Ext.Key, sFile, sMd5);
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Error while adding files to collection", ex);
                                            }
                                            finally
                                            {
                                                lstFileList = null;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Error while chrome extensions files scanning", ex);
                                }
                            });
                            // Empties the shared list so the next entry, or the next profile,
                            // starts from no candidates.
                            lstDetectedList.Clear();
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Error while chrome extension item scanning", ex);
                        }
                        // Returning true keeps All moving to the next entry; only the stop check
                        // above returns false and ends the loop over entries for this profile.
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Error while chrome extensions processing", ex);
                }
            });
        }

        /// <summary>
        /// Checks every Chrome profile for individual files named in the database and records each
        /// one that exists, with its own file hash.
        /// </summary>
        private void scanChromeFiles()
        {
            // Scan settings file
            string ChromeFiles = "CHROME FILES";
            // Each value holds file names relative to a profile folder, keyed by the database id
            // that each hit is stored under.
            Dictionary<int, List<string>> dicChromeFile = DBHelper.GetSecurityRelatedItems(ChromeFiles);
            List<string> lstDetectedList = new List<string>();

            // Start scanning for files
            JunkPrivacyLocs.ChromeProfiles.ForEach((sProfile) =>
            {
                try
                {
                    // Skipping a profile here does not end ForEach, but every remaining profile
                    // hits the same check and returns at once.
                    if (bIsScanStop)
                        return;

                    // File based scanning
                    dicChromeFile.All((Ext) =>
                    {
                        try
                        {
                            // Returning false makes All stop at this entry, so no further entries
                            // are read for this profile.
                            if (bIsScanStop)
                                return false;

                            // Check and Save extention details
                            lstDetectedList.AddRange(Ext.Value.Select((X) =>
                            {
                                // A name that contains a backslash is appended without a
                                // separator, so it has to begin with one: "\sub\f" gives
                                // "c:\p\default\sub\f", while "prefs" gives "c:\p\default\prefs".
                                if (X.Contains(@"\"))
                                    return string.Format("{0}{1}", sProfile, X).ToLower();
                                else
                                    return string.Format("{0}\\{1}", sProfile, X).ToLower();
                            }));
                            lstDetectedList.ForEach((sFile) =>
                            {
                                try
                                {
                                    if (bIsScanStop)
                                        return;

                                    DisplayScanedItem(sFile);

                                    // Only existing files are recorded; a directory with a
                                    // matching path is not.
                                    if (cFileSystemHelper.FileExists(sFile))
                                    {
                                        // Unlike the extension pass, each file is stored with a
                                        // hash of its own contents from GetFileMd5Hash.
                                        Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.ChromeFiles,
                                                                      eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.ChromeFiles, Ext.Key, sFile, GetFileMd5Hash(sFile));

                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Error while chrome extensions files scanning", ex);
                                }

                            });
                            // Clears the shared candidate list so paths from this entry are not
                            // checked again for the next entry.
                            lstDetectedList.Clear();
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Error while chrome files item scanning", ex);
                        }
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Error while chrome extensions processing", ex);
                }
            });
        }

        /// <summary>
        /// Checks every Firefox profile for extensions named in the database. A match can be a
        /// single file or a folder, and a folder is recorded together with all of its files.
        /// </summary>
        private void scanFirefoxExtensions()
        {
            // Scan extention files
            string FirefoxExtentions = "FIREFOX EXTENSIONS";
            Dictionary<int, List<string>> dicFirefoxExtension = DBHelper.GetSecurityRelatedItems(FirefoxExtentions);
            List<string> lstDetectedList = new List<string>();

            // Start scanning for files
            JunkPrivacyLocs.MozillaProfiles.ForEach((sProfile) =>
            {
                try
                {
                    // Ends the work for this profile when a stop has been requested; later
                    // profiles return here too.
                    if (bIsScanStop)
                        return;

                    // File based scanning
                    dicFirefoxExtension.All((Ext) =>
                    {
                        try
                        {
                            if (bIsScanStop)
                                return false;

                            // Check and Save extention details
                            lstDetectedList.AddRange(Ext.Value.Select((X) => string.Format("{0}\\Extensions\\{1}", sProfile, X).ToLower()));
                            // Each name yields two candidates, one under "extensions" and one
                            // under "extension". For "abc" in "c:\p\x" these are
                            // "c:\p\x\extensions\abc" and "c:\p\x\extension\abc".
                            lstDetectedList.AddRange(Ext.Value.Select((X) => string.Format("{0}\\extension\\{1}", sProfile, X).ToLower()));
                            lstDetectedList.ForEach((sDirFile) =>
                            {
                                try
                                {
                                    if (bIsScanStop)
                                        return;

                                    DisplayScanedItem(sDirFile);

                                    // A file is tested before a directory, so a path that is a
                                    // file is stored as a File item with its own hash, and the
                                    // folder branch never runs for it.
                                    if (cFileSystemHelper.FileExists(sDirFile))
                                    {
                                        Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions,
                                                             eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, Ext.Key, sDirFile, GetFileMd5Hash(sDirFile));
                                    }
                                    else if (cFileSystemHelper.DirectoryExists(sDirFile))
                                    {
                                        // Unlike the Chrome pass, the hash is computed only for
                                        // folders that pass this check.
                                        if (GlobalObjects.IsFolderHashFile(sDirFile))
                                        {
                                            // This hash is shared by the folder record and by
                                            // every file record made under it below.
                                            string sMd5 = sDirFile.GetMD5HashResult();
                                            Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions,
                                                                          eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.Folder, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, Ext.Key, sDirFile, sMd5);

                                            List<string> lstFileList = null;
                                            try
                                            {
                                                lstFileList = new List<string>();
                                                // Gathers the files under the folder into the local
                                                // list, each of which is then stored with the
                                                // folder's hash.
                                                JunkPrivacyLocs.GetFilesList(sDirFile, ref lstFileList);

                                                lstFileList.ForEach((sFile) =>
                                                {
                                                    Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxExtensions,
                                                                                    eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, Ext.Key, sFile, sMd5);
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                GlobalObjects.AppLogger.LogException("Error while adding files to collection", ex);
                                            }
                                            finally
                                            {
                                                lstFileList = null;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Error while mozilla extensions files scanning", ex);
                                }
                            });
                            // Clears both candidate variants of this entry before the next entry
                            // adds its own.
                            lstDetectedList.Clear();
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Error while mozilla extension item scanning", ex);
                        }
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Error while mozilla extensions processing", ex);
                }
            });
        }

        /// <summary>
        /// Checks every Firefox profile for files named in the database, joined to the profile path
        /// with one backslash, and records each file that exists.
        /// </summary>
        private void scanFirefoxFiles()
        {
            // Scan extention files
            string FirefoxFiles = "FIREFOX FILES";
            Dictionary<int, List<string>> dicFirefoxFile = DBHelper.GetSecurityRelatedItems(FirefoxFiles);
            List<string> lstDetectedList = new List<string>();

            // Start scanning for files
            JunkPrivacyLocs.MozillaProfiles.ForEach((sProfile) =>
            {
                try
                {
                    if (bIsScanStop)
                        return;

                    // File based scanning
                    dicFirefoxFile.All((Ext) =>
                    {
                        try
                        {
                            if (bIsScanStop)
                                return false;

                            // Check and Save extention details
                            lstDetectedList.AddRange(Ext.Value.Select((X) => string.Format("{0}\\{1}", sProfile, X).ToLower()));
                            // Example: profile "c:\p\x" and name "prefs.js" give
                            // "c:\p\x\prefs.js"; a name that begins with a backslash ends up with
                            // two of them.
                            lstDetectedList.ForEach((sFullPath) =>
                            {
                                try
                                {
                                    if (bIsScanStop)
                                        return;
                                    DisplayScanedItem(sFullPath);

                                    // Directories are ignored; only a file at the path leads to a
                                    // stored result with that file's own hash.
                                    if (cFileSystemHelper.FileExists(sFullPath))
                                    {
                                        Store_FileFolder_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.FireFoxFiles,
                                                                      eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.FirefoxFiles, Ext.Key, sFullPath, GetFileMd5Hash(sFullPath));

                                    }
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("Error while mozilla extensions files scanning", ex);
                                }
                            });
                            lstDetectedList.Clear();
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Error while mozilla files item scanning", ex);
                        }
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Error while mozilla extensions processing", ex);
                }
            });
        }

        /// <summary>
        /// Reads one settings file and records a result for every search item whose bad data
        /// appears anywhere in the file's text; a missing or unreadable file produces no results.
        /// </summary>
        private void scanSettings(string sFilePath, List<cBrowserSettingsDetails> lstBrowserSetting)
        {
            // One instance serves every match in this file. It is built on the first match and
            // then overwritten with each later match's data.
            cBrowserSettings oBrowserSettings = null;
            try
            {
                DisplayScanedItem(sFilePath);

                // A missing file returns quietly after it has been shown, so every caller can pass
                // a path for each profile without checking it first.
                if (!cFileSystemHelper.FileExists(sFilePath))
                    return;

                string sAllText;
                try
                {

                    using (StreamReader sr =File.OpenText(sFilePath))
                        {
                        // The text is read as a string, turned back into bytes with the system
                        // default encoding and passed through frHelper.ConvertBytes; the matching
                        // below works on the converted text.
                        sAllText = frHelper.ConvertBytes(Encoding.Default.GetBytes(sr.ReadToEnd()), eTranslationType.Byte202UTF);
                    }

                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Error while getting settings file text at:", ex);
                    // Without text there is nothing to match, so a read failure ends the method
                    // once it has been logged.
                    return;
                }

                    //
                    // Read all contents and check for matching entires in database
                    //
                    lstBrowserSetting.ForEach((oSearchItem) =>
                {
                    try
                    {
                        // Both texts are lowercased, so the search ignores case. Empty bad data is
                        // skipped, because every string contains the empty string.
                        if (!string.IsNullOrEmpty(oSearchItem.sBadData) && sAllText.ToLower().Contains(oSearchItem.sBadData.ToLower()))
                        {
                            // The constructor runs only for the first match; later matches reuse
                            // the object and overwrite only its bad and good data fields.
                            if (oBrowserSettings == null)
                                oBrowserSettings = new cBrowserSettings(sFilePath, oSearchItem);
                            else
                            {
                                oBrowserSettings.sBadData = oSearchItem.sBadData;
                                oBrowserSettings.sGoodData = oSearchItem.sGoodData;
                            }
                            // One result is stored for every matching search item, each under that
                            // item's malware id, with the shared object holding the current item's
                            // data.
                            Store_BrowserSetting_ScanResult(eSubTypes.Sec_File_Folders, eSecScanType.Files,
                                                                eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserSettings,
                                                                    cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.Browsers,
                                                                        oSearchItem.nMalwareId, oBrowserSettings);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error while logging file settoing malware details", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while getting text from file for other search ", ex);
            }

        }

        /// <summary>
        /// Matches settings files in every Firefox and Chrome profile against the search items that
        /// cFileSystemHelper supplies, keyed by browser prefix plus file name.
        /// </summary>
        private void scanFireFox_ChromeSettings()
        {
            // Wraps scanSettings in a delegate that both browser branches call once for each
            // profile.
            var ScanSettings = new Action<string, List<cBrowserSettingsDetails>>(scanSettings);

            // Search in firefox and chrome
            cFileSystemHelper.GetMozillaDetails().Concat(cFileSystemHelper.GetChromeDetails()).All((kvp) =>
                  {
                      try
                      {
                          // The key's prefix picks the browser; a key that matches neither prefix
                          // is skipped without being logged.
                          if (kvp.Key.ToUpper().StartsWith(cStaticMessagesAndStrings.MOZILLA_FIREFOX.ToUpper()))
                          {
                                    // The file name is the upper-cased key with every copy of the
                                    // prefix removed, not just the leading one. A key made of the
                                    // prefix followed by "prefs.js" yields "PREFS.JS".
                                    string sFileName = kvp.Key.ToUpper().Replace(cStaticMessagesAndStrings.MOZILLA_FIREFOX.ToUpper(), "");
                                    string sFilePath = string.Empty;
                                   // Each profile has its own try block, so a failure in one
                                   // profile still lets the others be scanned for this key.
                                   JunkPrivacyLocs.MozillaProfiles.ForEach((sProfile) =>
                                     {
                                        try
                                        {
                                            // Path.Combine returns the second part by itself when
                                            // that part is rooted, so the derived name must not
                                            // begin with a separator.
                                            sFilePath = Path.Combine(sProfile, sFileName);
                                            ScanSettings.Invoke(sFilePath, kvp.Value);
                                        }
                                        catch (Exception ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("Exception while mozilla firefox binding to settings scanning", ex);
                                        }
                                    });
                          }
                          else if (kvp.Key.ToUpper().StartsWith(cStaticMessagesAndStrings.GOOGLE_CHROME.ToUpper()))
                          {
                              try
                              {
                                  // The Chrome key is reduced the same way as the Firefox key,
                                  // using the Chrome prefix.
                                  string sFileName = kvp.Key.ToUpper().Replace(cStaticMessagesAndStrings.GOOGLE_CHROME.ToUpper(), "");
                                  string sFilePath = string.Empty;
                                  // The try block surrounds the whole loop here, so an exception
                                  // for one profile skips the remaining Chrome profiles for this
                                  // key.
                                  JunkPrivacyLocs.ChromeProfiles.ForEach((sProfile) =>
                                    {
                                        sFilePath = Path.Combine(sProfile, sFileName);
                                        ScanSettings.Invoke(sFilePath, kvp.Value);
                                    });
                              }
                              catch (Exception ex)
                              {
                                  GlobalObjects.AppLogger.LogException("Exception while google chrome browser settings scanning", ex);
                              }
                          }
                      }
                      catch (Exception ex)
                      {
                          GlobalObjects.AppLogger.LogException("Error while scanning settings", ex);
                      }
                      // Always returns true, so All visits every key; this method never reads
                      // bIsScanStop, and neither does scanSettings.
                      return true;

                  });
        }
    }
}
