using System;
using System.Linq;
using System.Threading;
using BelbeRio.Base;
using Microsoft.Win32;

namespace BelbeRio.Shields
{
    /// <summary>
    /// Watches one registry key and raises RegChanged when what its filter names changes: the
    /// key's values (names and data) or its subkeys. The key is read again every second, a managed
    /// means that works on Windows and under Mono's registry alike.
    /// </summary>
    public class cRegistryMonitor
    {
        public event EventHandler RegChanged;

        private const int nPollInterval = 1000;

        private readonly RegistryHive oRegHive;
        private readonly string sRegistryKey;
        private readonly object oLock = new object();
        private Timer oTimer;
        private string sLastSnapshot;

        public cRegistryMonitor(RegistryHive oRegHive, string sRegistryKey)
        {
            this.oRegHive = oRegHive;
            this.sRegistryKey = sRegistryKey;
        }

        /// <summary>
        /// Set on a 64-bit machine's monitor of the 32-bit (WOW6432) view, as cStartupMonitor does:
        /// the key is read in the 32-bit view of the registry, else in the process's own view.
        /// </summary>
        public bool Is64BitMonitor { get; set; }

        public RegChangeNotifyFilter RegChangeNotifyFilter { get; set; } = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value;

        public bool IsMonitoring
        {
            get { return oTimer != null; }
        }

        public void Start()
        {
            try
            {
                lock (oLock)
                {
                    if (oTimer == null)
                    {
                        sLastSnapshot = ReadKey();
                        oTimer = new Timer(oTimer_Tick, null, nPollInterval, Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegistryMonitor.Start", ex);
            }
        }

        public void Stop()
        {
            try
            {
                lock (oLock)
                {
                    oTimer?.Dispose();
                    oTimer = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegistryMonitor.Stop", ex);
            }
        }

        private void oTimer_Tick(object oState)
        {
            try
            {
                string sSnapshot = ReadKey();
                if (sSnapshot != sLastSnapshot)
                {
                    sLastSnapshot = sSnapshot;
                    RegChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegistryMonitor.oTimer_Tick", ex);
            }
            finally
            {
                lock (oLock)
                {
                    oTimer?.Change(nPollInterval, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// The filtered content of the key as one text; empty when the key is missing.
        /// </summary>
        private string ReadKey()
        {
            using (RegistryKey oBaseKey = RegistryKey.OpenBaseKey(oRegHive, Is64BitMonitor ? RegistryView.Registry32 : RegistryView.Default))
            using (RegistryKey oKey = oBaseKey.OpenSubKey(sRegistryKey, false))
            {
                if (oKey == null)
                    return string.Empty;

                string sValues = !RegChangeNotifyFilter.HasFlag(RegChangeNotifyFilter.Value) ? string.Empty
                    : string.Join("\n", oKey.GetValueNames().Select(x => x + "=" + ValueText(oKey.GetValue(x, null, RegistryValueOptions.DoNotExpandEnvironmentNames))));
                string sSubKeys = !RegChangeNotifyFilter.HasFlag(RegChangeNotifyFilter.Key) ? string.Empty : string.Join("\n", oKey.GetSubKeyNames());
                return sValues + "\0" + sSubKeys;
            }
        }

        private static string ValueText(object oValue)
        {
            if (oValue is byte[])
                return BitConverter.ToString((byte[])oValue);
            if (oValue is string[])
                return string.Join("\0", (string[])oValue);
            return Convert.ToString(oValue);
        }
    }
}
