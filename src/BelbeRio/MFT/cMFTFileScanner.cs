/*
 * Lists the files and folders of a volume by reading its USN records through DeviceIoControl, and
 * groups the results by folder. FindAllFiles allocates one 64 KB buffer and opens the volume with
 * OpenVolume. It then asks for batches of records, each batch starting at the reference number the
 * previous batch handed back in its first eight bytes. Each record becomes a FileSystemNode keyed
 * by its file reference number, and afterwards parent links are followed to build full lowercase
 * paths. The handle and buffer are fields shared with CleanupObjects, which runs in the finally
 * block, and bIsStopScan, set from outside, ends each loop early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using BelbeRio.Base;
using BelbeRio.Utility;

namespace BelbeRio.MFT
{
    public class cMFTFileScanner
    {
        #region IOCTL
        public delegate void FileFound_Delegate(string sFileName, long lSize);

        public delegate void IsMatch_Delegate(string sFileName, FileAttribute eAttributes, ref bool bIsMatch);

        public delegate void Progress_Delegate(string sMessage);

        /// <summary>
        /// Checked before each batch, before each record and before each node; setting it to true
        /// makes FindAllFiles stop and keep whatever it has already added to the dictionary.
        /// </summary>
        internal bool bIsStopScan;
        /// <summary>
        /// Volume handle opened by FindAllFiles through OpenVolume and closed by CleanupObjects.
        /// </summary>
        IntPtr nIntPtr_hCreateFile;
        /// <summary>
        /// Unmanaged output buffer for DeviceIoControl; FindAllFiles returns at once if this is
        /// already nonzero when it starts.
        /// </summary>
        IntPtr nIntPtrBuffer;
        int nBufferSize = 0;
        string m_DriveLetter;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool DeviceIoControl(
          IntPtr hDevice,
          int dwIoControlCode,
          ref MFT_ENUM_DATA lpInBuffer,
          int nInBufferSize,
          IntPtr lpOutBuffer,
          int nOutBufferSize,
          ref int lpBytesReturned,
          IntPtr lpOverlapped);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CreateFile(
          string lpFileName,
          int dwDesiredAccess,
          int dwShareMode,
          IntPtr lpSecurityAttributes,
          int dwCreationDisposition,
          int dwFlagsAndAttributes,
          IntPtr hTemplateFile);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int CloseHandle(IntPtr lpObject);

        [DllImport("ntdll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int NtCreateFile(
          ref IntPtr FileHandle,
          int DesiredAccess,
          ref OBJECT_ATTRIBUTES ObjectAttributes,
          ref IO_STATUS_BLOCK IoStatusBlock,
          int AllocationSize,
          int FileAttribs,
          int SharedAccess,
          int CreationDisposition,
          int CreateOptions,
          int EaBuffer,
          int EaLength);

        [DllImport("ntdll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int NtQueryInformationFile(
          IntPtr FileHandle,
          ref IO_STATUS_BLOCK IoStatusBlock,
          IntPtr FileInformation,
          int Length,
          int FileInformationClass);

        /// <summary>
        /// Open volume
        /// </summary>
        /// <param name="sDriveLetter"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntPtr OpenVolume(string sDriveLetter)
        {

            IntPtr hVolume = default;
            try
            {
                m_DriveLetter = sDriveLetter;
                // The \\.\ prefix opens the volume itself, such as \\.\C:, rather than a file on
                // it, which is why FindAllFiles strips the trailing backslash before calling.
                hVolume = CreateFile(@"\\.\" + sDriveLetter, -2147483648, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(string.Format("cMFTFileScanner.OpenVolume()"), ex);
            }

            return hVolume;
        }

        /// <summary>
        /// Safely clean up all allocated objects
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CleanupObjects()
        {
            try
            {
                if (nIntPtr_hCreateFile != IntPtr.Zero)
                {
                    CloseHandle(nIntPtr_hCreateFile);
                    nIntPtr_hCreateFile = new IntPtr(-1);
                }

                if (nIntPtrBuffer != IntPtr.Zero)
                {
                    // Frees the AllocHGlobal buffer and zeroes the field so it no longer points at
                    // released memory.
                    Marshal.FreeHGlobal(nIntPtrBuffer);
                    nIntPtrBuffer = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("cMFTFileScanner.CleanupObjects()"), ex);
            }
        }

        /// <summary>
        /// Private struct MFT_ENUM_DATA
        /// </summary>
        private struct MFT_ENUM_DATA
        {
            /// <summary>
            /// Input to each enumeration call: the reference number to start from and the USN range
            /// to accept; FindAllFiles starts at 0 and advances this field after every batch.
            /// </summary>
            public long StartFileReferenceNumber;
            public long LowUsn;
            public long HighUsn;
        }


        //def OBJECT_ATTRIBUTES
        private struct UNICODE_STRING
        {
            public short Length;
            public short MaximumLength;
            public IntPtr Buffer;
        }
        private struct OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public int SecurityDescriptor;
            public int SecurityQualityOfService;
        }

        private struct IO_STATUS_BLOCK
        {
            public int Status;
            public int Information;
        }


        private class FileSystemNode
        {
            /// <summary>
            /// Key in FileMap; nParentFRN points to the parent folder's node, which path building
            /// follows upward.
            /// </summary>
            public long nFRN;
            public long nParentFRN;
            public string sFileName;
            /// <summary>
            /// Holds true when the record's Directory attribute bit is clear.
            /// </summary>
            public bool IsFile;
            public bool IsSystemProtected;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FileSystemNode(long nFRN, long nParentFRN, string sFileName, bool bIsFile, bool IsSystemProtected)
            {
                this.nFRN = nFRN;
                this.nParentFRN = nParentFRN;
                this.sFileName = sFileName;
                this.IsFile = bIsFile;
                this.IsSystemProtected = IsSystemProtected;
            }

        }
        /// <summary>
        /// Sequential layout matches the fixed header of a native record so PtrToStructure can read
        /// it in place; the variable-length name follows at FileNameOffset bytes from the record
        /// start.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct USN_RECORD
        {
            public int RecordLength;
            public short MajorVersion;
            public short MinorVersion;
            public long FileReferenceNumber;
            public long ParentFileReferenceNumber;
            public long Usn;
            public long TimeStamp;
            public int Reason;
            public int SourceInfo;
            public int SecurityId;
            public FileAttribute FileAttributes;
            public short FileNameLength;
            public short FileNameOffset;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FindAllFiles(string sDriveLetter, ref Dictionary<string, List<string>> dicFiles)
        {
            Dictionary<long, FileSystemNode> FileMap = null;
            try
            {
                USN_RECORD UsnRecord = default;
                MFT_ENUM_DATA MftEnumData = default;
                int nRetBytes = 0;
                int nPos = 0;

                FileMap = new Dictionary<long, FileSystemNode>();
                bool bIsDirectory = false;
                bool bIsSystemProtected = false;

                if (nIntPtrBuffer.ToInt64() != 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(@"The private function FindAllFiles can be called just once!");

                    return;
                }

                nBufferSize = 65536;
                nIntPtrBuffer = Marshal.AllocHGlobal(nBufferSize);


                // Turns a name such as "C:\" into "C:", which serves both to open the volume and
                // as the prefix of every built path.
                sDriveLetter = sDriveLetter.TrimEnd('\\');
                nIntPtr_hCreateFile = OpenVolume(sDriveLetter);
                // -1 is the value CreateFile returns when it cannot open the handle.
                if (nIntPtr_hCreateFile == (IntPtr)(-1))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(@"An error has ocurred when open the MFT, this can be caused because the volume is in use by another process or system files are being protected.");

                    CleanupObjects();

                    return;
                }


                // Starting at reference 0 with a USN range of 0 to Int64.MaxValue lets every
                // record through.
                MftEnumData.StartFileReferenceNumber = 0;
                MftEnumData.LowUsn = 0;
                MftEnumData.HighUsn = Int64.MaxValue;

                for (; ; )
                {
                    /*
                     * Get all usn records
                     * */
                    if (bIsStopScan || DeviceIoControl(nIntPtr_hCreateFile, 590003, ref MftEnumData, Marshal.SizeOf(MftEnumData), nIntPtrBuffer, nBufferSize, ref nRetBytes, IntPtr.Zero) == false)
                    {
                        break;
                    }

                    // nPos keeps the batch size because the record loop counts nRetBytes down.
                    nPos = nRetBytes;

                    // Records begin right after the 8-byte header.
                    IntPtr nUsnRecordPtr = new IntPtr(nIntPtrBuffer.ToInt64() + 8);

                    /*
                     * Analize files and folders
                     * */
                    while (nRetBytes > 8)
                    {
                        try
                        {
                            if (bIsStopScan)
                            {
                                break;
                            }

                            UsnRecord = (USN_RECORD)Marshal.PtrToStructure(nUsnRecordPtr, UsnRecord.GetType());

                            // FileNameLength is in bytes and the name is UTF-16, so a length of 20
                            // gives 10 characters.
                            string sFileName = Marshal.PtrToStringUni(new IntPtr(nUsnRecordPtr.ToInt64() + UsnRecord.FileNameOffset), UsnRecord.FileNameLength / 2);

                            // bIsDirectory ends up true when the Directory bit is clear, and it is
                            // passed on as the node's IsFile flag.
                            bIsDirectory = !((UsnRecord.FileAttributes & FileAttribute.Directory) == FileAttribute.Directory);

                            // Only non-directory entries can be marked system protected; such
                            // files are later left out of the dictionary.
                            bIsSystemProtected = bIsDirectory ? (UsnRecord.FileAttributes & FileAttribute.System) == FileAttribute.System : false;

                            // Add throws on a repeated reference number, and the catch below then
                            // steps past that record by its length.
                            FileMap.Add(UsnRecord.FileReferenceNumber, new FileSystemNode(UsnRecord.FileReferenceNumber, UsnRecord.ParentFileReferenceNumber, sFileName, bIsDirectory, bIsSystemProtected));

                            nUsnRecordPtr = new IntPtr(nUsnRecordPtr.ToInt64() + UsnRecord.RecordLength);

                            nRetBytes -= UsnRecord.RecordLength;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(string.Format("cMFTFileScanner.FindAllFiles()"), ex);
                            // The record that failed is passed over by its own length, the first
                            // field of USN_RECORD, so the loop goes on with the next one.
                            int nRecordLength = Marshal.ReadInt32(nUsnRecordPtr);
                            nUsnRecordPtr = new IntPtr(nUsnRecordPtr.ToInt64() + nRecordLength);
                            nRetBytes -= nRecordLength;
                        }

                    }

                    // The batch header says where the next call should resume.
                    MftEnumData.StartFileReferenceNumber = Marshal.ReadInt64(nIntPtrBuffer);

                    // A batch holding only the header and no records means the enumeration is
                    // finished.
                    if (nPos <= 8)
                    {
                        break;
                    }
                }

                /*
                 * Build full path
                 * */
                foreach (FileSystemNode oFileSystemNode in FileMap.Values)
                {
                    try
                    {
                        if (bIsStopScan)
                        {
                            break;
                        }

                        if (oFileSystemNode.IsFile)
                        {
                            string sFileFullPath = oFileSystemNode.sFileName;
                            FileSystemNode oFileSystemNodeParent = oFileSystemNode;

                            // Names are prepended for as long as each parent reference is found in
                            // FileMap; the walk stops at the first parent that was not enumerated.
                            while (FileMap.TryGetValue(oFileSystemNodeParent.nParentFRN, out oFileSystemNodeParent) == true)
                            {
                                sFileFullPath = oFileSystemNodeParent.sFileName + @"\" + sFileFullPath;
                            }

                            sFileFullPath = (sDriveLetter + @"\" + sFileFullPath).ToLower();

                            // For example, a.txt under docs becomes "c:\docs\a.txt" with the key
                            // "c:\docs", while a file in the root gives "c:\a.txt", whose folder
                            // "c:" gets its backslash back as "c:\".
                            string DirectoryPath = sFileFullPath.Substring(0, sFileFullPath.LastIndexOf(@"\"));

                            if (DirectoryPath.EndsWith(@":"))
                            {
                                DirectoryPath = DirectoryPath + @"\";
                            }

                            // System-protected files are not listed, though their folder still
                            // gets a key from its own directory node.
                            if (!oFileSystemNode.IsSystemProtected)
                            {
                                if (dicFiles.ContainsKey(DirectoryPath))
                                {
                                    // File names are stored lowercase, matching the lowercase
                                    // keys.
                                    dicFiles[DirectoryPath].Add(oFileSystemNode.sFileName.ToLower());
                                }
                                else
                                {
                                    dicFiles.Add(DirectoryPath, new List<string> { oFileSystemNode.sFileName.ToLower() });
                                }
                            }
                        }
                        else
                        {
                            string sDirectoryFullPath = oFileSystemNode.sFileName;
                            FileSystemNode oFileSystemNodeParent = oFileSystemNode;

                            while (FileMap.TryGetValue(oFileSystemNodeParent.nParentFRN, out oFileSystemNodeParent) == true)
                            {
                                sDirectoryFullPath = oFileSystemNodeParent.sFileName + @"\" + sDirectoryFullPath;
                            }

                            sDirectoryFullPath = (sDriveLetter + @"\" + sDirectoryFullPath).ToLower();

                            if (sDirectoryFullPath.EndsWith(@":"))
                            {
                                sDirectoryFullPath = sDirectoryFullPath + @"\";
                            }

                            // Every directory gets a key, even with no listed files, so empty
                            // folders appear with an empty list; ContainsKey avoids a duplicate
                            // when one of its files created the key first.
                            if (!dicFiles.ContainsKey(sDirectoryFullPath))
                            {
                                dicFiles.Add(sDirectoryFullPath, new List<string> { });
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one node is logged and the loop moves on to the next node.
                        GlobalObjects.AppLogger.LogException(string.Format("cMFTFileScanner.FindAllFiles()"), ex);

                    }

                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("cMFTFileScanner.FindAllFiles()"), ex);
            }
            finally
            {
                FileMap = null;
                // Runs on every exit path, including the early returns, so the handle and buffer
                // are released.
                CleanupObjects();
            }

        }
    }
}
