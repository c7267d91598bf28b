/*
 * Checks that SettingsModel's ParentBaseSectionState follows its members. It reads false while a
 * member is unselected, setting it true selects every member, and clearing one member makes it
 * read false again.
 */
using System.Linq;
using TALREVIK.Repository;
using TALREVIK.ViewModel.UC.GenSettings;
using Xunit;

namespace TALREVIK.Tests
{
    public class SettingsModelTests
    {
        public SettingsModelTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void ParentBaseSectionState_FollowsAndSetsTheMembers()
        {
            SettingsModel oSection = new SettingsModel();
            // One selected and one unselected member, so the state starts out false.
            foreach (bool bSelected in new[] { true, false })
                oSection.Members.Add(new SettingsMemberModel { Item = new Scan_Type_Results { SelectedState = bSelected } });

            Assert.False(oSection.ParentBaseSectionState);

            oSection.ParentBaseSectionState = true;

            Assert.All(oSection.Members, x => Assert.True(x.Item.SelectedState));
            oSection.Members.First().Item.SelectedState = false;
            Assert.False(oSection.ParentBaseSectionState);
        }
    }
}
