/*
 * Dialog names are listed with Unknown pinned at 0 and the rest following 1 to 22 in order, so
 * inserting a member renumbers all later ones.
 */
namespace TALREVIK.ViewModel
{
    public enum eNotifierDialogName
    {
        Unknown = 0,

        Settings,
        FeedBack,
        AboutUs,
        ActivateNow,
        Finish,
        ScanResult,
        CheckForUpdate,
        TechnicalSuport,
        FAQs,
        WebSite,
        BuyNowSlider,
        BuyNow,
        InstallNotice,
        TrustedPublisher,
        DriverDetailPopup,
        DetectingProblem,
        ActivateNowCustom,
        SystemInformation,
        SingleDrvDetailPopup,
        ScanCompletePopup,
        ToolBox,
        CERTIFIED
    }
}
