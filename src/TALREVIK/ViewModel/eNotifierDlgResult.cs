/*
 * Dialog outcomes run 0 to 11, so default(eNotifierDlgResult) reads as Unknown.
 */
using BelbeRio.Base;

namespace TALREVIK.ViewModel
{
    public enum eNotifierDlgResult
    {
        Unknown,
        BuyNow,
        AlreadyPurchased,
        Close,

        Cancel,
        Continue,
        Retry,
        ShieldAllow,
        ShieldBlock,

        Install,
        DontInstall,
        BuyNowWithDiscount
    }
}
