/*
 * Runs SecurityScanner end to end against real targets. Each test writes a new security database
 * listing one target and creates that file, registry key, value or Run entry. It then scans with
 * only the matching section on, cleans, and checks both the Cleaned flag and that the target is
 * gone. Registry names come from sName, which is unique per test, and Dispose deletes each key and
 * value the tests may have written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.SecBase;
using BelbeRio.Settings;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another; NewSecurityDatabase deletes the
    /// files in the database folder, so tests that share it must not overlap.
    /// </summary>
    [Collection("Security database")]
    public class SecurityScannerTests : IDisposable
    {
        /// <summary>
        /// The 32 hex digits after the prefix keep these key and value names apart from real
        /// entries and from other runs.
        /// </summary>
        private readonly string sName = "TalrevikTest" + Guid.NewGuid().ToString("N");
        private readonly Action oDeleteRunValues;
        private readonly string sCreatedKey;
        private readonly string sFile;

        public SecurityScannerTests()
        {
            TestEnvironment.Init();
            // Taken before any test writes to the Run key, so the cleanup knows which keys of its
            // path did not exist yet.
            oDeleteRunValues = TestEnvironment.DeleteRunValuesLater(sName);
            // Null when the whole Internet Explorer Main path already exists; otherwise Dispose
            // deletes the key it names.
            sCreatedKey = TestEnvironment.FirstMissingKey(TestEnvironment.IEMainKey);
            sFile = Path.Combine(TestEnvironment.NewFolder(), "evil.exe");
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + sName, false);
            oDeleteRunValues();
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(TestEnvironment.IEMainKey, true))
            {
                oKey?.DeleteValue(sName + " URL", false);
            }
            if (sCreatedKey != null)
                Registry.CurrentUser.DeleteSubKeyTree(sCreatedKey, false);
        }

        /// <summary>
        /// Builds a database from the schema with no rows, then inserts each given row through
        /// Execute, which stores strings as text and anything else in binary form. StartupTask rows
        /// get a fixed 1 before the data column.
        /// </summary>
        private static void NewDatabase(string sTable, params object[] arrRows)
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
            {
                foreach (object oRow in arrRows)
                    TestEnvironment.Execute(oDb, sTable == "StartupTask" ? "INSERT INTO StartupTask VALUES (1, @p0)" : "INSERT INTO " + sTable + " VALUES (@p0)", oRow);
            }
        }

        // A scanner with every section off; the test turns on the ones it needs.
        private static SecurityScanner NewScanner()
        {
            return new SecurityScanner() { ScanRegistryKeyVal = false, ScanRegistryCLSID = false, ScanStartuptasks = false, ScanProducts = false };
        }

        private static List<ScanResult> Scan(SecurityScanner oScanner)
        {
            // The worker is only passed along; the findings are read as soon as StartSecurityScan
            // returns, so the scan must have finished by then.
            BackgroundWorker oWorker = new BackgroundWorker();
            oScanner.StartSecurityScan(ref oWorker);
            return oScanner.LsFoundData;
        }

        private static void Clean(SecurityScanner oScanner, IEnumerable<ScanResult> lsItems)
        {
            int nCount = 0;
            oScanner.CleanFoundMalwares(lsItems, ref nCount);
        }

        // The file, listed by its path under the temporary folder, one of the search folders.
        private SecurityScanner NewFileScanner()
        {
            File.WriteAllText(sFile, "");
            // The row holds the path after the temporary folder: with a temp path of /tmp/ and
            // sFile at /tmp/talrevik.tests.<id>/<id>/evil.exe, it is
            // talrevik.tests.<id>/<id>/evil.exe, which the scanner must find under the temporary
            // folder.
            NewDatabase("files", sFile.Substring(Path.GetTempPath().Length));
            SecurityScanner oScanner = NewScanner();
            oScanner.ScanFiles = true;
            return oScanner;
        }

        [Fact]
        public void Files_FindsAndCleansAFileUnderASearchFolder_RaisingTheEvents()
        {
            SecurityScanner oScanner = NewFileScanner();
            List<string> lsEvents = new List<string>();
            oScanner.ScanInitiated += n => lsEvents.Add("ScanInitiated " + n);
            oScanner.SectionScanChanged += x => lsEvents.Add("SectionScanChanged " + x);
            oScanner.ItemFound += x => lsEvents.Add("ItemFound " + x);
            oScanner.SectionScanCompleted += x => lsEvents.Add("SectionScanCompleted " + x);
            oScanner.ScanCompleted += () => lsEvents.Add("ScanCompleted");
            oScanner.CleanInitiated += (b, n) => lsEvents.Add("CleanInitiated " + n);
            oScanner.CleanProgress += (n, x) => lsEvents.Add("CleanProgress " + n);
            oScanner.CleanCompleted += b => lsEvents.Add("CleanCompleted");

            ScanResult oFound = Assert.Single(Scan(oScanner));
            Assert.Equal(sFile, oFound.FullPath);
            Assert.Equal(eSecScanType.Files, oFound.secScanType);
            Clean(oScanner, oScanner.LsFoundData);

            Assert.Equal(1, oFound.Cleaned);
            Assert.False(File.Exists(sFile));
            // The list pins both the order and the counts: one section on gives ScanInitiated 1,
            // one item gives CleanInitiated 1, and CleanProgress reports 1 after that item.
            Assert.Equal(new[] { "ScanInitiated 1", "SectionScanChanged Files", "ItemFound Files", "SectionScanCompleted Files", "ScanCompleted",
                "CleanInitiated 1", "CleanProgress 1", "CleanCompleted" }, lsEvents);
        }

        [Fact]
        public void Softwares_FindsAndCleansAKeyAndAValueTheTestWrote()
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(@"Software\" + sName))
            {
                oKey.CreateSubKey("Toolbar").Close();
                oKey.SetValue("Updater", "x");
            }
            // A backslash row names a subkey under Software, and a bar row names a key and one of
            // its values; the test expects the subkey finding first, with an empty Value.
            NewDatabase("softwares", sName + @"\Toolbar", sName + "|Updater");
            SecurityScanner oScanner = NewScanner();
            oScanner.ScanSoftwares = true;

            List<ScanResult> lsFound = Scan(oScanner);
            Assert.Equal(new[] { @"Software\" + sName + @"\Toolbar", @"Software\" + sName }, lsFound.Select(x => x.Key));
            Assert.Equal(new[] { "", "Updater" }, lsFound.Select(x => x.Value));
            Assert.All(lsFound, x => Assert.Equal(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, x.Root));
            Clean(oScanner, lsFound);

            Assert.All(lsFound, x => Assert.Equal(1, x.Cleaned));
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(@"Software\" + sName))
            {
                // The key itself survives: cleaning removed only the listed subkey and value, and
                // Dispose deletes the rest.
                Assert.Null(oKey.OpenSubKey("Toolbar"));
                Assert.Null(oKey.GetValue("Updater"));
            }
        }

        [Fact]
        public void IEUrls_FindsAStartPageValueByItsCapitalisedName_AndResetsIt()
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(TestEnvironment.IEMainKey))
            {
                oKey.SetValue(sName + " URL", "http://" + sName.ToLower() + ".example/start");
            }
            // The database holds only the lower-case host, while the value name keeps the capitals
            // of sName.
            NewDatabase("ieurls", sName.ToLower() + ".example");
            SecurityScanner oScanner = NewScanner();
            oScanner.ScanIE = true;

            ScanResult oFound = Assert.Single(Scan(oScanner));
            Assert.Equal(sName + " URL", oFound.Value);
            Clean(oScanner, oScanner.LsFoundData);

            Assert.Equal(1, oFound.Cleaned);
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(TestEnvironment.IEMainKey))
            {
                // Cleaning writes the scanner's replacement data instead of deleting the value.
                Assert.Equal(oScanner.DEFAULT_VALUEDATE_TOREPLACE, oKey.GetValue(sName + " URL"));
            }
        }

        [Fact]
        public void Startuptasks_FindsAListedRunValue_AndRemovesItAndItsTarget()
        {
            File.WriteAllText(sFile, "");
            TestEnvironment.WriteRunValue(sName, sFile);
            // The startup row is a list of names, so Execute stores it in binary form.
            NewDatabase("StartupTask", new List<string> { sName });
            SecurityScanner oScanner = NewScanner();
            oScanner.ScanStartuptasks = true;

            ScanResult oFound = Assert.Single(Scan(oScanner));
            Assert.Equal(sName, oFound.StartupName);
            Clean(oScanner, oScanner.LsFoundData);

            Assert.Equal(1, oFound.Cleaned);
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(TestEnvironment.RunKey))
            {
                Assert.Null(oKey.GetValue(sName));
            }
            // Cleaning a startup entry also deletes the file its Run value points at.
            Assert.False(File.Exists(sFile));
        }

        [Fact]
        public void Exclusion_SkipsAFindingUntilItIsRemovedFromTheList()
        {
            SecurityScanner oScanner = NewFileScanner();
            ScanResult oFound = Assert.Single(Scan(oScanner));

            // GlobalObjects.oSecExclusion is shared by all tests, so the test removes the item
            // again before it ends.
            Assert.Equal(ExlusionStatus.ItemAdded, GlobalObjects.oSecExclusion.AddItemToSecExclusion(oFound));
            Assert.Equal(ExlusionStatus.ItemAlreadyExists, GlobalObjects.oSecExclusion.AddItemToSecExclusion(oFound));
            Assert.Contains(GlobalObjects.oSecExclusion.GetSecExclusionList(), x => x.sGuid == oFound.sGuid);
            // The same scanner scans three times, and this empty result shows that each scan
            // starts from a new list instead of keeping the earlier finding.
            Assert.Empty(Scan(oScanner));

            Assert.True(GlobalObjects.oSecExclusion.RemoveItemfromSecExlcusion(oFound));
            Assert.DoesNotContain(GlobalObjects.oSecExclusion.GetSecExclusionList(), x => x.sGuid == oFound.sGuid);
            Assert.Single(Scan(oScanner));
        }

        [Fact]
        public void EmptyDatabase_FindsNothingInAnySection()
        {
            NewDatabase("files");
            SecurityScanner oScanner = new SecurityScanner()
            {
                ScanFiles = true, ScanFolders = true, ScanServices = true, ScanSoftwares = true, ScanIE = true,
                ScanFFFiles = true, ScanFFExt = true, ScanGCFiles = true, ScanGCExt = true
            };

            // The expected 13 equals the nine flags set here plus the four that NewScanner turns
            // off, which this constructor call leaves as they are.
            Assert.Equal(13, oScanner.GetScanSectionCount());
            Assert.Empty(Scan(oScanner));
        }

        [Fact]
        public void Clean_MarksAFailedRemovalNotCleaned_AndStopCleanRemovesNothing()
        {
            SecurityScanner oScanner = NewFileScanner();
            ScanResult oFile = Assert.Single(Scan(oScanner));
            // No service of this name exists, so removing it fails and its Cleaned stays 0.
            ScanResult oService = new ScanResult() { secScanType = eSecScanType.Services, Name = sName };

            Clean(oScanner, new[] { oService });
            // Set only after the service clean, so that failure comes from the removal and not
            // from the stop; the file clean that follows then removes nothing.
            oScanner.StopClean = true;
            Clean(oScanner, new[] { oFile });

            Assert.Equal(0, oService.Cleaned);
            Assert.Equal(0, oFile.Cleaned);
            Assert.True(File.Exists(sFile));
        }
    }
}
