using TALREVIK.ViewModel.Dialogs;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The commands name WPF's Window, which Mono can't load: only the state before a button is
    /// pressed runs here.
    /// </summary>
    public class MessageDialogViewModelTests
    {
        public MessageDialogViewModelTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void NewDialog_ReportsNoAndTakesItsLabelsFromTheResources()
        {
            MessageDialogViewModel oViewModel = new MessageDialogViewModel();

            Assert.Equal(MessageDialogResult.No, oViewModel.oMessageDialogResult);
            Assert.Equal(new[] { "OK", "Yes", "No", "Cancel" }, new[] { oViewModel.Ok, oViewModel.Yes, oViewModel.No, oViewModel.Cancel });
        }
    }
}
