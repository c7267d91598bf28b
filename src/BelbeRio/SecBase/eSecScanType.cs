/*
 * Security scan kinds are valued 0 to 17 in order. Files through Products carry Title strings that
 * are short plain names rather than IDS_ keys, while None and the last four members have no Title.
 */
using BelbeRio.Base;

namespace BelbeRio.SecBase
{
    public enum eSecScanType
    {
        None,
        [Title("files")]
        Files,
        [Title("folders")]
        Folders,
        [Title("services")]
        Services,
        [Title("softwares")]
        Softwares,
        [Title("regkeyvalues")]
        RegKeyVal,
        [Title("clsid")]
        RegCLSID,
        [Title("tasks")]
        Startuptasks,
        [Title("chrmext")]
        ChromeExtensions,
        [Title("chrmfiles")]
        ChromeFiles,
        [Title("ffxext")]
        FireFoxExtensions,
        [Title("ffxfiles")]
        FireFoxFiles,
        [Title("ieurls")]
        IEUrls,
        [Title("Productids")]
        Products,
        // The scans below read no signature table of their own.
        Md5CRC,
        BrowserSetting,
        Fixonhomes,
        FF_AcceleratorEngine
    }
}
