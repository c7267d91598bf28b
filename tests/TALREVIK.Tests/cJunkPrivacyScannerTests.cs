/*
 * Tests the junk and privacy scanner over a temporary user profile. Each test lays out files in
 * that tree, runs a scan through the Scan helper, checks the found items, and then calls
 * RemoveJunkPrivTraces and checks what is gone from disk. The constructor builds the tree and
 * keeps a restore action that Dispose runs, so every test starts from its own empty tree. Scan can
 * also collect the section-completed events, so a test can check the order in which sections
 * finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.JunkBase;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The scans run over a temporary user tree (TestEnvironment.NewUserTree).
    /// </summary>
    public class cJunkPrivacyScannerTests : IDisposable
    {
        /// <summary>
        /// Restore action handed out by NewUserTree. Dispose runs it so one test's tree does not
        /// leak into the next.
        /// </summary>
        private readonly Action oRestoreUserTree;
        private readonly string sProfile;
        /// <summary>
        /// AppData\Local under the temporary profile. The Chrome profile and the desktop trash are
        /// both placed below it.
        /// </summary>
        private readonly string sLocal;
        private readonly string sTrash;

        public cJunkPrivacyScannerTests()
        {
            TestEnvironment.Init();
            sProfile = TestEnvironment.NewUserTree(out oRestoreUserTree);
            sLocal = Path.Combine(sProfile, "AppData", "Local");
            sTrash = Path.Combine(sLocal, "Trash");
        }

        public void Dispose()
        {
            oRestoreUserTree();
        }

        /// <summary>
        /// Creates the folder if it is missing and writes nBytes zero bytes. The tests give each
        /// file a distinct size (10, 20, 30, 40, and 5 + 3 in the trash), so a found item's
        /// FileSize shows which file it came from.
        /// </summary>
        private static string WriteFile(string sFolder, string sName, int nBytes)
        {
            Directory.CreateDirectory(sFolder);
            string sPath = Path.Combine(sFolder, sName);
            File.WriteAllBytes(sPath, new byte[nBytes]);
            return sPath;
        }

        /// <summary>
        /// Turns on all four disk options and asserts that the scan reports a start. When no list
        /// is passed, the ?. makes the event handler do nothing. A fresh BackgroundWorker is passed
        /// by ref only to satisfy the signature.
        /// </summary>
        private static cJunkPrivacyScanner Scan(List<object> lsSectionsCompleted = null)
        {
            cJunkPrivacyScanner oScanner = new cJunkPrivacyScanner { Disk_IETrace = true, Disk_FFTrace = true, Disk_CGTrace = true, Disk_System = true };
            oScanner.JunkPrivSectionScanCompleted += x => lsSectionsCompleted?.Add(x);
            BackgroundWorker oWorker = new BackgroundWorker();
            Assert.True(oScanner.StartPrivacyAndJunkScan(ref oWorker));
            return oScanner;
        }

        [Fact]
        public void GetJunkPathsToScan_ReturnsTheJunkList()
        {
            List<cJunkScanItem> lsItems = JunkPrivacyLocs.GetJunkPathsToScan();

            // Assert.Same requires the very list instance held in LsJunkPathList, not a copy of
            // it.
            Assert.Same(JunkPrivacyLocs.LsJunkPathList, lsItems);
            Assert.Contains(lsItems, x => x.TraceType == eJunkTraceType.TempFiles && x.PathToScan == Path.GetTempPath());
        }

        [Fact]
        public void Scan_FindsBrowserProfileFilesOfEachUserAndTheRecycleBin_AndCleanDeletesThem()
        {
            // A second user's profile beside the current user's.
            string sOtherChrome = Path.Combine(Path.GetDirectoryName(sProfile), "other", "AppData", "Local") + @"\Google\Chrome\User Data\Default";
            // Firefox profiles are looked up under XDG_CONFIG_HOME. If the variable is unset,
            // Path.Combine gets null and throws ArgumentNullException.
            string sFirefox = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), @"Mozilla\Firefox\Profiles", "abc.default");
            // The code appends Chrome's profile path to LocalApplicationData as text.
            string sChrome = sLocal + @"\Google\Chrome\User Data\Default";
            // These four browser files must all be found and then deleted. The trash files are
            // left out of the list because they are checked by folder contents instead.
            List<string> lsFiles = new List<string>
            {
                WriteFile(sFirefox, "sessionstore.js", 10),
                WriteFile(sChrome, "History", 20),
                WriteFile(sChrome, "Current Session", 30),
                WriteFile(sOtherChrome, "Cookies", 40)
            };
            // Only the files folder is counted: 5 + 3 gives "System_RecycleBin 2 8". If the 1-byte
            // trashinfo file were counted, the entry would read 3 9.
            WriteFile(Path.Combine(sTrash, "files"), "a.txt", 5);
            WriteFile(Path.Combine(sTrash, "files"), "b.txt", 3);
            WriteFile(Path.Combine(sTrash, "info"), "a.txt.trashinfo", 1);
            List<object> lsSectionsCompleted = new List<object>();

            cJunkPrivacyScanner oScanner = Scan(lsSectionsCompleted);

            // The privacy section must finish before the junk section.
            Assert.Equal(new object[] { eBaseSections.Disk_Privacy_Cleaner, eBaseSections.Disk_Junk_Cleaner }, lsSectionsCompleted);
            // The users' folders come in the order the file system gives.
            Assert.Equal(new[] { "Cookies 1 40", "History 1 20", "Session 1 10", "Session 1 30", "System_RecycleBin 2 8" },
                oScanner.LsPrivFoundItems.Select(x => $"{x.PrivacyFoundItem.SubTraceType} {x.PrivacyFoundItem.TotalItem} {x.PrivacyFoundItem.FileSize}").OrderBy(x => x));
            // Expects the four browser items to come first and the recycle-bin item last, so
            // Take(4) holds only file paths.
            Assert.Equal(lsFiles.OrderBy(x => x), oScanner.LsPrivFoundItems.Take(4).Select(x => x.PrivacyFoundItem.FileDetails).OrderBy(x => x));
            Assert.Empty(oScanner.LsJunkFoundItems);
            // Scanning must not create a cookie database in a Firefox profile that had none.
            Assert.False(File.Exists(Path.Combine(sFirefox, "cookies.sqlite")));

            int nCount = 0;
            oScanner.RemoveJunkPrivTraces(oScanner.LsPrivFoundItems, ref nCount);

            // Five found items (four files plus the recycle bin) give a count of 5.
            Assert.Equal(5, nCount);
            Assert.All(oScanner.LsPrivFoundItems, x => Assert.Equal(1, x.Cleaned));
            Assert.DoesNotContain(lsFiles, File.Exists);
            // Both trash subfolders are emptied, including the info entries that the scan did not
            // count.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(sTrash, "files")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(sTrash, "info")));
        }

        [Fact]
        public void Scan_ReportsTheRowCountOfAFirefoxCookieDatabase_AndCleanDeletesTheRows()
        {
            string sFirefox = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), @"Mozilla\Firefox\Profiles", "abc.default");
            Directory.CreateDirectory(sFirefox);
            string sCookies = Path.Combine(sFirefox, "cookies.sqlite");
            // Builds a moz_cookies table with two rows. The using block closes the connection
            // before the scan runs, so the scanner sees a closed file.
            using (SQLiteConnection oDb = new SQLiteConnection("Data Source=" + sCookies))
            {
                oDb.Open();
                TestEnvironment.Execute(oDb, "CREATE TABLE moz_cookies (baseDomain TEXT, expiry INTEGER)");
                TestEnvironment.Execute(oDb, "INSERT INTO moz_cookies VALUES ('a.example', 1), ('b.example', 2)");
            }

            cJunkPrivacyScanner oScanner = Scan();
            // The database is the only finding. Its TotalItem is the row count, 2, not a file
            // count.
            ScanResult oFound = Assert.Single(oScanner.LsPrivFoundItems);

            Assert.Equal(eSubPrivacyTraceType.Cookies, oFound.PrivacyFoundItem.SubTraceType);
            Assert.Equal(2, oFound.PrivacyFoundItem.TotalItem);

            int nCount = 0;
            oScanner.RemoveJunkPrivTraces(oScanner.LsPrivFoundItems, ref nCount);

            Assert.Equal(1, oFound.Cleaned);
            // With FailIfMissing=True, Open throws if the file is gone. This checks that cleaning
            // empties the table but keeps the file.
            using (SQLiteConnection oDb = new SQLiteConnection("Data Source=" + sCookies + ";FailIfMissing=True"))
            using (SQLiteCommand oCommand = new SQLiteCommand("SELECT COUNT(*) FROM moz_cookies", oDb))
            {
                oDb.Open();
                // COUNT(*) comes back as a long, so the expected value is 0L.
                Assert.Equal(0L, oCommand.ExecuteScalar());
            }
        }

        [Fact]
        public void Scan_OfAnEmptyTree_FindsNothing()
        {
            // An existing but empty trash files folder yields no recycle-bin item.
            Directory.CreateDirectory(Path.Combine(sTrash, "files"));

            cJunkPrivacyScanner oScanner = Scan();

            Assert.Empty(oScanner.LsPrivFoundItems);
            Assert.Empty(oScanner.LsJunkFoundItems);
        }

        [Fact]
        public void Clean_OfAFolderItem_DeletesTheSelectedLoggedFiles_ThenAllOfThem()
        {
            // For a folder item, FileDetails names a log that lists the files as serialized XML.
            // The files are deleted by way of that list.
            string sFolder = TestEnvironment.NewFolder();
            string sFirst = WriteFile(sFolder, "a.tmp", 1);
            string sSecond = WriteFile(sFolder, "b.tmp", 1);
            string sLog = Path.Combine(GlobalObjects.GetJunkLogPath(), "test.log");
            GlobalObjects.SERIALIZE_DATA.SerializeObjToXML2(new List<string> { sFirst, sSecond }, sLog, false);
            // TotalItem 2 and FileSize 2 match the two 1-byte files.
            ScanResult oItem = new ScanResult { JunkFoundItem = new cJunkFoundItem { PathType = ePathType.Folder, FileDetails = sLog, TotalItem = 2, FileSize = 2 } };
            cJunkPrivacyScanner oScanner = new cJunkPrivacyScanner();
            int nCount = 0;

            // The selection is compared without regard to case.
            oScanner.RemoveJunkPrivTraces(new List<string> { sFirst.ToUpper() }, new[] { oItem }, ref nCount);

            // After a partial clean, the log is rewritten to hold only b.tmp and TotalItem drops
            // to 1. Cleaned stays 0 because a logged file remains.
            Assert.False(File.Exists(sFirst));
            Assert.True(File.Exists(sSecond));
            Assert.Equal(new[] { sSecond }, GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXMLColl<string>(sLog));
            Assert.Equal(1, oItem.JunkFoundItem.TotalItem);
            Assert.Equal(0, oItem.Cleaned);

            // The overload without a selection deletes the rest. TotalItem reaches 0 and Cleaned
            // becomes 1.
            oScanner.RemoveJunkPrivTraces(new[] { oItem }, ref nCount);

            Assert.False(File.Exists(sSecond));
            Assert.Equal(0, oItem.JunkFoundItem.TotalItem);
            Assert.Equal(1, oItem.Cleaned);
        }
    }
}
