/*
 * Scan states run from -1 to 2, and None and NotScanned share one title key, so only their values
 * tell them apart.
 */
using BelbeRio.Base;

namespace BelbeRio.Base.StartupManager
{
    public enum eScanStatus
    {
        [Title("IDS_NOT_SCANNED")]
        None = -1,

        [Title("IDS_NOT_SCANNED")]
        NotScanned = 0,

        [Title("IDS_SAFE")]
        Clean = 1,

        [Title("IDS_UNSAFE")]
        Infected = 2
    }
}
