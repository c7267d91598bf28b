/*
 * Drives MainWindowViewModel's Scan and Clean directly on the test thread, against a security
 * database that each test builds. Each test plants findings, scans, asserts on the rows, cleans,
 * and then asserts on what was removed or set back. Dispose undoes everything the constructor and
 * the tests planted. Rows are read by their DetectedItem text, and a test picks the rows to clean
 * by that text too. The last test reads /proc and runs ls, ln and /bin/sleep, so it needs a
 * Linux-like system.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.JunkBase;
using BelbeRio.Utility;
using Microsoft.Win32;
using TALREVIK.Model.UC;
using TALREVIK.ViewModel.FRMS;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The main window's scan over a temporary user tree (TestEnvironment.NewUserTree) that
    /// holds one privacy trace, a Firefox session file, a registry value that the security
    /// database lists, and what a test plants for the file-system scanner's checks. The temporary-files section is off: it would scan the machine's own.
    /// </summary>
    [Collection("Security database")]
    public class MainWindowViewModelTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each test instance, so no two runs share the registry key
        /// Software\&lt;sName&gt; or the Run value of that name.
        /// </summary>
        private readonly string sName = "TalrevikTest" + Guid.NewGuid().ToString("N");
        private readonly Action oRestoreUserTree;
        private readonly Action oDeleteRunValues;
        private readonly string sProfile;
        private readonly string sSessionFile;
        private readonly string sRegistryRow;
        /// <summary>
        /// Created by a field initializer, so it is taken before the constructor or a test changes
        /// Internet Explorer's start page.
        /// </summary>
        private readonly Action oRestoreStartPage = TestEnvironment.RestoreStartPageLater();
        private readonly MainWindowViewModel oViewModel = new MainWindowViewModel();
        /// <summary>
        /// Set only by the last test; Dispose kills the process if it is still running.
        /// </summary>
        private Process oProcess;

        public MainWindowViewModelTests()
        {
            TestEnvironment.Init();
            sProfile = TestEnvironment.NewUserTree(out oRestoreUserTree);
            oDeleteRunValues = TestEnvironment.DeleteRunValuesLater(sName);
            string sFirefox = Directory.CreateDirectory(Path.Combine(sProfile, "AppData", "Roaming", @"Mozilla\Firefox\Profiles", "abc.default")).FullName;
            sSessionFile = Path.Combine(sFirefox, "sessionstore.js");
            File.WriteAllText(sSessionFile, "{}");

            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(@"Software\" + sName))
            {
                oKey.SetValue("Updater", "x");
            }
            // The text that DetectedItemOf builds for a registry finding as Root\Key Value, for
            // example HKEY_CURRENT_USER\Software\TalrevikTest<guid> Updater.
            sRegistryRow = @"HKEY_CURRENT_USER\Software\" + sName + " Updater";
            oViewModel.oJunkPrivacyScanner.Disk_TempFiles = false;
        }

        public void Dispose()
        {
            // The false argument means a key that is already gone raises no error.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + sName, false);
            oDeleteRunValues();
            oRestoreUserTree();
            // Reset so that the next test does not scan the last test's temporary profiles.
            JunkPrivacyLocs.ChromeProfiles = null;
            JunkPrivacyLocs.MozillaProfiles = null;
            oRestoreStartPage();
            if (oProcess != null && !oProcess.HasExited)
                oProcess.Kill();
        }

        // Scans with a database that lists the registry value and the rows given as table, id, data.
        private void Scan(params object[] arrRows)
        {
            // The connection is disposed before the scan, once the softwares row sName|Updater is
            // in, which lists the planted registry value.
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase(arrRows))
                TestEnvironment.Execute(oDb, "INSERT INTO softwares VALUES (@p0)", sName + "|Updater");
            // Runs synchronously; the worker is never started and is only passed on to the
            // scanners, which bypasses StartScan's busy check.
            oViewModel.Scan(new BackgroundWorker());
        }

        private List<string> Rows()
        {
            // Reads the filtered LsScanResult, so the result follows the current search text.
            return oViewModel.oScanResultViewModel.LsScanResult.Select(x => x.DetectedItem).ToList();
        }

        private void Clean(string sRow)
        {
            // Calls Clean directly, which skips StartClean's busy check and its change of screen.
            oViewModel.Clean(oViewModel.oScanResultViewModel.LsScanResult.Where(x => x.DetectedItem == sRow).ToList());
        }

        [Fact]
        public void Scan_ListsARowPerFinding_AndTheSearchKeepsTheRowsThatHoldItsText()
        {
            Scan();

            // The order follows the scan: the security scan's registry row comes first, then the
            // junk and privacy scan's session file.
            Assert.Equal(new[] { sRegistryRow, sSessionFile }, Rows());
            Assert.Contains(sSessionFile, oViewModel.LsScanItems);
            Assert.Equal(cEnumsAll.eMainScreen.ScanResult, oViewModel.oLeftMenuMainScreen);

            // Filter matches DetectedItem plus ScanPhase ignoring case, so UPDATER keeps only the
            // registry row.
            oViewModel.SearchScanResult("UPDATER");
            Assert.Equal(new[] { sRegistryRow }, Rows());

            oViewModel.SearchScanResult("");
            Assert.Equal(new[] { sRegistryRow, sSessionFile }, Rows());
        }

        [Fact]
        public void Clean_RemovesTheSelectedFindingAndItsRow_AndKeepsTheOther()
        {
            Scan();

            Clean(sRegistryRow);

            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(@"Software\" + sName))
            {
                // Clean removed the value but kept the key, which OpenSubKey still finds.
                Assert.Null(oKey.GetValue("Updater"));
            }
            Assert.True(File.Exists(sSessionFile));
            Assert.Equal(new[] { sSessionFile }, Rows());
            // Clean clears LsScanItems and then lists only the rows it cleaned.
            Assert.Equal(new[] { sRegistryRow }, oViewModel.LsScanItems);
        }

        [Fact]
        public void FileSystemFindings_AreListedOnceWhenTwoChecksReportThem_AndCleanedByTheSecurityScanner()
        {
            string sEvil = Path.Combine(sProfile, "evil.bin");
            File.WriteAllText(sEvil, "MZ evil");
            TestEnvironment.WriteRunValue(sName, sEvil);

            // Both startup checks of the file-system scanner report the Run value, as does the
            // security scanner's own startup section, which names it by itself: one row.
            Scan("Md5Hash", 9, new List<long> { ControlExtensions.GetCrcInt64OfFile(sEvil) }, "StartupTask", 4, new List<string> { sName });
            // The Run value gives one row, because ItemOf compares startup findings by type,
            // startup type and name. The checksum hit on evil.bin becomes a Files finding, shown
            // by its path.
            Assert.Equal(new[] { sRegistryRow, sName, sSessionFile, sEvil }, Rows());

            Clean(sEvil);

            // Because the checksum hit is mapped to Files, the security scanner's
            // CleanFoundMalwares deletes the file.
            Assert.False(File.Exists(sEvil));
            Assert.Equal(new[] { sRegistryRow, sName, sSessionFile }, Rows());
        }

        // The files that this process holds open.
        private static string OpenFiles()
        {
            // Lists /proc/<pid>/fd, whose link targets name each file this process holds open.
            ProcessStartInfo oInfo = new ProcessStartInfo("ls", "-l /proc/" + Process.GetCurrentProcess().Id + "/fd") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process oList = Process.Start(oInfo))
                return oList.StandardOutput.ReadToEnd();
        }

        // The scanners lower-case the paths they report, which Windows matches ignoring case: the
        // profile's "Extensions" folder is a link to "extensions", so that both names hold.
        private static void LinkExtensions(string sProfile)
        {
            Directory.CreateDirectory(Path.Combine(sProfile, "extensions"));
            // ln resolves the relative target from the link's own folder, so Extensions points at
            // the sibling folder extensions.
            Process.Start("ln", "-s extensions " + Path.Combine(sProfile, "Extensions")).WaitForExit();
        }

        [Fact]
        public void Clean_RemovesOrSetsBackEachKindOfFileSystemFinding_SoThatARescanFindsNone()
        {
            // The security checks' profiles are in lower case, as they lower-case the paths they
            // build; under Mono a backslash is part of a name, so a Windows sub-path is one name.
            string sChrome = Directory.CreateDirectory(Path.Combine(TestEnvironment.NewFolder(), "default")).FullName;
            string sFirefox = Directory.CreateDirectory(Path.Combine(TestEnvironment.NewFolder(), "abc.default")).FullName;
            // The scanners check these profiles; Dispose sets both lists back to null.
            JunkPrivacyLocs.ChromeProfiles = new List<string> { sChrome };
            JunkPrivacyLocs.MozillaProfiles = new List<string> { sFirefox };
            LinkExtensions(sChrome);
            LinkExtensions(sFirefox);
            string sRoaming = Path.Combine(sProfile, "AppData", "Roaming");
            Directory.CreateDirectory(sRoaming + @"\Mozilla");

            // A running process whose checksum is listed.
            string sProgram = Path.Combine(TestEnvironment.NewFolder(), "evilproc");
            File.Copy("/bin/sleep", sProgram);
            // Bytes of its own, so that no other program that runs sleep has its checksum.
            File.AppendAllText(sProgram, sProgram);
            // The 60-second sleep keeps the process running through the scan and the clean.
            oProcess = Process.Start(sProgram, "60");
            // Browser_Security's and ScanBrowserSettings' extensions and files.
            string[] arrRemoved =
            {
                sProgram, Path.GetDirectoryName(TestEnvironment.WriteFile(Path.Combine(sChrome, "Extensions", "badextensionid", "manifest.json"))),
                Path.GetDirectoryName(TestEnvironment.WriteFile(sChrome + @"\extensions\badextensionid/manifest.json")), TestEnvironment.WriteFile(sChrome + @"\evil.js"),
                TestEnvironment.WriteFile(Path.Combine(sFirefox, "Extensions", "bad@addon.xpi")), Path.GetDirectoryName(TestEnvironment.WriteFile(sFirefox + @"\extensions\bad@addon/install.rdf")), TestEnvironment.WriteFile(sFirefox + @"\bad.js")
            };
            // Hijacked pages: Chrome's search and home page, Firefox's search, home page and
            // search engine, and Internet Explorer's start page.
            string sChromeSearch = TestEnvironment.WriteFile(Path.Combine(sChrome, "Preferences"), "{\"default_search_provider\": {\"search_url\": \"http://evil-search.example/?q={searchTerms}\"}}");
            string sChromeHome = TestEnvironment.WriteFile(Path.Combine(sProfile, "AppData", @"Local\Google", "Default", "Preferences"), "{\"homepage\": \"http://evil-home.example/chrome\"}");
            string sFirefoxSearch = TestEnvironment.WriteFile(Path.Combine(sFirefox, "prefs.js"), "user_pref(\"browser.search.defaulturl\", \"http://badsearch.example/?q=\");\n");
            string sFirefoxHome = TestEnvironment.WriteFile(Path.Combine(sRoaming, @"Mozilla\Firefox\", "abc.default", "prefs.js"), "user_pref(\"browser.startup.homepage\", \"http://evil-home.example/start\");\n");
            string sFirefoxEngine = TestEnvironment.WriteFile(Path.Combine(sRoaming, @"Mozilla\Firefox\", "abc.default", "search.json.mozlz4"), "\"template\": \"http://evil-home.example/find\"\n");
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(TestEnvironment.IEMainKey))
            {
                oKey.SetValue("Start Page", "http://www.evil-home.example/ie");
            }
            // A Chrome cookie database, which the junk scan counts.
            string sCookies = Path.Combine(sProfile, "AppData", @"Local\Google\Chrome\User Data\Default", "Cookies");
            Directory.CreateDirectory(Path.GetDirectoryName(sCookies));
            // Only the table is created; the scan must read the file and then close it, which the
            // OpenFiles assertion checks.
            using (SQLiteConnection oCookies = new SQLiteConnection("Data Source=" + sCookies))
            {
                oCookies.Open();
                TestEnvironment.Execute(oCookies, "CREATE TABLE cookies (baseDomain TEXT, expiry INTEGER)");
            }
            // Firefox's history, with a listed non-web address beside a plain page.
            string sHistory = Path.Combine(sRoaming, @"Mozilla\Firefox\", "abc.default", "places.sqlite");
            using (SQLiteConnection oHistory = new SQLiteConnection("Data Source=" + sHistory))
            {
                oHistory.Open();
                TestEnvironment.Execute(oHistory, "CREATE TABLE moz_places (url TEXT, title TEXT, visit_count INTEGER)");
                // The ftp address is listed in the URLS row below, so only that history row should
                // go and the mozilla.org row should stay.
                TestEnvironment.Execute(oHistory, "INSERT INTO moz_places VALUES ('ftp://histevil-hijack.example/', 'a', 3), ('https://www.mozilla.org/', 'b', 5)");
            }
            // Triples of table, id and data for NewSecurityDatabase; the same rows serve both
            // scans.
            object[] arrRows =
            {
                "Md5Hash", 9, new List<long> { ControlExtensions.GetCrcInt64OfFile(sProgram) },
                "ChromeExtentions", 7, new List<string> { "badextensionid" }, "ChromeFiles", 5, new List<string> { "evil.js" },
                "FirefoxExtentions", 8, new List<string> { "bad@addon" }, "FirefoxFiles", 6, new List<string> { "bad.js" },
                "FirefoxSearch", 1, new List<string> { "badsearch.example" }, "URLS", 2, new List<string> { "evil-home.example", "histevil-hijack.example" },
                "Browsers", 1, new Dictionary<string, List<string>> { { "ChromeSetting", new List<string> { "11$$#$$evil-search.example$$#$$http://search.example/?q={searchTerms}" } } }
            };

            Scan(arrRows);
            Assert.DoesNotContain(sCookies, OpenFiles());
            // Cleans every shown row at once, so Clean's split between security findings and junk
            // findings handles each kind.
            oViewModel.Clean(oViewModel.oScanResultViewModel.LsScanResult.ToList());

            Assert.Empty(Rows());
            Assert.DoesNotContain(arrRemoved, x => File.Exists(x) || Directory.Exists(x));
            // Chrome's search URL is replaced with another address, while the pages checked next
            // have their hijacked values blanked.
            Assert.Equal("{\"default_search_provider\": {\"search_url\": \"http://search.example/?q={searchTerms}\"}}", File.ReadAllText(sChromeSearch));
            Assert.Equal(new[] { "{\"homepage\": \"\"}", "user_pref(\"browser.search.defaulturl\", \"\");\n", "user_pref(\"browser.startup.homepage\", \"\");\n", "\"template\": \"\"\n" },
                new[] { sChromeHome, sFirefoxSearch, sFirefoxHome, sFirefoxEngine }.Select(File.ReadAllText));
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(TestEnvironment.IEMainKey))
            {
                // The Internet Explorer start page now holds the security scanner's replacement
                // value.
                Assert.Equal(oViewModel.oSecurityScanner.DEFAULT_VALUEDATE_TOREPLACE, oKey.GetValue("Start Page"));
            }
            using (SQLiteConnection oHistory = new SQLiteConnection("Data Source=" + sHistory))
            using (SQLiteCommand oCommand = new SQLiteCommand("SELECT group_concat(url) FROM moz_places", oHistory))
            {
                oHistory.Open();
                // group_concat joins every remaining url, so getting only mozilla.org back means
                // the listed ftp row alone was deleted.
                Assert.Equal("https://www.mozilla.org/", oCommand.ExecuteScalar());
            }

            // A rescan with the same database finds nothing, so each finding was removed or set
            // back and not only dropped from the list.
            Scan(arrRows);
            Assert.Empty(Rows());
        }
    }
}
