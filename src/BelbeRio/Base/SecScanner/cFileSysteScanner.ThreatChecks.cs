/*
 * Runs the scanner's checks of desktop files, browser settings, startup entries, services, hashed
 * files and host files against signature data. Each check loads a dictionary that maps a signature
 * id to names, paths or checksums. It compares the found items with it, either case-insensitively
 * or by checksum, and hands each match with the owning id to a Store_*_ScanResult or
 * HijackedURLs_DB_Add method. The bIsScanStop field is read before each item in the desktop,
 * startup, service and file loops so a running check can be halted. DisplayScanedItem reports
 * progress as items are visited. Most per-item steps log exceptions and continue with the next
 * item.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Management;

using BelbeRio.SecBase;
using BelbeRio.Utility;
using BelbeRio.Base.StartupManager;
using BelbeRio.Base.SecScanner;
using System.Data.SQLite;
using BelbeRio.Base;

namespace BelbeRio.Base.SecScanner
{
    using static BelbeRio.Base.cEnumsAll;

    public partial class cFileSysteScanner
    {
        /// <summary>
        /// Walks the user's and the all-users desktop folders and stores each file whose full path
        /// appears in a GetWhiteListedPathForCheckDesktop list, keyed by that list's signature id,
        /// with the file's MD5. The method returns false in every case, so the result says nothing
        /// about findings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ScanDesktopIcon()
        {
            GlobalObjects.AppLogger.LogScannerMessage("Event launches desktop search");

            string sDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string sCommonDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);

            // Maps a signature id to the paths it lists; the lookup below takes the first entry,
            // in dictionary order, whose list holds the file.
            var dicFilePath = GetWhiteListedPathForCheckDesktop();
            Action<string> ScanDesktopItem = delegate(string sFile)
            {
                try
                {
                    // Once bIsScanStop is set, each later call returns before doing any work, so
                    // the remaining files of the walk are passed by.
                    if (bIsScanStop)
                        return;

                    // Every visited file is reported for display, whether it matches or not.
                    DisplayScanedItem(sFile);
                    // The path match ignores case. A file that no signature list contains is not
                    // stored.
                    var oSignature = dicFilePath.FirstOrDefault(x => x.Value.Select(y => y.ToLower()).Contains(sFile.ToLower()));
                    // A default KeyValuePair has a null Value, which is how FirstOrDefault signals
                    // that no list held the path.
                    if (oSignature.Value == null)
                        return;

                    // Records the hit with the signature key, the path and the file's MD5 in the
                    // FilesPath update table.
                    Store_FileFolder_ScanResult(
                        eSubTypes.Sec_File_Folders,
                        eSecScanType.Files,
                        eBaseSections.Security_Filefolder,
                        cEnumsAll.eScanItemType.File,
                        cEnumsAll.eScanSection.FileFolderCookies,
                        cEnumsAll.eDatabaseUpdateTables.FilesPath,
                        oSignature.Key,
                        sFile,
                        GetFileMd5Hash(sFile));
                }
                catch (Exception e)
                {
                    // An exception for one file is logged and the walk goes on with the next.
                    GlobalObjects.AppLogger.LogException("DeskTop Malware Scan Exception", e);
                }
            };

            // The desktop paths are copied into these locals because BuildFileInfoList takes its
            // path by ref.
            string sArgs = sDesktopPath;
            string sCommonArgs = sCommonDesktopPath;

            //get entry from files
            (new BuildFileInfoList(ref sArgs, 1)).FSFolderFileSearch(ScanDesktopItem);
            (new BuildFileInfoList(ref sCommonArgs, 1)).FSFolderFileSearch(ScanDesktopItem);

            return false;
        }

        /// <summary>
        /// Collects history and home-page entries for Firefox, Chrome and Opera, plus Internet
        /// Explorer on a separate thread, and reports those that the URLS signatures list; then
        /// runs the checks of the browsers' profiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanBrowserSettings()
        {
            // One delegate variable, set for Firefox, Chrome, Opera and Internet Explorer in turn;
            // the Internet Explorer thread assigns it too, since its lambda captures this same
            // local.
            Action<string, List<cBrowserSettingsDetails>> ScanSettings;

            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Mozilla";

            // Firefox is scanned only when the roaming Mozilla folder exists.
            if (cFileSystemHelper.DirectoryExists(sPath))
            {
                ScanSettings = delegate(string sUserName, List<cBrowserSettingsDetails> FohUrls)
                {
                    string sFirefoxPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\");

                    // Searches every subfolder of the Firefox folder, so each profile's database
                    // is read; Directory.GetFiles throws if the Firefox folder itself is missing,
                    // and the try around the delegate call logs that.
                    string[] arrFillFilePath = Directory.GetFiles(sFirefoxPath, cEnumsAll.cConstants.sRegEx.GetEscapedPath(cConstants.FirefoxDatabasePath), SearchOption.AllDirectories);
                    foreach (var sFillFilePath in arrFillFilePath)
                    {
                        try
                        {
                            // The connection, command and reader are disposed when this file's
                            // try block ends, also after a row that throws.
                            using SQLiteConnection sqlConnection = new SQLiteConnection("Data Source=" + sFillFilePath);
                            sqlConnection.Open();
                            using SQLiteCommand sqliteCommand = new SQLiteCommand(sqlConnection);
                            // Only rows with a nonzero visit_count are read, most visited first.
                            sqliteCommand.CommandText = "select url, title from moz_places WHERE visit_count != 0 ORDER BY visit_count DESC";
                            using SQLiteDataReader sqliteReader = sqliteCommand.ExecuteReader();
                            while (sqliteReader.Read())
                            {
                                Uri ValidUrl;
                                string curRow = (string)sqliteReader.GetValue(0);
                                // Keeps a row when it is not an absolute http or https URL, for
                                // example a bare host name or an about: address, or when it is an
                                // https URL containing sFBShortUrl; ordinary http and https
                                // history entries are passed over.
                                if ((!Uri.TryCreate(curRow, UriKind.Absolute, out ValidUrl) || !((ValidUrl.Scheme == Uri.UriSchemeHttp) || (ValidUrl.Scheme == Uri.UriSchemeHttps))) ||
                                    ((Uri.TryCreate(curRow, UriKind.Absolute, out ValidUrl) && ValidUrl.Scheme == Uri.UriSchemeHttps && curRow.Contains(cConstants.sFBShortUrl))))
                                {
                                    // Rows that do not parse as absolute URIs are rewritten by
                                    // ControlExtensions.GetValidUrl before the duplicate check.
                                    if (!Uri.TryCreate(curRow, UriKind.Absolute, out ValidUrl))
                                        curRow = ControlExtensions.GetValidUrl(curRow);
                                    // Duplicates are judged by the stored URL text, across all
                                    // profile databases and any entries already in the list passed
                                    // in.
                                    if (!FohUrls.Select(x => x.sHijackedURL).Contains(curRow))
                                    {
                                        // nSignatureID follows the lowered database path:
                                        // googlechrome when it holds "googlechrome", mozilla when
                                        // it holds "mozilla" or "firefox", otherwise
                                        // internetexplorer; a path under Mozilla\Firefox gives
                                        // mozilla.
                                        FohUrls.Add(new cBrowserSettingsDetails
                                        {
                                            sFilePath = sFillFilePath,
                                            sHijackedURL = curRow,
                                            Is_Fixed = (int)eThreatStatus.Aware,
                                            nSignatureID = sFillFilePath.ToLower().Contains(eSearchBrowser.googlechrome.ToString().ToLower())
                                            ? (int)eSearchBrowser.googlechrome
                                            : sFillFilePath.ToLower().Contains(eSearchBrowser.mozilla.ToString().ToLower()) || sFillFilePath.ToLower().Contains(eSearchBrowser.firefox.ToString().ToLower())
                                            ? (int)eSearchBrowser.mozilla : (int)eSearchBrowser.internetexplorer
                                        });
                                    }
                                }
                            }
                        }
                        catch (Exception oEx)
                        {
                            GlobalObjects.AppLogger.LogException("Scan Browser settings Exception", oEx);
                        }
                    }

                    var arrFiles = Directory.GetFiles(sFirefoxPath, "prefs.js", SearchOption.AllDirectories);
                    // Each prefs.js is read whole with the encoding from the settings and split on
                    // Environment.NewLine. A line is kept when it does not start with
                    // sWhiteListSearchURL and contains the home-page or new-tab constant, and each
                    // kept line is paired with its file.
                    var Matches = arrFiles.SelectMany(sFile => PathEx.ReadTextAsync(sFile, Encoding.GetEncoding(ApplicationSettings.ReadXml.SystemDetails.encodingType))
                                                .Result.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)
                                                .Where(sLine => !sLine.StartsWith(cConstants.sWhiteListSearchURL) && (sLine.Contains(cConstants.FirefoxBrowserHomePage) || sLine.Contains(cConstants.FirefoxBrowserNewTabURL)))
                                                .Select(sLine => new KeyValuePair<string, string>(sFile, sLine)));

                    // ToList reads all prefs.js files at this point; each match becomes an entry
                    // whose URL is taken from the line by ExtractMatch with the case-insensitive
                    // sHomePage match.
                    IfAny(Matches.ToList(), delegate(KeyValuePair<string, string> HijackedURLs)
                    {
                        FohUrls.Add(new cBrowserSettingsDetails
                        {
                            sFilePath = HijackedURLs.Key,
                            sHijackedURL = HijackedURLs.Value.ExtractMatch(Regex.Match(HijackedURLs.Value, ControlExtensions.cRegEx.sHomePage, RegexOptions.IgnoreCase).Value),
                            Is_Fixed = (int)eThreatStatus.Aware,
                            nSignatureID = (int)eSearchBrowser.mozilla
                        });
                    });

                    // History rows and prefs.js lines are saved together as Fixonhomes browser
                    // fixes.
                    HijackedURLs_DB_Add(FohUrls, eSecScanType.Fixonhomes, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserFix);
                    // Reassigning the parameter starts a fresh list without clearing the one just
                    // passed to HijackedURLs_DB_Add.
                    FohUrls = new List<cBrowserSettingsDetails>();

                    string sAcceleratorFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\");

                    // Search engine files are found in every profile folder below the Firefox
                    // path.
                    var lstSuggestEngineFiles = Directory.GetFiles(sAcceleratorFilePath, "search.json.mozlz4", SearchOption.AllDirectories);
                    var SuggesturlMatches = lstSuggestEngineFiles.SelectMany(sFile => PathEx.ReadTextAsync(sFile, Encoding.GetEncoding(ApplicationSettings.ReadXml.SystemDetails.encodingType))
                                                .Result.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Where(sLine => !sLine.StartsWith(cConstants.sWhiteListSearchURL) && (sLine.Contains(cConstants.jsonsearchURL) || (sLine.StartsWith("http") || sLine.StartsWith("www."))))
                                                .Select(sLine => new KeyValuePair<string, string>(sFile, sLine)));

                    foreach (var oItem in SuggesturlMatches)
                    {
                        // Empty values are skipped before an entry is built.
                        if (!string.IsNullOrEmpty(oItem.Value))
                        {
                            FohUrls.Add(new cBrowserSettingsDetails()
                            {
                                sFilePath = oItem.Key,
                                sHijackedURL = oItem.Value.ExtractMatch(Regex.Match(oItem.Value, ControlExtensions.cRegEx.sHomePage, RegexOptions.IgnoreCase).Value),
                                Is_Fixed = (int)eThreatStatus.Aware,
                                nSignatureID = (int)eSearchBrowser.mozilla
                            });
                        }
                    }

                    // The accelerator store receives the search engines' entries alone.
                    HijackedURLs_DB_Add(FohUrls, eSecScanType.FF_AcceleratorEngine, eBaseSections.Security_Browsers, cEnumsAll.eScanItemType.BrowserAccelerators);
                };
                // Any exception from the Firefox pass is logged here, so Chrome, Opera and
                // Internet Explorer are still checked.
                try
                {
                    // Firefox starts from an empty list, while the other browsers get lists from
                    // their own URL collectors.
                    ScanSettings(ApplicationSettings.ReadXml.SystemDetails.sUserName, new List<cBrowserSettingsDetails>());
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("cFileSysteScanner.ScanBrowserSettings", ex);
                }
            }

            sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Google";
            // Falls back to Local AppData when the roaming folder is missing. The second
            // DirectoryExists check decides whether Chrome is scanned at all.
            sPath = cFileSystemHelper.DirectoryExists(sPath)
                ? sPath
                : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Google";
            if (cFileSystemHelper.DirectoryExists(sPath))
            {
                // Unlike the Firefox call, this call has no try block here, so an exception
                // escaping ScanGoogleSettings or GetFohChromeURLs leaves ScanBrowserSettings
                // before the later browsers and the profile checks.
                ScanSettings = ScanGoogleSettings;
                ScanSettings(ApplicationSettings.ReadXml.SystemDetails.sUserName, GetFohChromeURLs(sPath, ApplicationSettings.ReadXml.UserDetails.UserName));
            }
            else
            {
                GlobalObjects.AppLogger.LogScannerMessage("Google chrome Setting Not Found.");
            }

            sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Opera Software";
            // Opera uses the same roaming-then-local fallback as Chrome.
            sPath = cFileSystemHelper.DirectoryExists(sPath)
                ? sPath
                : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Opera Software";

            if (cFileSystemHelper.DirectoryExists(sPath))
            {
                ScanSettings = ScanOperaSettings;
                ScanSettings(ApplicationSettings.ReadXml.SystemDetails.sUserName, GetFohOperaURLs(sPath));
            }
            else
            {
                GlobalObjects.AppLogger.LogScannerMessage("Opera browser settings Not Found.");
            }

            (new Thread(() =>
                {
                    // Runs in the new thread's body; this assignment writes the same captured
                    // ScanSettings local the rest of the method uses.
                    ScanSettings = ScanInternetExplorerSettings;
                    // Internet Explorer entries come from GetFohMSieURLs.
                    ScanSettings(ApplicationSettings.ReadXml.SystemDetails.sUserName, GetFohMSieURLs());
                })).Safe(delegate
                {
                    // The second delegate given to Safe calls cThreadHandle.ResumeThread with the
                    // scanner's ThreadRegHandle.
                    cThreadHandle.ResumeThread(GlobalObjects.SApplication.Scanner.ThreadRegHandle);
                });

            // The profile checks are called last, after the Internet Explorer thread has been
            // handed to Safe.
            ScanBrowserProfiles();
        }

        /// <summary>
        /// Loads startup items through cStartupManager and stores each one marked clean that still
        /// matches a signature. It matches first by item name and otherwise by the item's folder,
        /// and uses the matching signature id as key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanStartupEntries()
        {
            GlobalObjects.AppLogger.LogScannerMessage("Malicious entries in startup search initialized...");

            cStartupManager oStartupManager = new cStartupManager(false);
            oStartupManager.Get_StartManagerDetails(false, false);
            List<cStartupItem> lstThreatStartups = oStartupManager.listStartupItemsWithoutDups;

            // Both lookups map a signature id to a list: item names in dicStartupItems, folder
            // paths in dicStartupFolders.
            var dicStartupItems = GetStartupItems();
            var dicStartupFolders = GetInfectedStartupFolders();

            ForEach(lstThreatStartups, delegate(cStartupItem X)
            {
                try
                {
                    if (bIsScanStop)
                        return;

                    // Only items whose ScanStatus is Clean are matched; items with another status
                    // are left as they are.
                    if (X.ScanStatus == eScanStatus.Clean)
                    {
                        // The name match ignores case and takes the first signature, in dictionary
                        // order, whose list holds the name. A null Name makes ToLower throw, and
                        // the catch logs it and skips the item.
                        var oStartupItems = dicStartupItems.FirstOrDefault(S => S.Value.ConvertAll(x => x.ToLower()).Contains(X.Name.ToLower()));
                        if (oStartupItems.Value != null)
                        {
                            Store_StartupItem_ScanResult(
                            X.StartupType,
                            eSubTypes.Sec_Startup,
                            eSecScanType.Startuptasks,
                            eBaseSections.Security_Startup,
                            cEnumsAll.eScanItemType.Startup,
                            cEnumsAll.eScanSection.StartupThreat,
                            cEnumsAll.eDatabaseUpdateTables.StartupTask,
                            oStartupItems.Key,
                            X);
                        }


                        else
                        {
                            // The folder lookup runs only when the name found no signature, and it
                            // compares DirPath the same way.
                            var oStartupFolders = dicStartupFolders.FirstOrDefault(SFD => SFD.Value.ConvertAll(x => x.ToLower()).Contains(X.DirPath.ToLower()));
                            if (oStartupFolders.Value != null)
                            {
                                Store_StartupItem_ScanResult(
                                X.StartupType,
                                eSubTypes.Sec_Startup,
                                eSecScanType.Startuptasks,
                                eBaseSections.Security_Startup,
                                cEnumsAll.eScanItemType.Startup,
                                cEnumsAll.eScanSection.StartupThreat,
                                cEnumsAll.eDatabaseUpdateTables.StartupTask,
                                oStartupFolders.Key,
                                X);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    GlobalObjects.AppLogger.LogException("Scan Startup Entries Exception", e);
                }
            });
        }


        /// <summary>
        /// Lists services through GetServices_WMI and stores each one whose service name or display
        /// name equals, ignoring case, a name in the GetServices signature lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanMaliciousServices()
        {
            GlobalObjects.AppLogger.LogScannerMessage("Malicious services scan search initialized...");

            // sServiceName is shared by every call of ScanService and overwritten on each one.
            string sServiceName;
            Action<cServiceController> ScanService;

            List<string> lstDetectedList = new List<string>();

            var dicServices = GetServices();

            // All serves as a loop here: the delegate always returns true, so every entry's names
            // are lowered and added to one flat list.
            dicServices.All(delegate(KeyValuePair<int, List<string>> X)
            {
                lstDetectedList.AddRange(X.Value.Select(x => x.ToLower()));
                return true;
            });

            List<cServiceController> lstServices = GetServices_WMI();


            ScanService = delegate(cServiceController oService)
            {
                try
                {
                    if (bIsScanStop)
                        return;

                    DisplayScanedItem(oService.ServiceName);
                    // The first listed name equal to the service name or, failing that, the
                    // display name wins. A null DisplayName can make ToLower throw, and the catch
                    // then logs and skips that service.
                    sServiceName = lstDetectedList.FirstOrDefault(x => x.ToLower() == oService.ServiceName.ToLower()
                                                                        || x.ToLower() == oService.DisplayName.ToLower());

                    if (!string.IsNullOrEmpty(sServiceName))
                    {
                        // Finds which signature owns the matched name; since sServiceName came
                        // lowered from these same lists, a matching entry always exists.
                        var nSignId = dicServices.FirstOrDefault(Ser => Ser.Value.ConvertAll(x => x.ToLower()).Contains(sServiceName)).Key;

                        // The stored item carries the image path and service name reported by WMI.
                        Store_Services_ScanResult(
                            eSubTypes.Sec_Services,
                            eSecScanType.Services,
                            eBaseSections.Security_Services,
                            cEnumsAll.eScanItemType.Services,
                            cEnumsAll.eScanSection.SystemMemory,
                            cEnumsAll.eDatabaseUpdateTables.Services,
                            nSignId,
                            new cServiceItem
                            {
                                sServiceFilePath = oService.ImagePath,
                                sServiceName = oService.ServiceName
                            });
                    }
                }
                catch (Exception e)
                {
                    GlobalObjects.AppLogger.LogException("Scan Malicious Services Exception", e);
                }
            };

            ForEach(lstServices, ScanService);
        }

        /// <summary>
        /// Hashes the files listed by GetPathsToScan and stores each one whose MD5, reduced to a
        /// 64-bit CRC, is among the database checksums.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanThreatFiles()
        {
            GlobalObjects.AppLogger.LogScannerMessage("Threat scan search initialized.");

            long nCRC;
            string sPath;
            bool bIsScan = false;
            bool bIsScanCancel = false;
            string sMd5;
            int nMemoryFlushCount = 0;
            List<string> lstFolderFiles = new List<string>();

            List<string> lstAllFiles = new List<string>();
            List<cFileWithPeExt> lstAllPeFiles = new List<cFileWithPeExt>();

            GlobalObjects.AppLogger.LogScannerMessage("Get MD5 From Database started. ");

            // Maps each signature id to the checksums it owns.
            Dictionary<int, List<long>> dicMd5CRC = GetAllMD5CRCFromDatabase();

            List<long> lstDetectedList = new List<long>();

            dicMd5CRC.All(delegate(KeyValuePair<int, List<long>> X)
            {
                lstDetectedList.AddRange(X.Value);
                return true;
            });

            // The BinarySearch in the scan loop needs this sort; on an unsorted list BinarySearch
            // can miss values that are present.
            lstDetectedList.Sort();

            GlobalObjects.AppLogger.LogScannerMessage("Get all files and folders started. ");
            GlobalObjects.AppLogger.LogScannerMessage("Collection of dictionary PathEx to scan.");

            var dicPathToScan = GetPathsToScan();

            GlobalObjects.AppLogger.LogScannerMessage("Collection of dictionary PathEx to scan completed.");

            // Returning false from the delegate makes All stop, which is how a stop request ends
            // the collection early.
            dicPathToScan.All(delegate(KeyValuePair<string, List<string>> X)
            {
                try
                {
                    sPath = X.Key;
                    // The finally clears this copy, so the dictionary's own list is left intact.
                    lstFolderFiles = new List<string>(X.Value);
                    if (bIsScanStop)
                    {
                        bIsScanCancel = true;
                        return false;
                    }
                    // A folder is taken only when it lists at least one file and
                    // IsDirectoryForScan accepts it; each file name is then joined to the folder
                    // path.
                    if (lstFolderFiles.Count() > 0 && IsDirectoryForScan(sPath))
                    {
                        X.Value.All(Y =>
                        {
                            lstAllFiles.Add(Path.Combine(sPath, Y));
                            return true;
                        });
                    }
                }
                catch (Exception e)
                {
                    GlobalObjects.AppLogger.LogException("MD5 To Database Load Exception: " + X, e);
                }
                finally
                {
                    lstFolderFiles.Clear();
                }
                return true;
            });

            // Compressed files (oRegexCompressFile) are left out. The PE flag is then computed per
            // path.
            lstAllFiles = lstAllFiles.Where(X => !oRegexCompressFile.IsMatch(X)).ToList();

            // Files are scanned in sorted path order.
            lstAllFiles.Sort();

            lstAllFiles.All(delegate(string X)
            {
                // bIsPEPattern records whether the path matches oRegexPEFilePattern; it seeds the
                // scan decision below.
                lstAllPeFiles.Add(new cFileWithPeExt { sFilePath = X, bIsPEPattern = oRegexPEFilePattern.IsMatch(X) });
                return true;
            });

            GlobalObjects.AppLogger.LogScannerMessage("Get all files and folders completed. ");
            GlobalObjects.AppLogger.LogScannerMessage("Scanning started.");

            lstAllPeFiles.All(delegate(cFileWithPeExt oFileWithPeExt)
            {
                try
                {
                    // The counter goes up before the stop check, so it counts every file reached.
                    nMemoryFlushCount += 1;
                    if (bIsScanStop)
                    {
                        bIsScanCancel = true;
                        return false;
                    }

                    bIsScan = oFileWithPeExt.bIsPEPattern;
                    // bIsScan enters as the PE flag and is passed by ref, so GetMd5OfFileToScan
                    // can change it; a lookup follows only when it is true after the call.
                    sMd5 = GetMd5OfFileToScan(oFileWithPeExt.sFilePath, ref bIsScan);
                    if (bIsScan)
                    {
                        // The MD5 text is turned into the 64-bit CRC form that the database lists
                        // hold, so the two can be compared.
                        nCRC = sMd5.GetCrcInt64OfString();

                        if (lstDetectedList.BinarySearch(nCRC) >= 0)
                        {
                            // The sorted flat list only shows that a match exists. This linear
                            // pass over the dictionary finds which signature id owns it, the first
                            // in dictionary order if several do.
                            var nSignId = dicMd5CRC.FirstOrDefault(X => X.Value.Contains(nCRC)).Key;

                            // The record keeps the full MD5 text, not the CRC, in the Md5Hash
                            // table.
                            Store_FileFolder_ScanResult(
                                eSubTypes.Sec_File_Folders,
                                eSecScanType.Files,
                                eBaseSections.Security_Filefolder,
                                cEnumsAll.eScanItemType.File,
                                cEnumsAll.eScanSection.FileFolderCookies,
                                cEnumsAll.eDatabaseUpdateTables.Md5Hash,
                                nSignId,
                                oFileWithPeExt.sFilePath,
                                sMd5);
                        }
                    }
                    DisplayScanedItem(oFileWithPeExt.sFilePath);
                    // Calls MemoryManagement.FlushMemory every 500 files, for example after files 500,
                    // 1000 and so on, counting skipped and failed files as well.
                    if (nMemoryFlushCount % 500 == 0)
                    {
                        MemoryManagement.FlushMemory();
                    }
                }
                catch (Exception e)
                {
                    GlobalObjects.AppLogger.LogException("Scanning Exception: " + oFileWithPeExt.sFilePath, e);
                }
                // Returning true after a logged exception keeps the loop going with the next file.
                return true;
            });

            GlobalObjects.AppLogger.LogScannerMessage("Scanning completed...");
        }

        /// <summary>
        /// Builds every combination of the GetStartupPath base folders and the file names from
        /// GetHostFilesToWhiteProcess, and keeps those that exist. It stores each one whose content
        /// CRC32 is among the GetAllHostFilesList checksums.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanMaliciousHostFiles()
        {

            var lstHostFilePaths = new List<string>();

            GlobalObjects.AppLogger.LogScannerMessage("Malicious Host Files Scan search initialized...");

            var dicHostFileWhitelist = GetHostFilesToWhiteProcess();
            var lstBaseScanPath = GetStartupPath();

            dicHostFileWhitelist.All(delegate(KeyValuePair<int, List<string>> X)
            {
                // Each name is joined to each base folder and lowered; two base folders and three
                // names give six candidate paths. A name listed under more than one signature id
                // is added more than once.
                X.Value.All(Y => { lstHostFilePaths.AddRange(lstBaseScanPath.Select(DL => Path.Combine(DL, Y).ToLower())); return true; });
                return true;
            }
            );

            // dicHostFilePaths is filled but never read later in this method.
            Dictionary<int, List<string>> dicHostFilePaths = new Dictionary<int, List<string>>();

            dicHostFileWhitelist.All(delegate(KeyValuePair<int, List<string>> X)
            {
                X.Value.All(Y =>
                {
                    // Names of one signature id land in one list: the first name creates the entry
                    // and later names append to it. For id 7 with names a and b and bases B1 and
                    // B2, the list ends as B1\a, B2\a, B1\b, B2\b.
                    if (dicHostFilePaths.ContainsKey(X.Key))
                    {
                        dicHostFilePaths[X.Key].AddRange(lstBaseScanPath.Select(DL => Path.Combine(DL, Y).ToLower()));
                    }
                    else
                    {
                        dicHostFilePaths.Add(X.Key, lstBaseScanPath.Select(DL => Path.Combine(DL, Y).ToLower()).ToList());
                    }

                    return true;
                });

                return true;
            });

            List<string> lstSystemFilesToCheckCRC = new List<string>();

            foreach (var sHostFile in lstHostFilePaths)
            {
                // Only candidates that exist are displayed and passed on to the checksum step.
                if (File.Exists(sHostFile))
                {
                    DisplayScanedItem(sHostFile);
                    lstSystemFilesToCheckCRC.Add(sHostFile);
                }
            }

            Dictionary<int, List<long>> dicMaliciousCRC32 = GetAllHostFilesList();

            List<long> lstDetectedList = new List<long>();

            // The checksums of all signature ids are flattened into one list for the Contains test
            // below.
            dicMaliciousCRC32.All(X => { lstDetectedList.AddRange(X.Value); return true; });

            foreach (var sHostFile in lstSystemFilesToCheckCRC)
            {
                // The checksum covers the file's hex text, not its raw bytes: bytes 0A FF become
                // "0A-FF", then "0A FF", which is turned back into bytes and passed to CRC32. No
                // try block surrounds this, so a file that cannot be read ends the method with an
                // exception.
                long nCRC = BitConverter.ToString(File.ReadAllBytes(sHostFile)).Replace('-', ' ').GetBytesOfString().CRC32();

                // Contains is a linear search, and the FirstOrDefault after it takes the owning id
                // that comes first in dictionary order.
                if (lstDetectedList.Contains(nCRC))
                {
                    var nSignId = dicMaliciousCRC32.FirstOrDefault(X => X.Value.Contains(nCRC)).Key;

                    // The CRC32, written as decimal text, is stored in the hash field.
                    Store_FileFolder_ScanResult(
                        eSubTypes.Sec_File_Folders,
                        eSecScanType.Files,
                        eBaseSections.Security_Filefolder,
                        cEnumsAll.eScanItemType.File,
                        cEnumsAll.eScanSection.FileFolderCookies,
                        cEnumsAll.eDatabaseUpdateTables.Md5Hash,
                        nSignId,
                        sHostFile,
                        nCRC.ToString());
                }
            }
        }
    }
}
