/*
 * Checks startup entries and browser state against signature tables loaded through
 * oInstallUpdate.DeSerializeDataFromFile, and reports each match as a threat. Scan methods gather
 * candidates: startup entries, Chrome and Firefox extensions, profile files, search settings and
 * Internet Explorer registry values. They compare these with the tables and pass each hit to a
 * Store_*_ScanResult helper, which fills a cSecurityScanResult and hands it to MalwareFound to
 * raise ThreatFound with the malware id. The shared flag bIsScanStop is read between steps so a
 * stop request cuts a scan short, and DisplayScanItem reports progress. Scan methods catch and log
 * their own exceptions instead of throwing them to the caller, and GetProcessFilePath separately
 * resolves a process's executable path through three native queries tried in turn.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using BelbeRio.SecBase;
using BelbeRio.Utility;

namespace BelbeRio.Base.SecScanner
{
	public partial class cFileSysteScanner
	{
		/// <summary>
		/// Resolves the full executable path of oProcess by trying three native queries in turn and
		/// returning true with the path from the first that succeeds. The order is
		/// QueryFullProcessImageName when the OS major version is 6 or higher, then
		/// GetModuleFileNameEx, then GetProcessImageFileName with its device path mapped to a drive
		/// letter. Each attempt opens its own handle and closes it in a finally block. On false,
		/// sMainModuleName is left empty, and exceptions are written to the console and also give
		/// false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetProcessFilePath(IntPtr oIntPtr, Process oProcess, out string sMainModuleName)
		{
			// One 1024-character buffer serves every attempt; each native call receives its
			// capacity as the limit and overwrites whatever an earlier call left in it.
			var builder = new StringBuilder(1024);
			// The out value is assigned only just before each true return, so every false return
			// leaves it empty.
			sMainModuleName = string.Empty;

			try
			{
				IntPtr ptr = IntPtr.Zero;

				// Only systems whose major version number is 6 or more get this query; older
				// systems go straight to the fallbacks below.
				if (Environment.OSVersion.Version.Major >= 6)
				{
					// Windows Vista & Above
					ptr = NativeWin32Calls.OpenProcess((uint)(cEnumsAll.ProcessAccessType.PROCESS_QUERY_INFORMATION | cEnumsAll.ProcessAccessType.PROCESS_VM_READ), 0, (uint)oProcess.Id);
					if (ptr != IntPtr.Zero)
					{
						try
						{
							// Passed by reference because the call reads it as the buffer size
							// and, on success, replaces it with the number of characters written.
							int capacity = builder.Capacity;
							if (NativeWin32Calls.QueryFullProcessImageName(ptr, 0, builder, ref capacity))
							{
								sMainModuleName = builder.ToString();
								return true;
				            }
						}
						finally
						{
							// Runs on the success return too, so the handle is released whether or
							// not a path was found.
							NativeWin32Calls.CloseHandle(ptr);
							ptr = IntPtr.Zero;
						}
					}
				}

				// Other OS - XP, Win 2000, Win 2003...
				ptr = NativeWin32Calls.OpenProcess((uint)(cEnumsAll.ProcessAccessType.PROCESS_QUERY_INFORMATION | cEnumsAll.ProcessAccessType.PROCESS_VM_READ), 0, (uint)oProcess.Id);
				// Reached when the first query failed or was skipped; a fresh handle is needed
				// because the previous one was already closed in its finally block.
				if (ptr != IntPtr.Zero)
				{
					try
					{
						// A zero module handle makes GetModuleFileNameEx report the process's main
						// executable; the result is the copied length, and zero means failure.
						if (NativeWin32Calls.GetModuleFileNameEx(ptr, IntPtr.Zero, builder, builder.Capacity) > 0)
						{
							sMainModuleName = builder.ToString();
							return true;
				        }
					}
					finally
					{
						NativeWin32Calls.CloseHandle(ptr);
						ptr = IntPtr.Zero;
					}
				}

				// Other OS - Win 2000...
				ptr = NativeWin32Calls.OpenProcess((uint)cEnumsAll.ProcessAccessType.PROCESS_QUERY_INFORMATION, 0, (uint)oProcess.Id);
				// This last attempt asks only for query rights, without memory read access, so it
				// can open a process that the two earlier opens were refused.
				// GetProcessImageFileName returns a kernel device path rather than a drive path,
				// so the result is translated below.
				if (ptr != IntPtr.Zero)
				{
					try
					{
						if (NativeWin32Calls.GetProcessImageFileName(ptr, builder, builder.Capacity) > 0)
						{
							// Copied out of the buffer before the drive loop, because
							// QueryDosDevice reuses the same buffer for every drive.
							string path = builder.ToString();

							// Source device may have subdevices
							// Try resolving the path to root, so subdevices (e.g. \DEVICE\HARDISKVOLUME2)
							// will be converted to DosDevice, e.g. \DEVICE\HARDISKVOLUME2\Windows\System32\conhost.exe
							string pathRoot = Path.GetPathRoot(path);

							// Each logical drive string such as "C:\" is trimmed to "C:" before
							// QueryDosDevice writes that drive's device target into the buffer. If
							// no drive's target is a prefix of the path, the loop ends without a
							// result and the method returns false.
							foreach (string sDeviceNamespace in Environment.GetLogicalDrives())
							{
								if (NativeWin32Calls.QueryDosDevice(sDeviceNamespace.TrimEnd(new[] { '\\' }), builder, builder.Capacity) > 0)
								{
									// Example: path
									// "\Device\HarddiskVolume2\Windows\System32\conhost.exe" with
									// C: mapped to "\Device\HarddiskVolume2" loses that prefix,
									// leaving "\Windows\System32\conhost.exe", and the result is
									// "C:\Windows\System32\conhost.exe".
									if (path.StartsWith(builder.ToString()))
									{
										// The buffer length at this point is that of the device
										// target just written, so exactly the matched prefix is
										// removed.
										path = path.Remove(0, builder.Length);

										sMainModuleName = sDeviceNamespace.TrimEnd(new[] { '\\' }) + path;
										return true;
				                    }
								}
							}
						}
					}
					finally
					{
						// Runs only after the drive loop has finished or returned, so clearing the
						// buffer here does not disturb the lookup.
						builder = null;

						NativeWin32Calls.CloseHandle(ptr);
						ptr = IntPtr.Zero;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from the native calls or the drive lookup is printed, and the
				// method falls through to return false.
				Console.WriteLine(ex.Message);
            }
			finally
			{
				builder = null;
			}

			return false;
        }

        /// <summary>
        /// Builds a threat record for a service and passes it to MalwareFound with the given id.
        /// The location is the lowercased service file path, the hash is the MD5 of that file, and
        /// the display location comes from the localized "ThreatLocationFormat_Services" format
        /// with the service name and path. If building fails, for example on a null file path, the
        /// exception is logged and no threat is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Store_Services_ScanResult(
            eSubTypes oSubTypes,
            eSecScanType oSecScanType,
            eBaseSections oBaseSections,
            cEnumsAll.eScanItemType oScanItemType,
            cEnumsAll.eScanSection oScanSection,
            cEnumsAll.eDatabaseUpdateTables oSubScanSection,
            Int32 nMalwareId,
            cServiceItem oServiceItem)
        {
            cSecurityScanResult oSecurityScanResult = null;

            try
            {
                oSecurityScanResult = new cSecurityScanResult();

                oSecurityScanResult.oSubTypes = oSubTypes;
                oSecurityScanResult.oSecScanType = oSecScanType;
                oSecurityScanResult.oBaseSections = oBaseSections;
                oSecurityScanResult.oScanSection = oScanSection;
                oSecurityScanResult.oSubScanSection = oSubScanSection;
                oSecurityScanResult.oScanItemType = oScanItemType;

                oSecurityScanResult.sItemLocation = oServiceItem.sServiceFilePath.ToLower();
                // The hash is taken from the path in its original case, while the stored location
                // is the lowercased copy.
                oSecurityScanResult.sItemMd5 = GetFileMd5Hash(oServiceItem.sServiceFilePath);
                oSecurityScanResult.sDisplayLocation = string.Format(StringLoader.GetString("ThreatLocationFormat_Services"), oServiceItem.sServiceName, oServiceItem.sServiceFilePath);

                oSecurityScanResult.oServiceItem = oServiceItem;

                MalwareFound(nMalwareId, oSecurityScanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Store_Services_ScanResult() ~ ", ex);
            }
            finally
            {
                oSecurityScanResult = null;
            }
        }

        /// <summary>
        /// Entry point for the startup scan; it returns at once when a stop was requested and logs
        /// anything that escapes Scan_Startup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Scan_StartupItems()
        {
            try
            {
                if (bIsScanStop) return;
                Scan_Startup();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_StartupItems() ~ ", ex);
            }
        }

        /// <summary>
        /// Loads the StartupTask signature table and the infected-folder table, enumerates the
        /// system's startup entries and reports each entry that GetStartupMalwareId matches. When
        /// the signature table fails to load or is empty, no entries are enumerated. The stop flag
        /// is read once before enumeration; once the per-entry loop starts, it runs to the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Startup()
        {
            Dictionary<int, List<string>> dicStartupItems = null;
            List<string> lstDetectedList = null;
            Dictionary<int, List<string>> dicStartupFolders = null;

            try
            {
                dicStartupItems = new Dictionary<int, List<string>>();

                lstDetectedList = new List<string>();

                // An entry that lies in one of these folders is reported too.
                dicStartupFolders = GetInfectedStartupFolders();

                // Both a successful load and a non-empty table are required; with no signatures
                // nothing could match, so enumeration is skipped.
                if (oInstallUpdate.DeSerializeDataFromFile(ref dicStartupItems, cEnumsAll.eDatabaseUpdateTables.StartupTask) && dicStartupItems.Count > 0)
                {
                    if (bIsScanStop) return;
                    var oStartupManager = new StartupManager.cStartupManager(false);
                    // The items handled below come from the de-duplicated list, so each startup
                    // entry is reported once.
                    oStartupManager.Get_StartManagerDetails(true, false);

                    // Each entry is shown as DirPath\FileName before it is checked, so progress is
                    // reported for clean entries too.
                    oStartupManager.listStartupItemsWithoutDups.ForEach(oItem =>
                    {
                        if (DisplayScanItem != null)
                            DisplayScanItem(string.Format(@"{0}\{1}", oItem.DirPath, oItem.FileName));

                        // A null id means the entry matched neither a signature nor an infected
                        // folder. Otherwise its value becomes the reported malware id, and the
                        // entry's own startup type is stored with the result.
                        int? nMalwareId = GetStartupMalwareId(oItem, dicStartupItems, dicStartupFolders);
                        if (nMalwareId != null)
                            Store_StartupItem_ScanResult(oItem.StartupType, eSubTypes.Sec_Startup, eSecScanType.Startuptasks, eBaseSections.Security_Startup, cEnumsAll.eScanItemType.Startup, cEnumsAll.eScanSection.StartupThreat, cEnumsAll.eDatabaseUpdateTables.StartupTask, nMalwareId.Value, oItem);
                    });
                }

                lstDetectedList.Clear();
                dicStartupItems.Clear();

                // Runs after the tables are cleared, whether or not the enumeration took place.
                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Startup() ~ ", ex);
            }
            finally
            {
                lstDetectedList = null;
                dicStartupItems = null;
                dicStartupFolders = null;
            }
        }

        /// <summary>
        /// Sets ScanStatus on every item of the caller's list in place, using the same
        /// GetStartupMalwareId matching as Scan_Startup. When bRaiseEvents is true, it then raises
        /// StartupItemScanned once per item in list order. Unlike Scan_Startup, it does not check
        /// the result of the signature load before matching. An empty list skips both steps, and a
        /// null list throws, which is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AllStartupItemScanner(List<StartupManager.cStartupItem> lstStartupItems, bool bRaiseEvents = true)
        {
            try
            {
                if (lstStartupItems.Count > 0)
                {
                    List<long> lstMd5 = new List<long>();
                    Dictionary<int, List<string>> dicMalware = new Dictionary<int, List<string>>();

                    // Each entry is marked Infected when the StartupTask signatures name it or it
                    // lies in an infected folder, else Clean.
                    oInstallUpdate.DeSerializeDataFromFile(ref dicMalware, cEnumsAll.eDatabaseUpdateTables.StartupTask);
                    Dictionary<int, List<string>> dicStartupFolders = GetInfectedStartupFolders();
                    lstStartupItems.ForEach(oItem => oItem.ScanStatus = GetStartupMalwareId(oItem, dicMalware, dicStartupFolders) == null ? StartupManager.eScanStatus.Clean : StartupManager.eScanStatus.Infected);

                    if (bRaiseEvents)
                    {
                        // All is used here only to walk the list; the callback always returns
                        // true, so every item is visited.
                        lstStartupItems.All(oItem =>
                        {
                            if (StartupItemScanned != null)
                                StartupItemScanned(oItem);

                            return true;
                        });
                    }
                }

                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ AllStartupItemScanner() ~ ", ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the lowercased first string of each FolderNames table entry that contains any of
        /// the search directories from GetSearchDirectoryList, compared case-insensitively. An
        /// entry that contains several search directories is added once per directory, so the list
        /// can hold duplicates. On an exception, for example from an entry with an empty string
        /// list, the error is logged and the list built so far is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<string> GetInfectedStartupFolder()
        {
            Dictionary<int, List<string>> dicStartupFolderToScan = null;
            List<string> lstBaseScanPath = null;
            List<string> lstStartupFolderToScan = null;

            try
            {
                dicStartupFolderToScan = new Dictionary<int, List<string>>();
                lstStartupFolderToScan = new List<string>();
                lstBaseScanPath = BelbeRio.Utility.cFileSystemHelper.GetSearchDirectoryList();

                if (oInstallUpdate.DeSerializeDataFromFile(ref dicStartupFolderToScan, cEnumsAll.eDatabaseUpdateTables.FolderNames) && dicStartupFolderToScan.Count > 0)
                {
                    dicStartupFolderToScan.All(oItem =>
                    {
                        lstBaseScanPath.ForEach(sFilePath =>
                        {
                            if (oItem.Value[0].ToLower().Contains(sFilePath.ToLower()))
                            {
                                lstStartupFolderToScan.Add(oItem.Value[0].ToLower());
                            }
                        });

                        return true;
                    });
                }

                MemoryManagement.FlushMemory();

                // The returned reference is captured before the finally block runs, so nulling the
                // local there does not change what the caller receives.
                return lstStartupFolderToScan;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ GetInfectedStartupFolder() ~ ", ex);
                return lstStartupFolderToScan;
            }
            finally
            {
                dicStartupFolderToScan = null;
                lstBaseScanPath = null;
                lstStartupFolderToScan = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Dictionary<int, List<string>> GetInfectedStartupFolders()
        {
            Dictionary<int, List<string>> dicStartupFolderToScan = null;
            Dictionary<int, List<string>> dicFullStartupFolderToScan = null;
            List<string> lstBaseScanPath = null;

            try
            {
                dicFullStartupFolderToScan = new Dictionary<int, List<string>>();
                dicStartupFolderToScan = new Dictionary<int, List<string>>();
				lstBaseScanPath = BelbeRio.Utility.cFileSystemHelper.GetSearchDirectoryList();

                if (oInstallUpdate.DeSerializeDataFromFile(ref dicFullStartupFolderToScan, cEnumsAll.eDatabaseUpdateTables.FolderNames) && dicFullStartupFolderToScan.Count > 0)
                {
                    dicFullStartupFolderToScan.All(oItem =>
                    {
                        lstBaseScanPath.ForEach(sFilePath =>
                        {
                            if (oItem.Value[0].ToLower().Contains(sFilePath.ToLower()))
                            {
                                // Remove then Add keeps a single copy of the key when several
                                // search directories match the same entry, where Add alone would
                                // throw on the second match.
                                if (dicStartupFolderToScan.ContainsKey(oItem.Key))
                                {
                                    dicStartupFolderToScan.Remove(oItem.Key);
                                }
                                dicStartupFolderToScan.Add(oItem.Key, oItem.Value);
                                // Ends only this lambda call; ForEach goes on testing the
                                // remaining search directories against the same entry.
                                return;
                            }
                        });
                        // Always true, so All visits every table entry.
                        return true;
                    });
                }

                MemoryManagement.FlushMemory();

                return dicStartupFolderToScan;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ GetInfectedStartupFolder() ~ ", ex);
                return dicStartupFolderToScan;
            }
            finally
            {
                dicFullStartupFolderToScan = null;
                lstBaseScanPath = null;
                dicStartupFolderToScan = null;
            }
        }

        /// <summary>
        /// Builds a threat record for a startup entry, with the lowercased DirPath\FileName as
        /// location. It adds the MD5 of the file at that location and a display location from the
        /// localized "ThreatLocationFormat_Startup" format with the entry's display name. The entry
        /// and its startup type are attached, and the record goes to MalwareFound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Store_StartupItem_ScanResult(
            StartupManager.eStartupType StartupType,
            eSubTypes oSubTypes,
            eSecScanType oSecScanType,
            eBaseSections oBaseSections,
            cEnumsAll.eScanItemType oScanItemType,
            cEnumsAll.eScanSection oScanSection,
            cEnumsAll.eDatabaseUpdateTables oSubScanSection,
            Int32 nMalwareId,
            StartupManager.cStartupItem oStartupItem)
        {
            cSecurityScanResult oSecurityScanResult = null;

            try
            {
                oSecurityScanResult = new cSecurityScanResult();

                oSecurityScanResult.StartupType = StartupType;
                oSecurityScanResult.oSubTypes = oSubTypes;
                oSecurityScanResult.oSecScanType = oSecScanType;
                oSecurityScanResult.oBaseSections = oBaseSections;
                oSecurityScanResult.sItemLocation = string.Format(@"{0}\{1}", oStartupItem.DirPath, oStartupItem.FileName).ToLower();
                oSecurityScanResult.oScanSection = oScanSection;
                oSecurityScanResult.oSubScanSection = oSubScanSection;
                oSecurityScanResult.oScanItemType = oScanItemType;

                // The hash is computed from the lowercased location rather than from the entry's
                // original-case path.
                oSecurityScanResult.sItemMd5 = GetFileMd5Hash(oSecurityScanResult.sItemLocation);
                oSecurityScanResult.sDisplayLocation = string.Format(StringLoader.GetString("ThreatLocationFormat_Startup"), oStartupItem.DisplayName, oSecurityScanResult.sItemLocation);

                oSecurityScanResult.oStartupItem = oStartupItem;

                MalwareFound(nMalwareId, oSecurityScanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Store_StartupItem_ScanResult() ~ ", ex);
            }
            finally
            {
                oSecurityScanResult = null;
            }
        }

        /// <summary>
        /// Runs the Chrome steps (extensions, profile files, search provider) and then the Firefox
        /// steps in the same order, each group only when its flag is set. The stop flag is checked
        /// before each step, so a stop request skips every step not yet started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Browser_Security(Boolean bIsScan_InternetExplorer, Boolean bIsScan_GoogleChrome, Boolean bIsScan_Firefox)
        {
            try
            {
                if (bIsScan_GoogleChrome)
                {
                    if (bIsScanStop) return;
                    Scan_Chrome_Extension();

                    if (bIsScanStop) return;
                    Scan_Chrome_File();

                    if (bIsScanStop) return;
                    Scan_Chrome_Search();
                }

                if (bIsScan_Firefox)
                {
                    if (bIsScanStop) return;
                    Scan_Firefox_Extension();

                    if (bIsScanStop) return;
                    Scan_Firefox_File();

                    if (bIsScanStop) return;
                    Scan_Firefox_Search();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Browser_Security() ~ ", ex);
            }
        }

        /// <summary>
        /// Compares current browser search and start settings with the Browsers table, whose string
        /// keys select the browser. "IESetting" reads four Internet Explorer registry values,
        /// "ChromeSetting" reads Chrome's search value, "FFSetting" reads Firefox search values,
        /// and any other key is skipped. Matches are reported through
        /// Store_BrowserSetting_ScanResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Scan_Browser_Setting()
        {
            Action<string, List<cBrowserSettingsDetails>, string> ScanSettings;

            // Collect Ids from database
            Dictionary<string, List<cBrowserSettingsDetails>> dicBrowserSetting = null;

            try
            {
                if (bIsScanStop) return;

                // dicBrowserSetting starts as null and is filled by the load, so Count is read
                // only after a true result.
                if (oInstallUpdate.DeSerializeDataFromFile(ref dicBrowserSetting, cEnumsAll.eDatabaseUpdateTables.Browsers) && dicBrowserSetting.Count > 0)
                {
                    // This callback receives a registry or search value, the database entries for
                    // that browser and where the value was read: a file, or a registry value's
                    // path. Each entry whose bad data the value holds, ignoring case, is reported
                    // with that location and the value as the item found.
                    ScanSettings = (sDefaultSeacrh, lstBrowserSettingsDetails, sLocation) =>
                    {
                        // A missing or empty value is neither displayed nor matched.
                        if (string.IsNullOrEmpty(sDefaultSeacrh))
                            return;
                        // Every non-empty value is shown before matching, whether or not it
                        // matches.
                        DisplayScanedItem(sDefaultSeacrh);
                        // Matching is a case-insensitive substring test, and entries with no bad
                        // data are skipped so an empty pattern cannot match every value. For
                        // instance, value "MySearchBarHome" and bad data "SEARCHBAR" lower to
                        // "mysearchbarhome" and "searchbar", which match, so that entry is
                        // reported with its own malware id. Several entries can match one value,
                        // giving one report each.
                        lstBrowserSettingsDetails.Where(x => !string.IsNullOrEmpty(x.sBadData) && sDefaultSeacrh.ToLower().Contains(x.sBadData.ToLower())).ToList()
                            .ForEach(x => Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.BrowserSettings, cEnumsAll.eScanSection.BrowserSecurity, cEnumsAll.eDatabaseUpdateTables.Browsers, x.nMalwareId, new cBrowserSettings(sLocation, x) { sFoundItem = sDefaultSeacrh }));
                    };

                    dicBrowserSetting.All(oItem =>
                    {
                        if (oItem.Key == "IESetting")
                        {
                            // Each location is sIEMainKey followed by the value name, so each of
                            // the four values is reported under its own location.
                            ScanSettings(cRegistryHelper.GetRegistryString(RegistrySection.BrowserSettingIE, "Search Page"), oItem.Value, sIEMainKey + "Search Page");
                            ScanSettings(cRegistryHelper.GetRegistryString(RegistrySection.BrowserSettingIE, "SearchScope"), oItem.Value, sIEMainKey + "SearchScope");
                            ScanSettings(cRegistryHelper.GetRegistryString(RegistrySection.BrowserSettingIE, "Start Page"), oItem.Value, sIEMainKey + "Start Page");
                            ScanSettings(cRegistryHelper.GetRegistryString(RegistrySection.BrowserSettingIE, "Default_Search_URL"), oItem.Value, sIEMainKey + "Default_Search_URL");
                        }
                        else if (oItem.Key == "ChromeSetting")
                        {
                            string sPreferences;
                            // The out argument receives the preferences location used for the
                            // report; a null search value skips the check.
                            var sDefaultSeacrh = cChrome.GetChromeSearch(out sPreferences);

                            if (sDefaultSeacrh != null)
                            {
                                ScanSettings(sDefaultSeacrh, oItem.Value, sPreferences);
                            }
                        }
                        else if (oItem.Key == "FFSetting")
                        {
                            var oFireFox = new cFirefox();

                            // Firefox values are read only when Initialize(true) succeeds;
                            // otherwise this key produces no reports.
                            if (oFireFox.Initialize(true))
                            {
                                oFireFox.GetFirefoxSearch().ForEach(item =>
                                {
                                    // Independently of the table, any search value containing
                                    // "hp=", matched case-sensitively, is reported under the fixed
                                    // id 1527 together with the file it came from.
                                    if (item.data.Value.Contains("hp="))
                                    {
                                        Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Firefox, cEnumsAll.eDatabaseUpdateTables.Browsers, 1527, new cBrowserSettings() { sFilePath = item.file.FullName, sFoundItem = item.data.Value });
                                    }

                                    // The search values of the default profile are checked against
                                    // the settings entries too.
                                    if (item.bIsDefaultProfile) ScanSettings(item.data.Value, oItem.Value, item.file.FullName);
                                });
                            }
                        }
                        // Returning true keeps All going through every key of the table.
                        return true;
                    });
                }

                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Browsers_Setting() ~ ", ex);
            }
            finally
            {
                dicBrowserSetting = null;
            }
        }

        /// <summary>
        /// For each Chrome profile, the extensions listed by CrmScan.cMozillaExtensions are
        /// compared with the ChromeExtentions table. An extension is reported under the key of the
        /// first entry whose string list holds its id exactly, with the lowercased extension path
        /// as location and the id as the found item. The stop flag is read once, before the
        /// profiles are walked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Chrome_Extension()
        {
            Dictionary<int, List<string>> dicChromeExtension = null;
            List<string> lstDetectedList = null;

            try
            {
                dicChromeExtension = new Dictionary<int, List<string>>();
                lstDetectedList = new List<string>();

                if (oInstallUpdate.DeSerializeDataFromFile(ref dicChromeExtension, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions) && dicChromeExtension.Count > 0)
                {
                    if (bIsScanStop) return;

                    BelbeRio.JunkBase.JunkPrivacyLocs.ChromeProfiles.ForEach(sProfilePath =>
                    {
                        var oMozillaExtension = new CrmScan.cMozillaExtensions(sProfilePath);

                        oMozillaExtension.ExtensionList.ForEach(oMozillaExtensionItem =>
                        {
                            DisplayScanedItem(oMozillaExtensionItem.sFilePath);
                            dicChromeExtension.All(oItem =>
                            {
                                if (oItem.Value.Contains(oMozillaExtensionItem.sExtensionId))
                                {
                                    Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Chrome, cEnumsAll.eDatabaseUpdateTables.ChromeExtentions, oItem.Key, new cBrowserSettings { sFilePath = oMozillaExtensionItem.sFilePath.ToLower(), sFoundItem = oMozillaExtensionItem.sExtensionId });
                             // Returning false stops All at the first matching entry, so each
                             // extension is reported at most once per profile.
                             return false;
                         }
                         return true;
                     });
                 });
             });
                }

                lstDetectedList.Clear();
                dicChromeExtension.Clear();

                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Chrome_Extension() ~ ", ex);
            }
            finally
            {
                dicChromeExtension = null;
                lstDetectedList = null;
            }
        }

        /// <summary>
        /// For each Chrome profile, the first string of every ChromeFiles entry is joined to the
        /// profile path, and each resulting path that exists is reported under that entry's key. A
        /// stop request ends the current profile's pass. Each later profile then still displays its
        /// first candidate path before its own pass stops.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Chrome_File()
        {
            Dictionary<int, List<string>> dicChromeFile = null;
            List<string> lstDetectedList = null;

            try
            {
                dicChromeFile = new Dictionary<int, List<string>>();
                lstDetectedList = new List<string>();

                if (oInstallUpdate.DeSerializeDataFromFile(ref dicChromeFile, cEnumsAll.eDatabaseUpdateTables.ChromeFiles) && dicChromeFile.Count > 0)
                {
                    if (bIsScanStop) return;

                    BelbeRio.JunkBase.JunkPrivacyLocs.ChromeProfiles.ForEach(sProfilePath =>
                    {
                        dicChromeFile.All(oItem =>
                    {
                        // Entry strings are taken as relative to the profile folder; an entry with
                        // an empty string list throws, which is logged and ends the whole scan.
                        var sChromeFilePath = sProfilePath + @"\" + oItem.Value[0];
                        DisplayScanedItem(sChromeFilePath);

                        if (File.Exists(sChromeFilePath))
                        {
                            if (bIsScanStop) return false;

                            Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Chrome, cEnumsAll.eDatabaseUpdateTables.ChromeFiles, oItem.Key, new cBrowserSettings { sFilePath = sChromeFilePath.ToLower() });
                        }

                        if (bIsScanStop) return false;

                        return true;
                    });
                    });
                }

                lstDetectedList.Clear();
                dicChromeFile.Clear();

                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Chrome_Extension() ~ ", ex);
            }
            finally
            {
                dicChromeFile = null;
                lstDetectedList = null;
            }
        }

        /// <summary>
        /// Works like Scan_Chrome_Extension but over Firefox profiles and the FirefoxExtentions
        /// table. The found item is the extension's file name rather than its id. The path is
        /// passed on in its original case, and Store_BrowserSetting_ScanResult lowercases only the
        /// stored location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Firefox_Extension()
        {
            Dictionary<int, List<string>> dicFirefoxExtension = null;
            List<string> lstDetectedList = null;

            try
            {
                dicFirefoxExtension = new Dictionary<int, List<string>>();
                lstDetectedList = new List<string>();

                if (oInstallUpdate.DeSerializeDataFromFile(ref dicFirefoxExtension, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions) && dicFirefoxExtension.Count > 0)
                {
                    if (bIsScanStop) return;
                    BelbeRio.JunkBase.JunkPrivacyLocs.MozillaProfiles.ForEach(sProfilePath =>
                    {

                        var oMozillaExtension = new CrmScan.cMozillaExtensions(sProfilePath);

                        oMozillaExtension.ExtensionList.ForEach(oMozillaExtensionItem =>
                        {
                            DisplayScanedItem(oMozillaExtensionItem.sFilePath);
                            dicFirefoxExtension.All(oItem =>
                            {
                                if (oItem.Value.Contains(oMozillaExtensionItem.sExtensionId))
                                {
                                    Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Firefox, cEnumsAll.eDatabaseUpdateTables.FirefoxExtentions, oItem.Key, new cBrowserSettings { sFilePath = oMozillaExtensionItem.sFilePath, sFoundItem = Path.GetFileName(oMozillaExtensionItem.sFilePath) });

                                    // Stops at the first matching entry, so each extension is
                                    // reported at most once per profile.
                                    return false;
                                }

                                return true;
                            });
                        });
                    });
                }

                lstDetectedList.Clear();
                dicFirefoxExtension.Clear();

                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Firefox_Extension() ~ ", ex);
            }
            finally
            {
                dicFirefoxExtension = null;
                lstDetectedList = null;
            }
        }

        /// <summary>
        /// Works like Scan_Chrome_File but over Firefox profiles and the FirefoxFiles table, and it
        /// also records the entry's relative file name as the found item. Stopping behaves the same
        /// way: a stop ends the current profile's pass, and later profiles each display one path
        /// before stopping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Firefox_File()
        {
            Dictionary<int, List<string>> dicFirefoxFile = null;
            List<string> lstDetectedList = null;

            try
            {
                dicFirefoxFile = new Dictionary<int, List<string>>();
                lstDetectedList = new List<string>();

                if (oInstallUpdate.DeSerializeDataFromFile(ref dicFirefoxFile, cEnumsAll.eDatabaseUpdateTables.FirefoxFiles) && dicFirefoxFile.Count > 0)
                {
                    if (bIsScanStop) return;

                    BelbeRio.JunkBase.JunkPrivacyLocs.MozillaProfiles.ForEach(sProfilePath =>
                    {
                        dicFirefoxFile.All(oItem =>
                    {
                        // Example: profile folder "D:\Profiles\abc" and entry string "bad.js" give
                        // the candidate "D:\Profiles\abc\bad.js".
                        var sFirefoxFilePath = sProfilePath + @"\" + oItem.Value[0];
                        DisplayScanedItem(sFirefoxFilePath);

                        if (File.Exists(sFirefoxFilePath))
                        {
                            if (bIsScanStop) return false;

                            Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Firefox, cEnumsAll.eDatabaseUpdateTables.FirefoxFiles, oItem.Key, new cBrowserSettings { sFilePath = sFirefoxFilePath.ToLower(), sFoundItem = oItem.Value[0] });
                        }

                        if (bIsScanStop) return false;

                        return true;
                    });
                    });
                }

                lstDetectedList.Clear();
                dicFirefoxFile.Clear();

                MemoryManagement.FlushMemory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Firefox_File() ~ ", ex);
            }
            finally
            {
                dicFirefoxFile = null;
                lstDetectedList = null;
            }
        }

        /// <summary>
        /// Reads the "prepopulate_id" value from each Chrome profile's Web Data file, then checks
        /// every collected value against the ChromeSearch lists stored under keys 1, 3 and 5. The
        /// three checks run in that order and a later match overwrites an earlier one, so a value
        /// found under keys 1 and 5 is reported once, with id 5. Reports use the fixed label
        /// "Google Chrome" as location. A table without one of those keys throws, which is logged
        /// and ends the scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Chrome_Search()
        {
            Dictionary<int, List<string>> dicChromeSearch = null;
            List<string> lstChromeExtension = null;

            try
            {
                dicChromeSearch = new Dictionary<int, List<string>>();
                if (oInstallUpdate.DeSerializeDataFromFile(ref dicChromeSearch, cEnumsAll.eDatabaseUpdateTables.ChromeSearch) && dicChromeSearch.Count > 0)
                {
                    lstChromeExtension = new List<string>();
                    if (bIsScanStop) return;

                    BelbeRio.JunkBase.JunkPrivacyLocs.ChromeProfiles.ForEach(sProfilePath =>
                    {
                        // Progress shows each profile's Web Data path even when that file yields
                        // nothing.
                        DisplayScanedItem(sProfilePath + @"\Web Data");
                        var oChromeWebData = new cChromeWebData(sProfilePath + @"\Web Data");

                        // Profiles with no data, or with no "prepopulate_id" item, add nothing;
                        // only the first such item per profile is kept.
                        if (oChromeWebData.oGetData().Count > 0)
                        {
                            var sSearchData = oChromeWebData.oGetData().Where(item => item.data.ItemName == "prepopulate_id");

                            if (sSearchData.Count() > 0)
                            {
                                lstChromeExtension.Add(sSearchData.First().data.Value);
                            }
                        }

                        return;
                    });

                    if (lstChromeExtension.Count() > 0)
                    {
                        lstChromeExtension.ForEach(item =>
                        {
                            var sSearchItem = ""; var bIsFound = false; int nMalwareId = 0;

                            // bIsExistItem tests whether any listed string occurs inside the
                            // value, ignoring case.
                            if (bIsExistItem(dicChromeSearch[1], item))
                            {
                                sSearchItem = item; nMalwareId = 1; bIsFound = true;
                            }

                            if (bIsExistItem(dicChromeSearch[3], item))
                            {
                                sSearchItem = item; nMalwareId = 3; bIsFound = true;
                            }

                            if (bIsExistItem(dicChromeSearch[5], item))
                            {
                                sSearchItem = item; nMalwareId = 5; bIsFound = true;
                            }

                            if (bIsFound)
                            {
                                Store_ChromeSearch_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Chrome, cEnumsAll.eDatabaseUpdateTables.ChromeSearch, nMalwareId, "Google Chrome", sSearchItem);
                            }

                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Chrome_Search() ~ ", ex);
            }
            finally
            {
                dicChromeSearch = null;
                lstChromeExtension = null;
            }
        }

        /// <summary>
        /// Checks every search value of each Firefox profile against the list under key 1 of the
        /// FirefoxSearch table, and reports each match with id 1 and the file it was read from. One
        /// cFirefox instance serves all profiles. The stop flag is read once, before the profiles
        /// are walked. A table without key 1 throws, which is logged and ends the scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Scan_Firefox_Search()
        {
            Dictionary<int, List<string>> dicFirefoxSearch = null;
            cFirefox oFirefox = null;

            try
            {
                dicFirefoxSearch = new Dictionary<int, List<string>>();
                if (oInstallUpdate.DeSerializeDataFromFile(ref dicFirefoxSearch, cEnumsAll.eDatabaseUpdateTables.FirefoxSearch) && dicFirefoxSearch.Count > 0)
                {
                    List<string> lstFirefoxSearch = new List<string>();
                    if (bIsScanStop) return;

                    oFirefox = new cFirefox();

                    BelbeRio.JunkBase.JunkPrivacyLocs.MozillaProfiles.ForEach(sProfilePath =>
                    {
                        DisplayScanedItem(sProfilePath);
                        oFirefox.GetFirefoxSearch(sProfilePath).ForEach(item =>
                        {
                            if (bIsExistItem(dicFirefoxSearch[1], item.data.Value))
                            {
                                Store_BrowserSetting_ScanResult(eSubTypes.BrowserSetting, eSecScanType.BrowserSetting, eBaseSections.ScanForSafety, cEnumsAll.eScanItemType.File, cEnumsAll.eScanSection.Firefox, cEnumsAll.eDatabaseUpdateTables.FirefoxSearch, 1, new cBrowserSettings() { sFilePath = item.file.FullName, sFoundItem = item.data.Value });
                            }
                        });

                        return;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Scan_Firefox_Search() ~ ", ex);
            }
            finally
            {
                dicFirefoxSearch = null;
                oFirefox = null;
            }
        }

        /// <summary>
        /// Returns true when sSearchItem contains any string of lstData, ignoring case, and All
        /// stops at the first hit. An empty list gives false, and an empty string in the list
        /// matches every value. For example, "Startpage.Custom" checked against ["custom"] gives
        /// true. A null value or list entry throws before any hit, so the error is logged and false
        /// is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Boolean bIsExistItem(List<string> lstData, String sSearchItem)
        {
            bool bResult = false;

            try
            {
                lstData.All(item =>
                {
                    if (sSearchItem.ToLower().Contains(item.ToLower()))
                    {
                        bResult = true;
                        return false;
                    }

                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ bIsExistItem() ~ ", ex);
            }

            return bResult;
        }

        /// <summary>
        /// Builds a threat record for a Chrome search match with no file hash and no settings
        /// object attached. The location is the lowercased label, and the display text comes from
        /// the localized "ThreatLocationFormat_ChromeRegistrySearch" format with the label and the
        /// matched value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Store_ChromeSearch_ScanResult(eSubTypes oSubTypes, eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oSubScanSection, Int32 nMalwareId, String sLocation, String sSearchItem)
        {
            cSecurityScanResult oSecurityScanResult = null;

            try
            {
                oSecurityScanResult = new cSecurityScanResult();

                oSecurityScanResult.oSubTypes = oSubTypes; ;
                oSecurityScanResult.oSecScanType = oSecScanType;
                oSecurityScanResult.oBaseSections = oBaseSections;
                oSecurityScanResult.oScanSection = oScanSection;
                oSecurityScanResult.oScanItemType = oScanItemType;
                oSecurityScanResult.oSubScanSection = oSubScanSection;

                oSecurityScanResult.sItemLocation = sLocation.ToLower();
                oSecurityScanResult.sDisplayLocation = string.Format(StringLoader.GetString("ThreatLocationFormat_ChromeRegistrySearch"), sLocation, sSearchItem);

                MalwareFound(nMalwareId, oSecurityScanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ Store_ChromeSearch_ScanResult() ~ ", ex);
            }
            finally
            {
                oSecurityScanResult = null;
            }
        }

        /// <summary>
        /// Builds a threat record from a browser settings object: its sFilePath, lowercased, is the
        /// location, the MD5 is computed from it, and the unmodified path is the display location.
        /// The settings object, with its found item, goes with the record to MalwareFound. A null
        /// sFilePath throws, which is logged, and no threat is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Store_BrowserSetting_ScanResult(eSubTypes oSubTypes, eSecScanType oSecScanType, eBaseSections oBaseSections, cEnumsAll.eScanItemType oScanItemType, cEnumsAll.eScanSection oScanSection, cEnumsAll.eDatabaseUpdateTables oSubScanSection, Int32 nMalwareId, cBrowserSettings oBrowserSettings)
        {
            cSecurityScanResult oSecurityScanResult = null;

            try
            {
                oSecurityScanResult = new cSecurityScanResult();

                oSecurityScanResult.oSubTypes = oSubTypes;
                oSecurityScanResult.oSecScanType = oSecScanType;
                oSecurityScanResult.oBaseSections = oBaseSections;
                oSecurityScanResult.sItemLocation = oBrowserSettings.sFilePath.ToLower();
                oSecurityScanResult.oScanSection = oScanSection;
                oSecurityScanResult.oScanItemType = oScanItemType;
                oSecurityScanResult.oSubScanSection = oSubScanSection;

                oSecurityScanResult.sItemMd5 = GetFileMd5Hash(oBrowserSettings.sFilePath);
                oSecurityScanResult.sDisplayLocation = oBrowserSettings.sFilePath;

                oSecurityScanResult.oBrowserSettings = oBrowserSettings;

                MalwareFound(nMalwareId, oSecurityScanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSystemScanner ~ Store_BrowserSetting_ScanResult() ~ ", ex);
            }
            finally
            {
                oSecurityScanResult = null;
            }
        }

        /// <summary>
        /// Raises DisplayScanItem when a handler is attached; a handler's exception is logged
        /// instead of interrupting the scan that reported the item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DisplayScanedItem(String sScanItem)
        {
            try
            {
                if (DisplayScanItem != null)
                    DisplayScanItem(sScanItem);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ DisplayScanedItem() ~ ", ex);
            }
        }

        /// <summary>
        /// The single exit for every Store_* helper: it raises ThreatFound with the malware id and
        /// record when a handler is attached, and logs any exception the handler throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void MalwareFound(Int32 nMalwareId, cSecurityScanResult oSecurityScanResult)
        {
            try
            {
                if (ThreatFound != null)
                    ThreatFound(nMalwareId, oSecurityScanResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cFileSysteScanner ~ MalwareFound() ~ ", ex);
            }
        }
    }
}
