using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using BelbeRio.Base;
using BelbeRio.Upgrader;

namespace TALREVIK.UIClasses
{
    /// <summary>
    /// Downloads and runs the installers of the offers the user accepted.
    /// </summary>
    public class cNotificationManager
    {
        /// <summary>
        /// Downloads the installer into the folder under its name in the URL, then runs it with its
        /// parameters and waits for it, so that a refreshed offer list shows the product installed.
        /// Failed when the download fails; a run that fails is only logged.
        /// </summary>
        public eDownloadStatus DowloadFile(string sUrl, string sSaveFolder, string sParams)
        {
            try
            {
                string sFile = Path.Combine(sSaveFolder, Path.GetFileName(new Uri(sUrl).LocalPath));
                using (WebClient oClient = new WebClient())
                {
                    oClient.DownloadFile(sUrl, sFile);
                }
                RunInstaller(sFile, sParams);
                return eDownloadStatus.Success;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cNotificationManager.DowloadFile", ex);
                return eDownloadStatus.Failed;
            }
        }

        private void RunInstaller(string sFile, string sParams)
        {
            try
            {
                using (Process oProcess = Process.Start(sFile, sParams))
                {
                    oProcess?.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cNotificationManager.RunInstaller", ex);
            }
        }
    }
}
