/*
 * Tests for cFileSysteScanner: each builds a security database of signature rows, plants matching
 * and non-matching items in fake browser profiles, registry run values, service keys or folders
 * named by environment variables, runs one scan method and checks the events. ThreatFound is
 * recorded as the signature row's id with the result, and DisplayScanItem as each path or value
 * shown during the scan, in order. The profile lists in JunkPrivacyLocs are static, so the
 * constructor points them at this instance's folders and Dispose clears them. Dispose also removes
 * run values and service keys and restores the IE start page and any environment variables
 * changed. Per the comments, paths are Windows-style under Mono, where a backslash is part of a
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BelbeRio.Base;
using BelbeRio.Base.SecScanner;
using BelbeRio.Base.StartupManager;
using BelbeRio.JunkBase;
using BelbeRio.Utility;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("Security database")]
    public class cFileSysteScannerTests : IDisposable
    {
        /// <summary>
        /// A unique name for the run values and service keys, so the cleanup in Dispose can find
        /// them.
        /// </summary>
        private readonly string sName = "TalrevikTest" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Set in the constructor after Init; calling it removes the run values written under
        /// sName.
        /// </summary>
        private readonly Action oDeleteRunValues;
        /// <summary>
        /// Runs as a field initializer, before the tests write the IE start page, so the value put
        /// back is the one from before.
        /// </summary>
        private readonly Action oRestoreStartPage = TestEnvironment.RestoreStartPageLater();
        private readonly string sChrome;
        private readonly string sFirefox;
        private readonly cFileSysteScanner oScanner = new cFileSysteScanner();
        private readonly List<KeyValuePair<int, cSecurityScanResult>> lsThreats = new List<KeyValuePair<int, cSecurityScanResult>>();
        private readonly List<string> lsDisplayed = new List<string>();
        /// <summary>
        /// Starts as a no-op; each variable change adds its restore with +=, and Dispose runs them
        /// in the order added.
        /// </summary>
        private Action oRestoreVariables = () => { };
        /// <summary>
        /// Null unless the services test records a key for Dispose to delete whole.
        /// </summary>
        private string sServicesKey;

        public cFileSysteScannerTests()
        {
            TestEnvironment.Init();
            oDeleteRunValues = TestEnvironment.DeleteRunValuesLater(sName);
            string sFolder = TestEnvironment.NewFolder();
            sChrome = Directory.CreateDirectory(Path.Combine(sFolder, "default")).FullName;
            sFirefox = Directory.CreateDirectory(Path.Combine(sFolder, "abc.default")).FullName;
            // The scanner takes Chrome and Firefox profiles from these lists, so both point only
            // into the fresh folder.
            JunkPrivacyLocs.ChromeProfiles = new List<string> { sChrome };
            JunkPrivacyLocs.MozillaProfiles = new List<string> { sFirefox };
            // Handlers only record, so assertions can check order and count.
            oScanner.ThreatFound += (n, x) => lsThreats.Add(new KeyValuePair<int, cSecurityScanResult>(n, x));
            oScanner.DisplayScanItem += x => lsDisplayed.Add(x);
        }

        public void Dispose()
        {
            JunkPrivacyLocs.ChromeProfiles = null;
            JunkPrivacyLocs.MozillaProfiles = null;
            oDeleteRunValues();
            oRestoreStartPage();
            foreach (string sService in new[] { sName, sName + "Other" })
                Registry.LocalMachine.DeleteSubKeyTree(cServiceController.SERVICES_KEY + @"\" + sService, false);
            if (sServicesKey != null)
                Registry.LocalMachine.DeleteSubKeyTree(sServicesKey, false);
            oRestoreVariables();
        }

        // A new folder as the value of the environment variable (a folder of the user's under
        // Mono), which Dispose sets back.
        private string SetFolder(string sVariable)
        {
            string sFolder = TestEnvironment.NewFolder();
            // The variable is set now, and its old value is put back in Dispose.
            oRestoreVariables += TestEnvironment.SetVariables(sVariable, sFolder);
            return sFolder;
        }

        /// <summary>
        /// Lower-case hex without separators; for example, bytes AB 01 give "AB-01", then "ab01".
        /// </summary>
        private static string Md5Of(string sFile)
        {
            using (MD5 oMd5 = MD5.Create())
                return BitConverter.ToString(oMd5.ComputeHash(File.ReadAllBytes(sFile))).Replace("-", "").ToLower();
        }

        // A database from the shipped schema with the rows given as table, id, data.
        private static void NewDatabase(params object[] arrRows)
        {
            // The scanner opens the database itself, so the connection is only needed to build it.
            TestEnvironment.NewSecurityDatabase(arrRows).Dispose();
        }

        private static List<string> List(params string[] arrItems)
        {
            return arrItems.ToList();
        }

        [Fact]
        public void AllStartupItemScanner_MarksAnEntryTheStartupSignaturesName_AndRaisesEachEntry()
        {
            // The signature "EvilRunner" must match "evilrunner", so the name match ignores case.
            NewDatabase("StartupTask", 4, List("EvilRunner"));
            cStartupItem oEvil = new cStartupItem { Name = "evilrunner", DirPath = sChrome };
            cStartupItem oClean = new cStartupItem { Name = "Updater", DirPath = sChrome };
            List<cStartupItem> lsScanned = new List<cStartupItem>();
            oScanner.StartupItemScanned += x => lsScanned.Add(x);

            // With false no StartupItemScanned event is raised; the default raises one per item in
            // input order.
            oScanner.AllStartupItemScanner(new List<cStartupItem> { oEvil, oClean }, false);
            Assert.Empty(lsScanned);
            oScanner.AllStartupItemScanner(new List<cStartupItem> { oEvil, oClean });

            Assert.Equal(new[] { oEvil, oClean }, lsScanned);
            Assert.Equal(eScanStatus.Infected, oEvil.ScanStatus);
            Assert.Equal(eScanStatus.Clean, oClean.ScanStatus);
        }

        [Fact]
        public void Scan_StartupItems_ReportsAListedRunValue()
        {
            string sTarget = TestEnvironment.WriteFile(Path.Combine(sChrome, "run.exe"));
            // A Run value named sName points at a file that exists in the profile folder.
            TestEnvironment.WriteRunValue(sName, sTarget);
            NewDatabase("StartupTask", 4, List(sName));

            oScanner.Scan_StartupItems();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(4, oThreat.Key);
            Assert.Equal(sName, oThreat.Value.oStartupItem.Name);
            // The target is shown with a backslash separator even under Mono.
            Assert.Contains(sChrome + @"\run.exe", lsDisplayed);
        }

        [Fact]
        public void Scan_SystemMemory_ReportsALoadedModuleByTheChecksumOfItsMd5()
        {
            // The running executable is always loaded, so the memory scan is sure to meet it; its
            // path is lower-cased to match the reported location.
            string sModule = Process.GetCurrentProcess().MainModule.FileName.ToLower();
            string sMd5 = Md5Of(sModule);
            // Md5Hash stores a checksum of the MD5 hex string, not the MD5 itself; the result
            // still carries the MD5.
            NewDatabase("Md5Hash", 3, new List<long> { sMd5.GetCrcInt64OfString() });

            oScanner.Scan_SystemMemory();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(3, oThreat.Key);
            Assert.Equal(sModule, oThreat.Value.sItemLocation);
            Assert.Equal(sMd5, oThreat.Value.sItemMd5);
            Assert.Equal(cEnumsAll.eDatabaseUpdateTables.Process, oThreat.Value.oSubScanSection);
            Assert.Contains(sModule, lsDisplayed);
        }

        // Chrome's and Firefox's listed files, extensions and search values in the test's profiles.
        private void NewBrowserDatabase()
        {
            // Rows given as table, id and data; the three ChromeSearch rows differ in id and
            // value, so the reported id shows which value matched the keywords table.
            NewDatabase("ChromeFiles", 5, List("evil.js"), "FirefoxFiles", 6, List("bad.js"),
                "ChromeExtentions", 7, List("badextensionid"), "FirefoxExtentions", 8, List("bad@addon"),
                "FirefoxSearch", 1, List("badsearch.example"), "ChromeSearch", 1, List("91"), "ChromeSearch", 3, List("93"), "ChromeSearch", 5, List("95"));
        }

        [Fact]
        public void Browser_Security_ReportsListedProfileFilesExtensionsAndSearch_AndNoOther()
        {
            NewBrowserDatabase();
            TestEnvironment.WriteFile(sChrome + @"\evil.js");
            TestEnvironment.WriteFile(sChrome + @"\good.js");
            TestEnvironment.WriteFile(sFirefox + @"\bad.js");
            Directory.CreateDirectory(Path.Combine(sChrome, "Extensions", "badextensionid"));
            Directory.CreateDirectory(Path.Combine(sChrome, "Extensions", "goodextensionid"));
            TestEnvironment.WriteFile(Path.Combine(sFirefox, "Extensions", "bad@addon.xpi"));
            // The default search URL is listed and reported; the order.1 URL is not listed and is
            // ignored.
            TestEnvironment.WriteFile(Path.Combine(sFirefox, "prefs.js"), "user_pref(\"browser.search.defaulturl\", \"http://badsearch.example/?q=\");\n"
                + "user_pref(\"browser.search.order.1\", \"http://search.example/?q=\");\n");
            // The profile's "Web Data" SQLite file gets a keywords row whose prepopulate_id is 93,
            // the value of ChromeSearch id 3.
            using (SQLiteConnection oWebData = new SQLiteConnection("Data Source=" + sChrome + @"\Web Data"))
            {
                oWebData.Open();
                TestEnvironment.Execute(oWebData, "CREATE TABLE keywords (id INTEGER, prepopulate_id INTEGER); INSERT INTO keywords VALUES (1, 93)");
            }

            oScanner.Browser_Security(false, true, true);

            // Chrome is scanned before Firefox, and within each browser extensions, files and
            // search come in that order; good.js and goodextensionid give nothing.
            Assert.Equal(new[] { 7, 5, 3, 8, 6, 1 }, lsThreats.Select(x => x.Key));
            // The file location is reported lower-cased, and a Chrome search hit is reported as
            // "google chrome".
            Assert.Equal((sChrome + @"\evil.js").ToLower(), lsThreats[1].Value.sItemLocation);
            Assert.Equal("google chrome", lsThreats[2].Value.sItemLocation);
            Assert.Equal("bad@addon.xpi", lsThreats[3].Value.oBrowserSettings.sFoundItem);
            Assert.Equal(Path.Combine(sFirefox, "prefs.js"), lsThreats[5].Value.sDisplayLocation);
            Assert.Contains(sFirefox + @"\bad.js", lsDisplayed);
        }

        [Fact]
        public void Scan_Browser_Setting_ReportsListedIEAndFirefoxHomePages_AndAFirefoxHomePageWithHp()
        {
            // Dispose puts back the start page saved by RestoreStartPageLater.
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(TestEnvironment.IEMainKey))
            {
                oKey.SetValue("Start Page", "http://www.hijacker.example/home");
            }
            TestEnvironment.WriteFile(Path.Combine(sFirefox, "prefs.js"), "user_pref(\"browser.startup.homepage\", \"http://start.example/?hp=1\");\n");
            // Each setting splits on "$$#$$": the first field is the reported id, the middle one
            // is matched against the home page, and the last is reported as sGoodData.
            NewDatabase("Browsers", 1, new Dictionary<string, List<string>>
            {
                { "IESetting", List("9$$#$$hijacker.example$$#$$about:blank") }, { "FFSetting", List("10$$#$$start.example$$#$$about:home") }
            });

            oScanner.Scan_Browser_Setting();

            // Between the IE hit (9) and the Firefox row hit (10) comes one Firefox-section result
            // with key 1527, for a home page carrying hp.
            Assert.Equal(new[] { 9, 1527, 10 }, lsThreats.Select(x => x.Key));
            Assert.Equal("about:blank", lsThreats[0].Value.oBrowserSettings.sGoodData);
            Assert.Equal(cEnumsAll.eScanSection.Firefox, lsThreats[1].Value.oScanSection);
        }

        [Fact]
        public void ScanDesktopIcon_ReportsTheDesktopFileThatFilesPathLists_AndNoOther()
        {
            string sDesktop = SetFolder("XDG_DESKTOP_DIR");
            string sEvil = TestEnvironment.WriteFile(Path.Combine(sDesktop, "Evil.lnk"));
            string sClean = TestEnvironment.WriteFile(Path.Combine(sDesktop, "clean.lnk"));
            // The path is given through the variable and in lower case, yet Evil.lnk is reported,
            // so the variable is expanded and the match ignores case.
            NewDatabase("FilesPath", 2, List("%XDG_DESKTOP_DIR%/evil.lnk"));

            oScanner.ScanDesktopIcon();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(2, oThreat.Key);
            Assert.Equal(sEvil, oThreat.Value.sDisplayLocation);
            // Both files are shown; order is not fixed, so both sides are sorted.
            Assert.Equal(new[] { sEvil, sClean }.OrderBy(x => x), lsDisplayed.OrderBy(x => x));
        }

        [Fact]
        public void ScanBrowserSettings_ReportsListedHomePagesExtensionsAndFiles_AndNoOther()
        {
            // Firefox's folders under Mono, where a backslash is part of a name: the check finds
            // "<AppData>\Mozilla", then reads "Mozilla\Firefox\" and "Mozilla\Firefox\Profiles".
            string sAppData = SetFolder("XDG_CONFIG_HOME");
            // Only this folder with a backslash name makes the Firefox check pass, so both reading
            // paths below are built under it.
            Directory.CreateDirectory(sAppData + @"\Mozilla");
            string sHomePage = "user_pref(\"browser.startup.homepage\", \"http://evil-home.example/start\");\n";
            TestEnvironment.WriteFile(Path.Combine(sAppData, @"Mozilla\Firefox\", "abc.default", "prefs.js"), sHomePage);
            string sPrefs = TestEnvironment.WriteFile(Path.Combine(sAppData, @"Mozilla\Firefox\Profiles", "abc.default", "prefs.js"), sHomePage);
            // The xyz profile's home page has no "evil-home" and gives nothing.
            TestEnvironment.WriteFile(Path.Combine(sAppData, @"Mozilla\Firefox\Profiles", "xyz.default", "prefs.js"), sHomePage.Replace("evil-home", "home"));
            // The Chrome home page is reported, while its startup URL contains no listed URL and
            // is only shown.
            TestEnvironment.WriteFile(sAppData + @"\Google/Chrome/Default/Preferences", "{\"homepage\": \"http://evil-home.example/chrome\", \"session\": {\"startup_urls\": [\"http://home.example/\"]}}");
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(TestEnvironment.IEMainKey))
            {
                oKey.SetValue("Start Page", "http://www.evil-home.example/ie");
            }
            // One listed extension yields two results: its folder, then its manifest.
            string sExtension = TestEnvironment.WriteFile(sChrome + @"\extensions\badextensionid/manifest.json");
            TestEnvironment.WriteFile(sChrome + @"\extensions\goodextensionid/manifest.json");
            TestEnvironment.WriteFile(sFirefox + @"\bad.js");
            // The URL signature is upper-cased, so home page matching ignores case.
            NewDatabase("URLS", 2, List("EVIL-HOME.example"), "FirefoxSearch", 1, List("evil-home.example"), "ChromeExtentions", 7, List("badextensionid"),
                "FirefoxFiles", 8, List("bad.js"));

            oScanner.ScanBrowserSettings();

            // Three URL hits (Firefox, Chrome, IE), then two for the extension, one Firefox file,
            // and finally the search hit on the Profiles prefs file.
            Assert.Equal(new[] { 2, 2, 2, 7, 7, 8, 1 }, lsThreats.Select(x => x.Key));
            Assert.Equal(new[] { "http://evil-home.example/start", "http://evil-home.example/chrome", "http://www.evil-home.example/ie" },
                lsThreats.Take(3).Select(x => x.Value.oBrowserSettings.sFoundItem));
            Assert.Equal(cEnumsAll.eScanItemType.BrowserFix, lsThreats[2].Value.oScanItemType);
            Assert.Equal(Path.GetDirectoryName(sExtension), lsThreats[3].Value.sItemLocation);
            Assert.Equal(sExtension, lsThreats[4].Value.sItemLocation);
            Assert.Equal(cEnumsAll.eDatabaseUpdateTables.FirefoxFiles, lsThreats[5].Value.oSubScanSection);
            Assert.Equal(sPrefs.ToLower(), lsThreats[6].Value.sItemLocation);
            Assert.Contains("http://home.example/", lsDisplayed);
        }

        [Fact]
        public void ScanBrowserSettings_WithoutAFirefoxFolder_StillChecksChrome()
        {
            string sAppData = SetFolder("XDG_CONFIG_HOME");
            Directory.CreateDirectory(sAppData + @"\Mozilla");
            // No Firefox profile folders exist, and the scan must still go on to Chrome.
            TestEnvironment.WriteFile(sAppData + @"\Google/Chrome/Default/Preferences", "{\"homepage\": \"http://evil-home.example/chrome\"}");
            NewDatabase("URLS", 2, List("evil-home.example"));

            oScanner.ScanBrowserSettings();

            Assert.Equal("http://evil-home.example/chrome", lsThreats.First().Value.oBrowserSettings.sFoundItem);
        }

        [Fact]
        public void ScanStartupEntries_ReportsAnEntryTheStartupSignaturesName()
        {
            string sTarget = TestEnvironment.WriteFile(Path.Combine(sChrome, "run.exe"));
            TestEnvironment.WriteRunValue(sName, sTarget);
            // The signature is upper-cased while the Run value uses sName, so this match ignores
            // case too.
            NewDatabase("StartupTask", 4, List(sName.ToUpper()));

            oScanner.ScanStartupEntries();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(4, oThreat.Key);
            Assert.Equal(sName, oThreat.Value.oStartupItem.Name);
        }

        [Fact]
        public void ScanMaliciousServices_ReportsARegisteredServiceTheSignaturesName_AndNoOther()
        {
            // The key this returns is deleted whole in Dispose, next to the two service keys.
            sServicesKey = TestEnvironment.FirstMissingKey(cServiceController.SERVICES_KEY, Registry.LocalMachine);
            string sImage = TestEnvironment.WriteFile(Path.Combine(sChrome, "service.exe"));
            // Both services point at the same image, and only sName is in the signature table, so
            // sName + "Other" must be shown but not reported.
            foreach (string sService in new[] { sName, sName + "Other" })
            {
                using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(cServiceController.SERVICES_KEY + @"\" + sService))
                {
                    oKey.SetValue("Type", 16);
                    oKey.SetValue("ImagePath", sImage);
                }
            }
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
                TestEnvironment.Execute(oDb, "INSERT INTO Services VALUES (@p0, 6, @p1)", sName, List(sName));

            oScanner.ScanMaliciousServices();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(6, oThreat.Key);
            Assert.Equal(sName, oThreat.Value.oServiceItem.sServiceName, ignoreCase: true);
            Assert.Contains((sName + "Other").ToLower(), lsDisplayed.Select(x => x.ToLower()));
        }

        [Fact]
        public void ScanThreatFiles_ReportsAProfileFileWhoseMd5ChecksumIsListed_AndNoOther()
        {
            // The threat file scan walks the folder named by USERPROFILE.
            string sProfile = SetFolder("USERPROFILE");
            string sEvil = TestEnvironment.WriteFile(Path.Combine(sProfile, "evil.bin"), "MZ evil");
            string sClean = TestEnvironment.WriteFile(Path.Combine(sProfile, "clean.bin"), "MZ clean");
            // The checksum of evil.bin's MD5 is listed; clean.bin differs in content and is only
            // shown.
            NewDatabase("Md5Hash", 9, new List<long> { Md5Of(sEvil).GetCrcInt64OfString() });

            oScanner.ScanThreatFiles();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(9, oThreat.Key);
            Assert.Equal(sEvil, oThreat.Value.sItemLocation);
            Assert.Equal(Md5Of(sEvil), oThreat.Value.sItemMd5);
            Assert.Contains(sClean, lsDisplayed);
        }

        [Fact]
        public void ScanThreatFiles_SkipsAProfileUnderTheSystemDrivesTempFolderOrAMicrosoftSharedFolder()
        {
            // Windows paths, each one folder name under Mono.
            string sFolder = TestEnvironment.NewFolder();
            // USERPROFILE is registered for restore here, so the direct sets in the loop are
            // undone in Dispose too.
            oRestoreVariables += TestEnvironment.SetVariables("SYSTEMDRIVE", Path.Combine(sFolder, "c:"), "USERPROFILE", null);
            // The listed checksum comes from a copy outside both profiles, so only the skip rule
            // keeps the copies below from being reported.
            NewDatabase("Md5Hash", 9, new List<long> { Md5Of(TestEnvironment.WriteFile(Path.Combine(sFolder, "evil.bin"), "MZ evil")).GetCrcInt64OfString() });

            foreach (string sProfile in new[] { @"c:\temp\user", @"c:\program files\common files\microsoft shared\user" })
            {
                Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(sFolder, sProfile));
                TestEnvironment.WriteFile(Path.Combine(sFolder, sProfile, "evil.bin"), "MZ evil");
                oScanner.ScanThreatFiles();
            }

            // Both profiles hold a listed file, so no result means both were skipped.
            Assert.Empty(lsThreats);
        }

        [Fact]
        public void ScanMaliciousHostFiles_ReportsAHostsFileWithAKnownBadChecksum_AndNoOther()
        {
            // Hosts files under the temporary folder, one of the search folders.
            string sFolder = TestEnvironment.NewFolder();
            string sBad = TestEnvironment.WriteFile(Path.Combine(sFolder, "hosts"), "127.0.0.1 bank.example\n");
            string sGood = TestEnvironment.WriteFile(Path.Combine(sFolder, "hosts.good"), "127.0.0.1 localhost\n");
            // The CRC-32 of the hex dump "31 32 37 ... 0A" of the bad file.
            NewDatabase("HostFiles", 1, List(sBad.Substring(Path.GetTempPath().Length), sGood.Substring(Path.GetTempPath().Length)),
                "Md5Hash", 12, new List<long> { 2449793822 });

            oScanner.ScanMaliciousHostFiles();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            // The result takes the Md5Hash row's id, 12, not the HostFiles id.
            Assert.Equal(12, oThreat.Key);
            Assert.Equal(sBad, oThreat.Value.sItemLocation);
            Assert.Contains(sGood, lsDisplayed);
        }
    }
}
