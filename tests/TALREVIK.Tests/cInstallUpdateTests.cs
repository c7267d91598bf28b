/*
 * cInstallUpdate turns security database tables into encrypted .bin caches under
 * GlobalObjects.GetDatabasePath and reads them back into dictionaries keyed by row id.
 * DeSerializeDataFromFile builds a table's cache on first use, and later calls read the file even
 * after the database changes. SerializeDefinition writes caches for several tables at once,
 * including ones with no rows. The clsid table is read both as a flat Signature list by
 * cDataLoader and by id by cInstallUpdate. With no database file, nothing is read or written.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using BelbeRio.Base;
using BelbeRio.Base.SecScanner;
using BelbeRio.SecBase;
using BelbeRio.SecScanner;
using Xunit;
using static BelbeRio.Base.cEnumsAll;

namespace TALREVIK.Tests
{
    [Collection("Security database")]
    public class cInstallUpdateTests
    {
        public cInstallUpdateTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void DeSerializeDataFromFile_BuildsTheEncryptedCacheThenReadsItBack()
        {
            // Not in a using block: the same connection changes the table between the two reads
            // and is disposed before the second.
            SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase();
            TestEnvironment.Execute(oDb, "INSERT INTO StartupTask VALUES (3, @p0), (4, @p1)", new List<string> { "evilstart.exe", "badrun.exe" }, new List<string>());
            Dictionary<int, List<string>> dicFirst = null, dicSecond = null;

            Assert.True(new cInstallUpdate().DeSerializeDataFromFile(ref dicFirst, eDatabaseUpdateTables.StartupTask));
            // After the cache exists, the database holds different data; identical results show
            // the second read used the file.
            TestEnvironment.Execute(oDb, "UPDATE StartupTask SET Data = @p0", new List<string> { "changed.exe" });
            oDb.Dispose();
            Assert.True(new cInstallUpdate().DeSerializeDataFromFile(ref dicSecond, eDatabaseUpdateTables.StartupTask));

            // Id 4 has an empty list and is left out; the second read comes from the file.
            Assert.Equal(new[] { 3 }, dicFirst.Keys);
            Assert.Equal(new[] { "evilstart.exe", "badrun.exe" }, dicFirst[3]);
            Assert.Equal(dicFirst[3], dicSecond[3]);
            string sFile = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(GlobalObjects.GetDatabasePath(), "StartupTask.bin")));
            // The cached text must not appear in the raw bytes, so the cache is not stored as
            // plain text.
            Assert.DoesNotContain("evilstart", sFile);
        }

        [Fact]
        public void SerializeDefinition_BuildsTheCachesOnAFreshInstance()
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
            {
                // The three text columns are stored encrypted and come back decrypted as category,
                // description and name, with 4 as the threat level.
                TestEnvironment.Execute(oDb, "INSERT INTO MalwareDetails VALUES (5, @p0, @p1, @p2, 4)",
                    GlobalObjects.EncryptDecryptString("Adware"), GlobalObjects.EncryptDecryptString("Shows ads"), GlobalObjects.EncryptDecryptString("Ad.Pop{1}"));
                // Fields split on "$$#$$"; the second becomes Key and the last ValueData.
                TestEnvironment.Execute(oDb, "INSERT INTO Registry VALUES (5, @p0)", new List<string> { @"HKLM$$#$$Software\Ad$$#$$Run$$#$$ad.exe" });
                TestEnvironment.Execute(oDb, "INSERT INTO Md5Hash VALUES (5, @p0)", new List<long> { 1234567890123L });
            }

            new cInstallUpdate().SerializeDefinition();

            // FolderNames, RegistrySetting and Browsers got no rows, yet their caches are written.
            foreach (string sTitle in new[] { "MalwareDetails.bin", "Registry.bin", "Md5Hash.bin", "FolderNames.bin", "RegistrySetting.bin", "Browsers.bin" })
                Assert.True(File.Exists(Path.Combine(GlobalObjects.GetDatabasePath(), sTitle)), sTitle);
            Dictionary<int, cMalwareDetail> dicMalware = null;
            Dictionary<int, List<cRegistryDetail>> dicRegistry = null;
            Dictionary<int, List<long>> dicHashes = null;
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc(ref dicMalware, Path.Combine(GlobalObjects.GetDatabasePath(), "MalwareDetails.bin")));
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc(ref dicRegistry, Path.Combine(GlobalObjects.GetDatabasePath(), "Registry.bin")));
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc(ref dicHashes, Path.Combine(GlobalObjects.GetDatabasePath(), "Md5Hash.bin")));
            Assert.Equal("Ad.Pop{1}", dicMalware[5].MalwareName);
            Assert.Equal("Adware", dicMalware[5].MalwareCategory);
            Assert.Equal(4, dicMalware[5].ThreatLevel);
            Assert.Equal(@"Software\Ad", dicRegistry[5][0].Key);
            Assert.Equal("ad.exe", dicRegistry[5][0].ValueData);
            Assert.Equal(new[] { 1234567890123L }, dicHashes[5]);
        }

        [Fact]
        public void SharedTable_ServesBothReaders()
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
            {
                // The first row fills Signature, id 7 and data; the second fills only Signature.
                TestEnvironment.Execute(oDb, "INSERT INTO clsid VALUES (@p0, 7, @p1)", "{AAAA}", new List<string> { "{AAAA}", "{BBBB}" });
                TestEnvironment.Execute(oDb, "INSERT INTO clsid (Signature) VALUES (@p0)", "{BBBB}");
            }
            List<string> lsClsids = null;
            Dictionary<int, List<string>> dicClsids = null;

            Assert.True(new cDataLoader().FilldataFromDB(ref lsClsids, eSecScanType.RegCLSID));
            Assert.True(new cInstallUpdate().DeSerializeDataFromFile(ref dicClsids, eDatabaseUpdateTables.CLSID));

            // The loader returns the Signature of both rows, and the cache groups the data list
            // under id 7; both give the same two CLSIDs.
            Assert.Equal(new[] { "{AAAA}", "{BBBB}" }, lsClsids);
            Assert.Equal(new[] { 7 }, dicClsids.Keys);
            Assert.Equal(lsClsids, dicClsids[7]);
        }

        [Fact]
        public void MissingDatabase_BuildsNothing()
        {
            TestEnvironment.NewSecurityDatabase().Dispose();
            File.Delete(GlobalObjects.GetSecurityDBPath());
            Dictionary<int, List<string>> dicTasks = null;

            Assert.False(new cInstallUpdate().DeSerializeDataFromFile(ref dicTasks, eDatabaseUpdateTables.StartupTask));
            new cInstallUpdate().SerializeDefinition();

            Assert.Null(dicTasks);
            // No cache file at all may appear when the source database is missing.
            Assert.Empty(Directory.GetFiles(GlobalObjects.GetDatabasePath()));
        }
    }
}
