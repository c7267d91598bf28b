/*
 * Startup source kinds run 0 to 4. None has no Title, and both registry members share one title
 * key.
 */
using BelbeRio.Base;

namespace BelbeRio.Base.StartupManager
{
    public enum eStartupType
    {
        None,
        [Title("IDS_STP_TASK")]
        TaskSchedule,
        [Title("IDS_STP_REG")]
        RegistryDefault_64_32_view,
        [Title("IDS_STP_REG")]
        Registry32View,
        [Title("IDS_STP_STARTUP")]
        StartupFolder
    }
}
