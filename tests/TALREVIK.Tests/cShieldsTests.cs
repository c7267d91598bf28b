/*
 * Tests cShields' real-time monitors for Run values, application event log entries and the recycle
 * bin, and checks that the licence state decides whether they start. The constructor redirects the
 * event log and the desktop trash into a temporary folder through environment variables. It also
 * schedules cleanup of the Run values and sends every RealTimeMonitorItemFound event into a
 * blocking collection. Tests wait on that collection through NextFinding. Dispose stops the
 * monitors first, then resets the shared licence status and removes the registry values, the event
 * source and the variable overrides.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BelbeRio.Base;
using BelbeRio.Base.StartupManager;
using BelbeRio.Shield;
using BelbeRio.Shields;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The shields run as the program starts them, over the test's own Run values, Mono's local
    /// event log in a temporary folder (MONO_EVENTLOG_TYPE) and a temporary desktop trash
    /// (XDG_DATA_HOME), the recycle bin of the shell32 stand-in.
    /// </summary>
    [Collection("Security database")]
    public class cShieldsTests : IDisposable
    {
        // Names under 35 characters: the monitor tells entries apart by their display name, the
        // first 35 characters.
        private readonly string sName = "TalrevikTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// This name is put in the signature database, yet the first test expects it never to be
        /// reported.
        /// </summary>
        private readonly string sExcluded = "Dropbox" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly Action oRestoreVariables;
        private readonly Action oDeleteRunValues;
        private readonly string sFolder;
        private readonly string sTrash;
        private readonly cShields oShields = new cShields();
        /// <summary>
        /// Events are raised from the monitors' threads. A BlockingCollection lets the test thread
        /// wait for them with a timeout.
        /// </summary>
        private readonly BlockingCollection<KeyValuePair<cEnumsAll.eRealtimeMonitorType, object>> lsFound = new BlockingCollection<KeyValuePair<cEnumsAll.eRealtimeMonitorType, object>>();

        public cShieldsTests()
        {
            TestEnvironment.Init();
            sFolder = TestEnvironment.NewFolder();
            // XDG_DATA_HOME is set to sFolder below, so sFolder/Trash becomes the desktop trash
            // that the recycle-bin monitor watches.
            sTrash = Directory.CreateDirectory(Path.Combine(sFolder, "Trash", "files")).FullName;
            oRestoreVariables = TestEnvironment.SetVariables("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(sFolder, "EventLog"), "XDG_DATA_HOME", sFolder);
            oDeleteRunValues = TestEnvironment.DeleteRunValuesLater(sName + "A", sName + "B", sName + "C", sExcluded);
            // Makes sure the Run key exists before monitoring starts, so the startup monitor has a
            // key to watch.
            Registry.CurrentUser.CreateSubKey(TestEnvironment.RunKey).Close();
            oShields.RealTimeMonitorItemFound += (x, y) => lsFound.Add(new KeyValuePair<cEnumsAll.eRealtimeMonitorType, object>(x, y));
        }

        public void Dispose()
        {
            oShields.StopMonitoring();
            // The licence test sets Registered on this global object. Resetting it to Trial keeps
            // later tests able to start the monitors.
            GlobalObjects.LicManager.regDetails.RegStatus = eRegStats.Trial;
            oDeleteRunValues();
            // Removes the event source the log test writes under, if it exists.
            if (EventLog.SourceExists("TalrevikTest"))
                EventLog.DeleteEventSource("TalrevikTest");
            oRestoreVariables();
        }

        private static void WriteRunValues(params string[] arrNames)
        {
            foreach (string sValue in arrNames)
                TestEnvironment.WriteRunValue(sValue, "/nowhere/" + sValue + ".exe");
        }

        private KeyValuePair<cEnumsAll.eRealtimeMonitorType, object> NextFinding()
        {
            KeyValuePair<cEnumsAll.eRealtimeMonitorType, object> oFinding;
            // Waits up to 30 seconds. On failure, the message includes the program's log file, or
            // "nolog" if there is none.
            Assert.True(lsFound.TryTake(out oFinding, TimeSpan.FromSeconds(30)), "no finding" + (File.Exists(GlobalObjects.GetLogFilePath()) ? File.ReadAllText(GlobalObjects.GetLogFilePath()) : "nolog"));
            return oFinding;
        }

        private string MoveToTrash()
        {
            // Writes 7 bytes outside the trash and then moves the file in, so it appears there as
            // a new entry of 7 bytes.
            string sFile = Path.Combine(sFolder, "deleted.txt");
            File.WriteAllBytes(sFile, new byte[7]);
            File.Move(sFile, Path.Combine(sTrash, "deleted.txt"));
            return Path.Combine(sTrash, "deleted.txt");
        }

        [Fact]
        public void StartMonitoring_ReportsANewRunValueTheSignaturesName_NotAnExcludedOrCleanOne()
        {
            // The database lists A, B and the excluded name but not C. C is therefore clean, and
            // only A and B should be reported.
            TestEnvironment.NewSecurityDatabase("StartupTask", 4, new List<string> { sName + "A", sName + "B", sExcluded }).Dispose();
            oShields.StartMonitoring();

            // Three values in one change yield exactly one finding, for A.
            WriteRunValues(sExcluded, sName + "C", sName + "A");
            KeyValuePair<cEnumsAll.eRealtimeMonitorType, object> oFinding = NextFinding();
            // B comes with a later poll of the key, after the first change was handled whole.
            WriteRunValues(sName + "B");
            KeyValuePair<cEnumsAll.eRealtimeMonitorType, object> oLater = NextFinding();

            Assert.Equal(cEnumsAll.eRealtimeMonitorType.StartupItem, oFinding.Key);
            Assert.Equal(sName + "A", ((cStartupItem)oFinding.Value).Name);
            Assert.Equal(eScanStatus.Infected, ((cStartupItem)oFinding.Value).ScanStatus);
            Assert.Equal(sName + "B", ((cStartupItem)oLater.Value).Name);
            // Checked right away: no finding is waiting for C or the excluded value.
            Assert.Empty(lsFound);
        }

        [Fact]
        public void StartMonitoring_ReportsEachApplicationLogEntryByTheProgramItNames()
        {
            string sFirst = Path.Combine(sFolder, "first.exe");
            string sSecond = Path.Combine(sFolder, "second.exe");
            // Both programs are copies of this test assembly. The expected sAppName,
            // TALREVIK.Tests, matches that assembly rather than the file names.
            File.Copy(typeof(cShieldsTests).Assembly.Location, sFirst);
            File.Copy(typeof(cShieldsTests).Assembly.Location, sSecond);
            oShields.StartMonitoring();

            // Two Error entries with IDs 1000 and 1002. Their data strings carry a file name and a
            // full path.
            EventLog.WriteEvent("TalrevikTest", new EventInstance(1000, 0, EventLogEntryType.Error), "first.exe", sFirst);
            EventLog.WriteEvent("TalrevikTest", new EventInstance(1002, 0, EventLogEntryType.Error), "second.exe", sSecond);
            // The two findings may arrive in either order, so they are sorted by sEventID ("1000"
            // before "1002").
            List<cApplicationEventLogDetail> lsDetails = new[] { NextFinding(), NextFinding() }
                .Select(x => Assert.IsType<cApplicationEventLogDetail>(x.Value)).OrderBy(x => x.sEventID).ToList();

            Assert.Equal(new[] { "1000", "1002" }, lsDetails.Select(x => x.sEventID));
            Assert.Equal(new[] { sFirst, sSecond }, lsDetails.Select(x => x.sAppExePath));
            Assert.Equal("TALREVIK.Tests", lsDetails[0].sAppName);
        }

        [Fact]
        public void StartMonitoring_ReportsAFileMovedToTheRecycleBin()
        {
            oShields.StartMonitoring();

            string sDeleted = MoveToTrash();
            KeyValuePair<cEnumsAll.eRealtimeMonitorType, object> oFinding = NextFinding();

            Assert.Equal(cEnumsAll.eRealtimeMonitorType.RecycleBinItem, oFinding.Key);
            cRecycleBinItem oItem = (cRecycleBinItem)oFinding.Value;
            Assert.Equal(sDeleted, oItem.sDeletedItem);
            // One item of 7 bytes, matching the file written in MoveToTrash.
            Assert.Equal(1, oItem.TotalItemCount);
            Assert.Equal(7, oItem.TotalItemSize);
        }

        [Fact]
        public void StartMonitoring_StartsNothingUnlessTheLicenceIsInTrial()
        {
            // The shields' monitors, null until started.
            Func<IEnumerable<object>> lsMonitors = () => new[] { "oStartupMonitor", "oEventViewerMonitor", "oRecycleBinMonitor", "oSystemMonitor" }
                .Select(x => typeof(cShields).GetField(x, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oShields));
            // With a Registered licence, StartMonitoring must leave all four monitors null.
            GlobalObjects.LicManager.regDetails.RegStatus = eRegStats.Registered;
            oShields.StartMonitoring();

            Assert.All(lsMonitors(), Assert.Null);

            GlobalObjects.LicManager.regDetails.RegStatus = eRegStats.Trial;
            oShields.StartMonitoring();

            Assert.All(lsMonitors(), Assert.NotNull);
        }
    }
}
