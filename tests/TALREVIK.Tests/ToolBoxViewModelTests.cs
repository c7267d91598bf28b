/*
 * Each test writes an offer catalogue as XML to the path GlobalObjects.GetActDataPath gives, then
 * builds the toolbox (or the main window) view model and checks which offers survive its filters
 * and how they are shown. The unregistered state fills LsActItems, and the registered state fills
 * LsActItemsReg. Install checks use either a file this instance creates or a registry key under
 * the current user with a per-instance name. Dispose puts the global licence status back to Trial
 * and deletes the key and the catalogue, so no test sees another test's offers or registration.
 */
using System;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.Upgrader;
using Microsoft.Win32;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.UC;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The toolbox over an offer catalogue that each test writes into the data folder. The install
    /// source is the program's default, none.
    /// </summary>
    public class ToolBoxViewModelTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the key apart from leftovers and other runs; only the
        /// offer-count test creates it.
        /// </summary>
        private readonly string sKey = @"Software\TalrevikTest" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The folder is new for each instance; the constructor creates the empty file, so its
        /// existence is what marks an offer as installed.
        /// </summary>
        private readonly string sInstalledFile = Path.Combine(TestEnvironment.NewFolder(), "app.exe");
        private readonly ToolBoxViewModel oViewModel = new ToolBoxViewModel();

        public ToolBoxViewModelTests()
        {
            TestEnvironment.Init();
            // The content is irrelevant: only whether the path exists is checked.
            File.WriteAllText(sInstalledFile, "");
        }

        public void Dispose()
        {
            // The registered test switches this shared global, so it is reset here for the tests
            // that follow.
            GlobalObjects.LicManager.regDetails.RegStatus = eRegStats.Trial;
            // Passing false makes a missing key no error, since only one test creates it.
            Registry.CurrentUser.DeleteSubKeyTree(sKey, false);
            File.Delete(GlobalObjects.GetActDataPath());
        }

        /// <summary>
        /// Builds an offer with only English text and with links derived from the id, for example
        /// Offer(7) gives "download7" and "buy7"; its OS, source and price lists start empty.
        /// </summary>
        private static cActItem Offer(int nProductId)
        {
            return new cActItem
            {
                ProductID = nProductId,
                DownloadURL = "download" + nProductId,
                BuyNowUrl = "buy" + nProductId,
                TextDetails = { new cActTextItem { LangCode = "EN", InstalledDesc = "installed", NotInstalledDesc = "not installed" } }
            };
        }

        private static void WriteCatalogue(params cActItem[] arrItems)
        {
            // The data folder is created first because the serializer writes the catalogue file
            // into it.
            Directory.CreateDirectory(GlobalObjects.DataFolder);
            GlobalObjects.SERIALIZE_DATA.SerializeObjToXML(new cActCenterDetails { LsItems = arrItems.ToList() }, GlobalObjects.GetActDataPath(), true);
        }

        [Fact]
        public void InitData_Unregistered_KeepsTheOffersForThisSystemAndSource()
        {
            // Expected survivors: 1301 lists this machine's OS and excludes only the "partner"
            // source, which is not the default; 1302 is trial-only while the status is trial. 1303
            // has another OS, 1304 includes only "partner", 1305 is registered-only, 1306 has only
            // "de" text, and 7 was excluded through UpdateOfferExclusionProduct; all of these must
            // be dropped.
            cActItem oThisOS = Offer(1301);
            oThisOS.LsOSList.Add(GlobalObjects.oHardwareDetails.OS.ToUpper());
            oThisOS.ExclusionSrc.Add("partner");
            oThisOS.InstalledPath = sInstalledFile;
            cActItem oTrialOnly = Offer(1302);
            oTrialOnly.oNotiferType = eNotifyType.ShowInTrialOnly;
            cActItem oOtherOS = Offer(1303);
            oOtherOS.LsOSList.Add("Windows 95");
            cActItem oOtherSource = Offer(1304);
            oOtherSource.InclusioncSrc.Add("partner");
            cActItem oRegisteredOnly = Offer(1305);
            oRegisteredOnly.oNotiferType = eNotifyType.ShowInRegisterOnly;
            cActItem oGerman = Offer(1306);
            oGerman.TextDetails[0].LangCode = "de";
            // "Don't show again" in the offer dialog stores the product the same way.
            GlobalObjects.UpdateOfferExclusionProduct(7);
            WriteCatalogue(oThisOS, oTrialOnly, oOtherOS, oOtherSource, oRegisteredOnly, oGerman, Offer(7));

            oViewModel.InitData();

            // Survivors keep their catalogue order, and the registered list stays null in the
            // trial state.
            Assert.Equal(new[] { 1301, 1302 }, oViewModel.LsActItems.Select(x => x.ProductId));
            Assert.Null(oViewModel.LsActItemsReg);
            Assert.False(oViewModel.IsNoItemFound);
            // 1301's InstalledPath exists, so it shows the installed text; 1302 has no path, so it
            // shows the other text and its download link.
            Assert.True(oViewModel.LsActItems[0].InstallStatus);
            Assert.Equal("installed", oViewModel.LsActItems[0].DescHead1);
            Assert.Equal("not installed", oViewModel.LsActItems[1].DescHead1);
            Assert.Equal("download1302", oViewModel.LsActItems[1].SLinkUrl);
        }

        [Fact]
        public void InitData_Registered_ShowsTheCountrysPriceAndEmptiesTheListWhenNoneIsLeft()
        {
            // Registered, so offers go to LsActItemsReg with the buy link.
            GlobalObjects.LicManager.regDetails.RegStatus = eRegStats.Registered;
            cActItem oOffer = Offer(1311);
            oOffer.bShowEnglish = true;
            oOffer.LsPriceDetails.Add(new cPriceDetail { CountryCode = "eng", SalePriceDesc = "default price" });
            // Two prices: the "eng" default and one under this machine's upper-cased price country
            // code; the country one wins.
            oOffer.LsPriceDetails.Add(new cPriceDetail { CountryCode = GlobalObjects.GetCountryCodeForPrice(true).ToUpper(), SalePriceDesc = "country price" });
            cActItem oNoPrice = Offer(1312);
            WriteCatalogue(oOffer, oNoPrice);

            oViewModel.InitData();

            Assert.True(oViewModel.IsRegistered);
            // 1312 has no price and must be dropped, which leaves a single entry.
            Assert.Equal("country price", oViewModel.LsActItemsReg.Single().DescHead1);
            Assert.Equal("buy1311", oViewModel.LsActItemsReg[0].SLinkUrl);

            // A second InitData over a catalogue with only the priceless offer must replace the
            // earlier list rather than add to it, and must flag that nothing was found.
            WriteCatalogue(oNoPrice);
            oViewModel.InitData();

            Assert.Empty(oViewModel.LsActItemsReg);
            Assert.True(oViewModel.IsNoItemFound);
        }

        [Fact]
        public void ShowOfferCount_CountsTheOffersNotInstalled()
        {
            // The key only has to exist, so it is closed at once; Dispose removes it.
            Registry.CurrentUser.CreateSubKey(sKey).Close();
            cActItem oInRegistry = Offer(1321);
            // A registry install path is written with its hive name in front and flagged by
            // InstallTypeReg.
            oInRegistry.InstalledPath = @"HKEY_CURRENT_USER\" + sKey;
            oInRegistry.InstallTypeReg = true;
            cActItem oOnDisk = Offer(1322);
            oOnDisk.InstalledPath = sInstalledFile;
            cActItem oMissing = Offer(1323);
            oMissing.InstalledPath = sInstalledFile + ".old";
            // 1321 (key exists) and 1322 (file exists) count as installed; 1323 (the ".old" file
            // is missing) and 1324 (no path) do not, which gives a count of 2.
            WriteCatalogue(oInRegistry, oOnDisk, oMissing, Offer(1324));
            MainWindowViewModel oMainWindowViewModel = new MainWindowViewModel();

            oMainWindowViewModel.ShowOfferCount();

            Assert.Equal(2, oMainWindowViewModel.OfferCount);
        }
    }
}
