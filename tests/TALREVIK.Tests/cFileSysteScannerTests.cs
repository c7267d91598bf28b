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
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string IEMainKey = @"Software\Microsoft\Internet Explorer\Main";
        private readonly string sName = "TalrevikTest" + Guid.NewGuid().ToString("N");
        private readonly string[] arrCreatedKeys;
        private readonly object oStartPage;
        private readonly string sChrome;
        private readonly string sFirefox;
        private readonly cFileSysteScanner oScanner = new cFileSysteScanner();
        private readonly List<KeyValuePair<int, cSecurityScanResult>> lsThreats = new List<KeyValuePair<int, cSecurityScanResult>>();
        private readonly List<string> lsDisplayed = new List<string>();

        public cFileSysteScannerTests()
        {
            TestEnvironment.Init();
            arrCreatedKeys = new[] { TestEnvironment.FirstMissingKey(RunKey), TestEnvironment.FirstMissingKey(IEMainKey) };
            oStartPage = Registry.CurrentUser.OpenSubKey(IEMainKey)?.GetValue("Start Page");
            string sFolder = TestEnvironment.NewFolder();
            sChrome = Directory.CreateDirectory(Path.Combine(sFolder, "default")).FullName;
            sFirefox = Directory.CreateDirectory(Path.Combine(sFolder, "abc.default")).FullName;
            JunkPrivacyLocs.ChromeProfiles = new List<string> { sChrome };
            JunkPrivacyLocs.MozillaProfiles = new List<string> { sFirefox };
            oScanner.ThreatFound += (n, x) => lsThreats.Add(new KeyValuePair<int, cSecurityScanResult>(n, x));
            oScanner.DisplayScanItem += x => lsDisplayed.Add(x);
        }

        public void Dispose()
        {
            JunkPrivacyLocs.ChromeProfiles = null;
            JunkPrivacyLocs.MozillaProfiles = null;
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(RunKey, true))
            {
                oKey?.DeleteValue(sName, false);
            }
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(IEMainKey, true))
            {
                if (oStartPage == null)
                    oKey?.DeleteValue("Start Page", false);
                else
                    oKey.SetValue("Start Page", oStartPage);
            }
            foreach (string sKey in arrCreatedKeys.Where(x => x != null))
                Registry.CurrentUser.DeleteSubKeyTree(sKey, false);
        }

        // A database from the shipped schema with the rows given as table, id, data.
        private static void NewDatabase(params object[] arrRows)
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
            {
                for (int n = 0; n < arrRows.Length; n += 3)
                    TestEnvironment.Execute(oDb, "INSERT INTO " + arrRows[n] + " (Id, Data) VALUES (@p0, @p1)", arrRows[n + 1], arrRows[n + 2]);
            }
        }

        private static List<string> List(params string[] arrItems)
        {
            return arrItems.ToList();
        }

        private static string WriteFile(string sPath, string sText = "")
        {
            Directory.CreateDirectory(Path.GetDirectoryName(sPath));
            File.WriteAllText(sPath, sText);
            return sPath;
        }

        [Fact]
        public void AllStartupItemScanner_MarksAnEntryTheStartupSignaturesName_AndRaisesEachEntry()
        {
            NewDatabase("StartupTask", 4, List("EvilRunner"));
            cStartupItem oEvil = new cStartupItem { Name = "evilrunner", DirPath = sChrome };
            cStartupItem oClean = new cStartupItem { Name = "Updater", DirPath = sChrome };
            List<cStartupItem> lsScanned = new List<cStartupItem>();
            oScanner.StartupItemScanned += x => lsScanned.Add(x);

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
            string sTarget = WriteFile(Path.Combine(sChrome, "run.exe"));
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                oKey.SetValue(sName, sTarget);
            }
            NewDatabase("StartupTask", 4, List(sName));

            oScanner.Scan_StartupItems();

            KeyValuePair<int, cSecurityScanResult> oThreat = Assert.Single(lsThreats);
            Assert.Equal(4, oThreat.Key);
            Assert.Equal(sName, oThreat.Value.oStartupItem.Name);
            Assert.Contains(sChrome + @"\run.exe", lsDisplayed);
        }

        [Fact]
        public void Scan_SystemMemory_ReportsALoadedModuleByTheChecksumOfItsMd5()
        {
            string sModule = Process.GetCurrentProcess().MainModule.FileName.ToLower();
            string sMd5;
            using (MD5 oMd5 = MD5.Create())
                sMd5 = BitConverter.ToString(oMd5.ComputeHash(File.ReadAllBytes(sModule))).Replace("-", "").ToLower();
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
            NewDatabase("ChromeFiles", 5, List("evil.js"), "FirefoxFiles", 6, List("bad.js"),
                "ChromeExtentions", 7, List("badextensionid"), "FirefoxExtentions", 8, List("bad@addon"),
                "FirefoxSearch", 1, List("badsearch.example"), "ChromeSearch", 1, List("91"), "ChromeSearch", 3, List("93"), "ChromeSearch", 5, List("95"));
        }

        [Fact]
        public void Browser_Security_ReportsListedProfileFilesExtensionsAndSearch()
        {
            NewBrowserDatabase();
            WriteFile(sChrome + @"\evil.js");
            WriteFile(sFirefox + @"\bad.js");
            Directory.CreateDirectory(Path.Combine(sChrome, "Extensions", "badextensionid"));
            WriteFile(Path.Combine(sFirefox, "Extensions", "bad@addon.xpi"));
            WriteFile(Path.Combine(sFirefox, "prefs.js"), "user_pref(\"browser.search.defaulturl\", \"http://badsearch.example/?q=\");\n");
            using (SQLiteConnection oWebData = new SQLiteConnection("Data Source=" + sChrome + @"\Web Data"))
            {
                oWebData.Open();
                TestEnvironment.Execute(oWebData, "CREATE TABLE keywords (id INTEGER, prepopulate_id INTEGER); INSERT INTO keywords VALUES (1, 93)");
            }

            oScanner.Browser_Security(false, true, true);

            Assert.Equal(new[] { 7, 5, 3, 8, 6, 1 }, lsThreats.Select(x => x.Key));
            Assert.Equal((sChrome + @"\evil.js").ToLower(), lsThreats[1].Value.sItemLocation);
            Assert.Equal("google chrome", lsThreats[2].Value.sItemLocation);
            Assert.Equal("bad@addon.xpi", lsThreats[3].Value.oBrowserSettings.sFoundItem);
            Assert.Equal(Path.Combine(sFirefox, "prefs.js"), lsThreats[5].Value.sDisplayLocation);
            Assert.Contains(sFirefox + @"\bad.js", lsDisplayed);
        }

        [Fact]
        public void Browser_Security_OfCleanProfiles_ReportsNothing()
        {
            NewBrowserDatabase();
            WriteFile(sChrome + @"\good.js");
            Directory.CreateDirectory(Path.Combine(sChrome, "Extensions", "goodextensionid"));
            WriteFile(Path.Combine(sFirefox, "prefs.js"), "user_pref(\"browser.search.defaulturl\", \"http://search.example/?q=\");\n");

            oScanner.Browser_Security(false, true, true);

            Assert.Empty(lsThreats);
            Assert.NotEmpty(lsDisplayed);
        }

        [Fact]
        public void Scan_Browser_Setting_ReportsListedIEAndFirefoxHomePages_AndAFirefoxHomePageWithHp()
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(IEMainKey))
            {
                oKey.SetValue("Start Page", "http://www.hijacker.example/home");
            }
            WriteFile(Path.Combine(sFirefox, "prefs.js"), "user_pref(\"browser.startup.homepage\", \"http://start.example/?hp=1\");\n");
            NewDatabase("Browsers", 1, new Dictionary<string, List<string>>
            {
                { "IESetting", List("9$$#$$hijacker.example$$#$$about:blank") }, { "FFSetting", List("10$$#$$start.example$$#$$about:home") }
            });

            oScanner.Scan_Browser_Setting();

            Assert.Equal(new[] { 9, 1527, 10 }, lsThreats.Select(x => x.Key));
            Assert.Equal("about:blank", lsThreats[0].Value.oBrowserSettings.sGoodData);
            Assert.Equal(cEnumsAll.eScanSection.Firefox, lsThreats[1].Value.oScanSection);
        }
    }
}
