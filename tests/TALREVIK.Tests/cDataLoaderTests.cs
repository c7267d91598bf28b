/*
 * cDataLoader reads single-column string lists from the security SQLite database that each test
 * rebuilds through TestEnvironment.NewSecurityDatabase. FilldataFromDB fills the list passed by
 * ref, replacing old contents or creating the list when null, and GetDatabaseVersion reads
 * DatabaseDetail. When the database file is missing, the loader returns false and 0, empties the
 * list and leaves no file behind.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using BelbeRio.Base;
using BelbeRio.SecBase;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// xUnit does not run classes of one collection in parallel, which matters because they all
    /// rebuild the same database file.
    /// </summary>
    [Collection("Security database")]
    public class cDataLoaderTests
    {
        public cDataLoaderTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void FilldataFromDB_LoadsTheTableTheTitleNames()
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
            {
                // Order is kept: the loader returns rows as inserted.
                TestEnvironment.Execute(oDb, "INSERT INTO files VALUES (@p0), (@p1)", "evil.exe", @"bad\tool.dll");
                // Only Signature is filled, and that column is what the Products scan reads.
                TestEnvironment.Execute(oDb, "INSERT INTO ProductIds (Signature) VALUES (@p0)", "{0A1B}");
            }
            // "stale" shows the list is replaced, not appended to; a null list shows it gets
            // created.
            List<string> lsFiles = new List<string> { "stale" };
            List<string> lsProducts = null;

            Assert.True(new cDataLoader().FilldataFromDB(ref lsFiles, eSecScanType.Files));
            Assert.True(new cDataLoader().FilldataFromDB(ref lsProducts, eSecScanType.Products));

            Assert.Equal(new[] { "evil.exe", @"bad\tool.dll" }, lsFiles);
            Assert.Equal(new[] { "{0A1B}" }, lsProducts);
        }

        [Fact]
        public void GetDatabaseVersion_ReadsDatabaseDetail()
        {
            using (SQLiteConnection oDb = TestEnvironment.NewSecurityDatabase())
            {
                TestEnvironment.Execute(oDb, "INSERT INTO DatabaseDetail VALUES (@p0)", 42);
            }

            Assert.Equal(42, new cDataLoader().GetDatabaseVersion());
        }

        [Fact]
        public void MissingDatabase_GivesFalseAndZeroAndCreatesNoFile()
        {
            // The database is built and then deleted, so only the file itself is missing.
            TestEnvironment.NewSecurityDatabase().Dispose();
            File.Delete(GlobalObjects.GetSecurityDBPath());
            List<string> lsFiles = new List<string> { "stale" };

            Assert.False(new cDataLoader().FilldataFromDB(ref lsFiles, eSecScanType.Files));
            Assert.Equal(0, new cDataLoader().GetDatabaseVersion());

            Assert.Empty(lsFiles);
            // Opening a SQLite file that does not exist would normally create it; this checks the
            // loader does not.
            Assert.False(File.Exists(GlobalObjects.GetSecurityDBPath()));
        }
    }
}
