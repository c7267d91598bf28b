/*
 * Purchase plans run 0 to 5, with None as the default and Free last.
 */
namespace TALREVIK.ViewModel
{
    public enum AppPurchasePlan
    {
        None,
        Premium,
        Standard,
        Basic,
        PremiumPlus,
        Free
    }
}
