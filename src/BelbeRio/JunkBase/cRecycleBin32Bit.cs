/*
 * Has the same shell32 recycle bin bindings as the 8-byte variant, but with 4-byte struct packing,
 * which matches the 32-bit layout of the query structure.
 */
using BelbeRio.Base;
using System;
using System.Runtime.InteropServices;

namespace BelbeRio.JunkBase
{
    public class cRecycleBin32Bit
    {
        /// <summary>
        /// Pack = 4 puts i64Size at offset 4 right after cbSize, so the struct is 4 bytes smaller
        /// than with 8-byte packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct SHQUERYRBINFO
        {
            public Int32 cbSize;
            public UInt64 i64Size;
            public UInt64 i64NumItems;
        }

        private enum RecycleFlags : int
        {
            SHERB_NOCONFIRMATION = 0x00000001,
            SHERB_NOPROGRESSUI = 0x00000001,
            SHERB_NOSOUND = 0x00000004
        }

        /// <summary>
        /// Without SetLastError, Marshal.GetLastWin32Error gives no meaningful value after this
        /// call.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHQueryRecycleBin([MarshalAs(UnmanagedType.LPTStr)] string pszRootPath, ref SHQUERYRBINFO pSHQueryRBInfo);

        [DllImport("shell32.dll")]
        static extern int SHEmptyRecycleBin(IntPtr hwnd, string psrRootPath, RecycleFlags dwFlags);

        public static void emptyRecycleBin()
        {
            // A null root path clears every drive's recycle bin with no confirmation prompt.
            SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHERB_NOCONFIRMATION);
        }
    }
}
