/*
 * Checks that EnumHelper.TitleOf maps enum members to their table or file names, and None to an
 * empty title, after TestEnvironment.Init has prepared the shared setup.
 */
using BelbeRio.Base;
using BelbeRio.SecBase;
using Xunit;
using static BelbeRio.Base.cEnumsAll;

namespace TALREVIK.Tests
{
    public class EnumHelperTests
    {
        public EnumHelperTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void TitleOf_GivesTheTableAndFileNames()
        {
            Assert.Equal("regkeyvalues", EnumHelper.TitleOf(eSecScanType.RegKeyVal));
            Assert.Equal("Productids", EnumHelper.TitleOf(eSecScanType.Products));
            Assert.Equal("Md5Hash.bin", EnumHelper.TitleOf(eDatabaseUpdateTables.Md5Hash));
            Assert.Equal("", EnumHelper.TitleOf(eSecScanType.None));
        }
    }
}
