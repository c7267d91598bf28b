/*
 * Turns file creations inside the recycle bin folders into ApplicationEventFound notifications
 * that carry the new file's full path. StartRecycleBinMonitor first tears down earlier watchers
 * through StopRecycleBinMonitor. It then builds one recursive FileSystemWatcher per folder from
 * GetRecycleBinFolders and keeps each in a shared list, which StopRecycleBinMonitor unhooks,
 * disposes and empties. Failures are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;

namespace BelbeRio.Shields
{
    /// <summary>
    /// Watches the recycle bin's folders and raises ApplicationEventFound with the path of each
    /// file that arrives there.
    /// </summary>
    public class cRecycleBinMonitor
    {
        public event delApplicationEventFound ApplicationEventFound;
        public delegate void delApplicationEventFound(string sPath);

        /// <summary>
        /// Holds only the watchers that were created without throwing; StopRecycleBinMonitor
        /// empties it.
        /// </summary>
        private List<FileSystemWatcher> lstFileSystemWatcher = new List<FileSystemWatcher>();

        internal void StartRecycleBinMonitor()
        {
            try
            {
                // Stopping first lets a repeated start replace the watchers instead of adding a
                // second set that would report each file twice.
                StopRecycleBinMonitor();
                foreach (string sFolder in GetRecycleBinFolders())
                {
                    // A folder that is missing or can't be watched is logged and skipped, and the
                    // other folders are still watched.
                    try
                    {
                        FileSystemWatcher oFileSystemWatcher = new FileSystemWatcher(sFolder);
                        // Deleted items land in subfolders below the watched root, so a watch of
                        // the root alone would miss them.
                        oFileSystemWatcher.IncludeSubdirectories = true;
                        oFileSystemWatcher.Created += new FileSystemEventHandler(oFileSystemWatcher_Created);
                        oFileSystemWatcher.EnableRaisingEvents = true;
                        lstFileSystemWatcher.Add(oFileSystemWatcher);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cRecycleBinMonitor.StartRecycleBinMonitor", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRecycleBinMonitor.StartRecycleBinMonitor", ex);
            }
        }

        internal void StopRecycleBinMonitor()
        {
            try
            {
                foreach (FileSystemWatcher oFileSystemWatcher in lstFileSystemWatcher)
                {
                    // A new delegate for the same method and target compares equal, so this
                    // removes the handler added at start.
                    oFileSystemWatcher.Created -= new FileSystemEventHandler(oFileSystemWatcher_Created);
                    oFileSystemWatcher.EnableRaisingEvents = false;
                    oFileSystemWatcher.Dispose();
                }
                lstFileSystemWatcher.Clear();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRecycleBinMonitor.StopRecycleBinMonitor", ex);
            }
        }

        private void oFileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Runs on a watcher thread; a subscriber's exception is logged here so it doesn't
                // escape the watcher callback.
                ApplicationEventFound?.Invoke(e.FullPath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRecycleBinMonitor.oFileSystemWatcher_Created", ex);
            }
        }

        /// <summary>
        /// Windows keeps a $Recycle.Bin folder on each fixed drive; elsewhere the bin is the desktop
        /// trash (LocalApplicationData\Trash), which the shell32 stand-in counts.
        /// </summary>
        private static IEnumerable<string> GetRecycleBinFolders()
        {
            // Removable, network and not-ready drives get no watcher; for example, fixed drives C:
            // and D: give C:\$Recycle.Bin and D:\$Recycle.Bin.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Fixed && x.IsReady).Select(x => Path.Combine(x.RootDirectory.FullName, "$Recycle.Bin"));
            return new[] { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Trash") };
        }
    }
}
