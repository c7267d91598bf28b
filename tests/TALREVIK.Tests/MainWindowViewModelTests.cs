using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Utility;
using Microsoft.Win32;
using TALREVIK.Model.UC;
using TALREVIK.ViewModel.FRMS;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The main window's scan over a temporary user tree (TestEnvironment.NewUserTree) that
    /// holds one privacy trace, a Firefox session file, and a registry value that the security
    /// database lists. The temporary-files section is off: it would scan the machine's own.
    /// </summary>
    [Collection("Security database")]
    public class MainWindowViewModelTests : IDisposable
    {
        private readonly string sName = "TalrevikTest" + Guid.NewGuid().ToString("N");
        private readonly Action oRestoreUserTree;
        private readonly Action oDeleteRunValues;
        private readonly string sProfile;
        private readonly string sSessionFile;
        private readonly string sRegistryRow;
        private readonly MainWindowViewModel oViewModel = new MainWindowViewModel();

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
            sRegistryRow = @"HKEY_CURRENT_USER\Software\" + sName + " Updater";
            oViewModel.oJunkPrivacyScanner.Disk_TempFiles = false;
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + sName, false);
            oDeleteRunValues();
            oRestoreUserTree();
        }

        // Scans with a database that lists the registry value and the rows given as table, id, data.
        private void Scan(params object[] arrRows)
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase(arrRows))
                TestEnvironment.Execute(oDb, "INSERT INTO softwares VALUES (@p0)", sName + "|Updater");
            oViewModel.Scan(new BackgroundWorker());
        }

        private List<string> Rows()
        {
            return oViewModel.oScanResultViewModel.LsScanResult.Select(x => x.DetectedItem).ToList();
        }

        private void Clean(string sRow)
        {
            oViewModel.Clean(oViewModel.oScanResultViewModel.LsScanResult.Where(x => x.DetectedItem == sRow).ToList());
        }

        [Fact]
        public void Scan_ListsARowPerFinding_AndTheSearchKeepsTheRowsThatHoldItsText()
        {
            Scan();

            Assert.Equal(new[] { sRegistryRow, sSessionFile }, Rows());
            Assert.Contains(sSessionFile, oViewModel.LsScanItems);
            Assert.Equal(cEnumsAll.eMainScreen.ScanResult, oViewModel.oLeftMenuMainScreen);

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
                Assert.Null(oKey.GetValue("Updater"));
            }
            Assert.True(File.Exists(sSessionFile));
            Assert.Equal(new[] { sSessionFile }, Rows());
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
            Assert.Equal(new[] { sRegistryRow, sName, sSessionFile, sEvil }, Rows());

            Clean(sEvil);

            Assert.False(File.Exists(sEvil));
            Assert.Equal(new[] { sRegistryRow, sName, sSessionFile }, Rows());
        }
    }
}
