/*
 * Checks RegistryExclusion against the temporary data folder that TestEnvironment sets up. The
 * constructor deletes the saved exclusion list, so each test starts from the built-in defaults.
 * The tests build a new RegistryExclusion after each change, so they check what was saved rather
 * than what one instance holds. Findings are then matched by category, exclusion type, hive, key,
 * value name and data, and Dispose puts the programfiles variable back.
 */
using System;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Settings;
using Xunit;

namespace TALREVIK.Tests
{
    public class RegistryExclusionTests : IDisposable
    {
        private const cRegMainLight.ROOT_KEY HKCR = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT;
        private const cRegMainLight.ROOT_KEY HKCU = cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER;
        private const cRegMainLight.ROOT_KEY HKLM = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE;
        /// <summary>
        /// Given by SetVariables; Dispose calls it to put programfiles back to its value from
        /// before the test, or to unset it when it had none.
        /// </summary>
        private readonly Action oRestoreVariables;

        public RegistryExclusionTests()
        {
            TestEnvironment.Init();
            // The Uninstall defaults read %programfiles%, which Windows names without regard to
            // case and Linux only as written.
            oRestoreVariables = TestEnvironment.SetVariables("programfiles", Environment.GetEnvironmentVariable("programfiles") ?? @"C:\Program Files");
            // With the saved list gone, each test starts with nothing saved, and the order of the
            // tests does not matter.
            File.Delete(GlobalObjects.GetExlcusionListPath());
        }

        public void Dispose()
        {
            oRestoreVariables();
        }

        private static ExclusionItem UserItem()
        {
            // A new item on each call, with its key in lower case; the lookups below use other
            // casings of the same key.
            return new ExclusionItem { RegHive = HKCU, RegKey = @"software\talrevik.tests", isManual = true };
        }

        [Fact]
        public void UserExclusionIsAddedFoundAfterReloadAndRemoved()
        {
            Assert.Equal(ExlusionStatus.ItemAdded, new RegistryExclusion().AddItemToExclusion(UserItem()));
            // A second, separate instance still reports the item, so the first add must have been
            // saved where new instances read it.
            Assert.Equal(ExlusionStatus.ItemAlreadyExists, new RegistryExclusion().AddItemToExclusion(UserItem()));

            RegistryExclusion oReloaded = new RegistryExclusion();
            // Single rather than Contains: the refused duplicate add must not have left a second
            // copy.
            Assert.Single(oReloaded.GetExclusionList(), x => x.Equals(UserItem()));
            // The mixed-case key matches the lower-case item, so key matching ignores case.
            Assert.True(oReloaded.IsItemInExclusion(eSubTypes.None, eExclusionType.KeyExact, HKCU, @"Software\TALREVIK.Tests"));
            Assert.True(oReloaded.IsItemInExclusion(eSubTypes.MRU, eExclusionType.KeyExact, HKCU, @"software\talrevik.tests"));

            // Removal takes the hive's full name and the key as one path, in yet another casing.
            Assert.True(new RegistryExclusion().RemoveItemfromExlcusion(@"HKEY_CURRENT_USER\Software\TALREVIK.Tests"));
            RegistryExclusion oAfter = new RegistryExclusion();
            Assert.DoesNotContain(UserItem(), oAfter.GetExclusionList());
            Assert.False(oAfter.IsItemInExclusion(eSubTypes.None, eExclusionType.KeyExact, HKCU, @"software\talrevik.tests"));
        }

        [Fact]
        public void DefaultListsAreBuiltWhenNothingIsSaved()
        {
            RegistryExclusion oExclusion = new RegistryExclusion();
            Assert.NotEmpty(oExclusion.UninstallExclusionList);
            Assert.NotEmpty(oExclusion.ShareddllExclusionList);
            Assert.NotEmpty(oExclusion.CurrentUserExclusionList);
            Assert.NotEmpty(oExclusion.DeepScanExclusionList);
            Assert.NotEmpty(oExclusion.ControlExclusionList);
            // The 150 fixed file-type keys come from hidden strings and are empty here; the class-ID
            // entries follow them.
            Assert.Contains(oExclusion.FileTypeExclusionList, x => x.ExclusionType == eExclusionType.KeyTreeAfter);
            Assert.Empty(oExclusion.ManualExclusionList);
            Assert.Empty(oExclusion.MRUExclusionList);
        }

        [Fact]
        public void SavedDefaultsAreReadBackIntoTheirLists()
        {
            RegistryExclusion oExclusion = new RegistryExclusion();
            // Both calls run before the second instance below is built, and that instance's
            // Control and FileType lists must equal this one's, so whatever the calls save must
            // read back into the same lists.
            oExclusion.GetExclusionList();
            oExclusion.GetExclusionList();

            Assert.Equal(new RegistryExclusion().ControlExclusionList, oExclusion.ControlExclusionList);
            Assert.Equal(new RegistryExclusion().FileTypeExclusionList, oExclusion.FileTypeExclusionList);
        }

        /// <summary>
        /// Each row gives a finding and whether it is excluded. The two KeyTreeAfter rows share one
        /// class ID: under HKCR, with wow6432node before it and defaulticon after it, the row
        /// matches; under HKLM it does not, so the hive counts. The two OnlyValueDataContains rows
        /// hold the same uninstaller path: Uninstall excludes it and Sec_Browser does not, so the
        /// category picks the list searched.
        /// </summary>
        [Theory]
        [InlineData(eSubTypes.Control, eExclusionType.KeyContains, HKCR, @"clsid\{20d04fe0-3aea-1069-a2d8-08002b30309d}\inprocserver32", "", "", true)]
        [InlineData(eSubTypes.Control, eExclusionType.OnlyValueDataExtact, HKCR, @"clsid\any", "", "{3364614C-C3BB-4904-98E0-EFE3927CC00A}", true)]
        [InlineData(eSubTypes.FileType_SoftwarePath, eExclusionType.KeyTreeAfter, HKCR, @"wow6432node\clsid\{645ff040-5081-101b-9f08-00aa002f954e}\defaulticon", "", "", true)]
        [InlineData(eSubTypes.FileType_SoftwarePath, eExclusionType.KeyTreeAfter, HKLM, @"clsid\{645ff040-5081-101b-9f08-00aa002f954e}", "", "", false)]
        [InlineData(eSubTypes.Shared, eExclusionType.ValueNameContains, HKLM, @"software\microsoft\windows\currentversion\shareddlls", @"C:\Program Files\Common Files\Microsoft Shared\MSInfo\msinfo32.exe", "", true)]
        [InlineData(eSubTypes.CurrentUser, eExclusionType.ValueDataExact, HKCU, @"control panel\international", "locale", "409", false)]
        [InlineData(eSubTypes.Uninstall, eExclusionType.OnlyValueDataContains, HKLM, @"any", "", @"C:\Program Files\App\uninst.exe", true)]
        [InlineData(eSubTypes.Sec_Browser, eExclusionType.OnlyValueDataContains, HKLM, @"any", "", @"C:\Program Files\App\uninst.exe", false)]
        public void FindingIsMatchedByCategoryAndExclusionType(eSubTypes oCategory, eExclusionType oType, cRegMainLight.ROOT_KEY oHive, string sKey, string sValueName, string sValueData, bool bExcluded)
        {
            Assert.Equal(bExcluded, new RegistryExclusion().IsItemInExclusion(oCategory, oType, oHive, sKey, sValueName, sValueData));
        }
    }
}
