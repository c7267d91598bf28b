/*
 * Checks that ResetData fills the startup tray window from one item: a title naming the display
 * OS, the name after "File name: ", the item's scan status, and a base64 GIF data URI as the icon
 * when the item has none.
 */
using BelbeRio.Base;
using BelbeRio.Base.StartupManager;
using TALREVIK.ViewModel.TrayNG;
using Xunit;

namespace TALREVIK.Tests
{
    public class WindowTrayStatupMonitorViewModelTests
    {
        public WindowTrayStatupMonitorViewModelTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void ResetData_ShowsTheOSAndTheItemWithTheDefaultIcon()
        {
            WindowTrayStatupMonitorViewModel oViewModel = new WindowTrayStatupMonitorViewModel();

            // The item carries only a display name and a status, so the icon falls back to the
            // placeholder.
            oViewModel.ResetData(new cStartupItem { DisplayName = "Updater", ScanStatus = eScanStatus.Infected });

            Assert.Equal("Startup scanner for " + GlobalObjects.oHardwareDetails.DisplayOS, oViewModel.Title);
            Assert.Equal("File name: Updater", oViewModel.StartupAppName);
            Assert.Equal(eScanStatus.Infected, oViewModel.ScanStatus);
            // The item has no icon: the blank placeholder image of the resources stands in.
            Assert.StartsWith("data:image/gif;base64,", oViewModel.IconBase64);
        }
    }
}
