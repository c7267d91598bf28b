/*
 * Tests cStartupManager against the current user's Run key. Each test writes one uniquely named
 * value, runs a full Get_StartManagerDetails pass, and looks only at items with that name. Dispose
 * deletes the value again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base.StartupManager;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    public class cStartupManagerTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix keeps the name unique across runs and makes it 44 characters long, so
        /// the 35-character display cut shows up.
        /// </summary>
        private readonly string sValueName = "TalrevikTest" + Guid.NewGuid().ToString("N");
        private readonly Action oDeleteRunValues;
        private readonly string sFolder;

        public cStartupManagerTests()
        {
            TestEnvironment.Init();
            sFolder = TestEnvironment.NewFolder();
            oDeleteRunValues = TestEnvironment.DeleteRunValuesLater(sValueName);
        }

        public void Dispose()
        {
            oDeleteRunValues();
        }

        /// <summary>
        /// Returns the de-duplicated items bearing this test's name. lsRaised gets every item
        /// passed to ItemFound during the pass.
        /// </summary>
        private List<cStartupItem> Scan(out List<cStartupItem> lsRaised)
        {
            List<cStartupItem> lsFound = new List<cStartupItem>();
            cStartupManager oManager = new cStartupManager(false);
            oManager.ItemFound += x => lsFound.Add(x);
            oManager.Get_StartManagerDetails();
            lsRaised = lsFound;
            return oManager.listStartupItemsWithoutDups.Where(x => x.Name == sValueName).ToList();
        }

        [Fact]
        public void List_FindsARunValue_WithPathArgumentsAndStatus()
        {
            string sTarget = Path.Combine(sFolder, "app.exe");
            File.WriteAllText(sTarget, "");
            // The path is quoted and followed by an argument. The expected Path has no quotes and
            // Args is "--minimized".
            TestEnvironment.WriteRunValue(sValueName, "\"" + sTarget + "\" --minimized");

            List<cStartupItem> lsRaised;
            cStartupItem oItem = Assert.Single(Scan(out lsRaised));

            Assert.Contains(oItem, lsRaised);
            // The 44-character name is cut to its first 35 characters, followed by "...".
            Assert.Equal(sValueName.Substring(0, 35) + "...", oItem.DisplayName);
            Assert.Equal(sTarget, oItem.Path);
            Assert.Equal("--minimized", oItem.Args);
            Assert.Equal("app.exe", oItem.FileName);
            Assert.Equal(eStartupType.RegistryDefault_64_32_view, oItem.StartupType);
            Assert.Equal(sValueName, oItem.ValueName);
            // An existing target file gives Clean.
            Assert.Equal(eScanStatus.Clean, oItem.ScanStatus);
        }

        [Fact]
        public void List_MarksAMissingTargetNotScanned()
        {
            string sTarget = Path.Combine(sFolder, "gone.exe");
            // An unquoted path is still split at the space into path and "/quiet". Because the
            // file does not exist, the status is NotScanned.
            TestEnvironment.WriteRunValue(sValueName, sTarget + " /quiet");

            List<cStartupItem> lsRaised;
            cStartupItem oItem = Assert.Single(Scan(out lsRaised));

            Assert.Equal(sTarget, oItem.Path);
            Assert.Equal("/quiet", oItem.Args);
            Assert.Equal(eScanStatus.NotScanned, oItem.ScanStatus);
        }

        [Fact]
        public void List_SkipsAValueWithEmptyData()
        {
            // A value with empty data appears neither in the list nor in the ItemFound events.
            TestEnvironment.WriteRunValue(sValueName, "");

            List<cStartupItem> lsRaised;
            Assert.Empty(Scan(out lsRaised));
            Assert.DoesNotContain(lsRaised, x => x.Name == sValueName);
        }

        [Fact]
        public void Remove_DeletesTheRunValueAndTheTarget()
        {
            string sTarget = Path.Combine(sFolder, "app.exe");
            File.WriteAllText(sTarget, "");
            TestEnvironment.WriteRunValue(sValueName, sTarget);
            cStartupManager oManager = new cStartupManager(false);
            oManager.Get_StartManagerDetails();
            cStartupItem oItem = oManager.listStartupItemsWithoutDups.Single(x => x.Name == sValueName);

            // Removing the item deletes both the Run value and the file it points to.
            oManager.RemoveStartupItem(oItem);

            // OpenSubKey opens the key read-only, and GetValue returns null for a value that no
            // longer exists.
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(TestEnvironment.RunKey))
            {
                Assert.Null(oKey.GetValue(sValueName));
            }
            Assert.False(File.Exists(sTarget));
        }
    }
}
