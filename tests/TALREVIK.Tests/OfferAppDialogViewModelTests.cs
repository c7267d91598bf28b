using BelbeRio.Base;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The dialog's cancel command names WPF's Window, which Mono can't load; this goes through
    /// the call it makes with "don't show again" ticked, GlobalObjects.UpdateOfferExclusionProduct,
    /// and the list the toolbox reads back.
    /// </summary>
    public class OfferAppDialogViewModelTests
    {
        public OfferAppDialogViewModelTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void DontShowAgain_StoresTheProductOnce()
        {
            GlobalObjects.UpdateOfferExclusionProduct(7);
            GlobalObjects.UpdateOfferExclusionProduct(9);
            GlobalObjects.UpdateOfferExclusionProduct(7);

            Assert.Equal(new[] { 7, 9 }, GlobalObjects.GetOfferExcuionProducts());
        }
    }
}
