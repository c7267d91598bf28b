/*
 * Wraps cMFTFileScanner for callers that work with DriveInfo objects. GetAllFolderAndFiles creates
 * a scanner and keeps it in oMFTFileScanner while FindAllFiles runs, so StopScan can set its stop
 * flag. The field is cleared afterwards, so StopScan called outside a running scan does nothing.
 * GetAllDirectory and GetAllFiles return new empty lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using BelbeRio.Base;
using BelbeRio.Utility;

namespace BelbeRio.MFT
{
    /// <summary>
    /// Class cMFTUtils
    /// </summary>
    public class cMFTUtils
    {
        /// <summary>
        /// Non-null only while GetAllFolderAndFiles is running; StopScan reads it to reach the
        /// active scanner.
        /// </summary>
        internal cMFTFileScanner oMFTFileScanner;

        /// <summary>
        /// Get all directory
        /// </summary>
        /// <param name="oDriveInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<string> GetAllDirectory(DriveInfo oDriveInfo)
        {
            List<string> lsFolders = null;

            try
            {
                lsFolders = new List<string>();

                // The return value is fixed before finally runs, so nulling the local there does
                // not change what the caller receives.
                return lsFolders;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return lsFolders;
            }
            finally
            {
                lsFolders = null;

                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Get all files
        /// </summary>
        /// <param name="oDriveInfo"></param>
        /// <param name="arrFileTypes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<string> GetAllFiles(DriveInfo oDriveInfo, string[] arrFileTypes)
        {
            List<string> lsFiles = new List<string>();

            try
            {
                lsFiles = new List<string>();

                // As in GetAllDirectory, the list is returned before the finally block clears the
                // local.
                return lsFiles;

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return lsFiles;
            }
            finally
            {
                lsFiles = null;

                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Get all files
        /// </summary>
        /// <param name="oDriveInfo"></param>
        /// <param name="arrFileTypes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Dictionary<string, List<string>> GetAllFolderAndFiles(DriveInfo oDriveInfo, string[] arrFileTypes)
        {
            Dictionary<string, List<string>> dicFiles = null;

            try
            {
                dicFiles = new Dictionary<string, List<string>>();

                oMFTFileScanner = new cMFTFileScanner();
                // Passes a name such as "C:\", which the scanner trims itself; results are written
                // into dicFiles and survive an early stop.
                oMFTFileScanner.FindAllFiles(oDriveInfo.Name, ref dicFiles);
                return dicFiles;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return dicFiles;
            }
            finally
            {
                dicFiles = null;
                // From here on, StopScan finds no scanner to signal.
                oMFTFileScanner = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Stop scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StopScan()
        {
            try
            {
                if (oMFTFileScanner != null)
                {
                    // FindAllFiles checks this flag inside its loops and stops with whatever it
                    // has gathered so far.
                    oMFTFileScanner.bIsStopScan = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }
    }
}
