/*
 * Declares the user32 calls a window uses to find its parent and to set up, read and release touch
 * gestures, the structures they marshal, and helpers that unpack packed message values. A
 * GESTURECONFIG array goes to SetGestureConfig; GetGestureInfo fills a GESTUREINFO from a gesture
 * handle, which needs its cbSize set first, and CloseGestureInfoHandle releases that handle.
 */
using System;
using System.Runtime.InteropServices;

namespace SYSALIN.Controls.Grid.Util
{
    /// <summary>
    /// The user32 functions and structures of window parents and touch gestures.
    /// </summary>
    public static class WinAPI
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct GESTURECONFIG
        {
            /// <summary>
            /// id is a gesture id such as a GestureType value; want and block are the flag masks to
            /// turn on and off for it.
            /// </summary>
            public int id;
            public int want;
            public int block;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTS
        {
            public short x;
            public short y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GESTUREINFO
        {
            public uint cbSize;
            public int dwFlags;
            public int dwID;
            public IntPtr hwndTarget;
            public POINTS ptsLocation;
            public int dwInstanceID;
            public int dwSequenceID;
            public ulong ullArguments;
            public uint cbExtraArgs;
        }

        [DllImport("user32")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetGestureConfig(IntPtr hWnd, int dwReserved, int cIDs, [In] GESTURECONFIG[] pGestureConfig, int cbSize);

        [DllImport("user32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetGestureInfo(IntPtr hGestureInfo, ref GESTUREINFO pGestureInfo);

        [DllImport("user32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseGestureInfoHandle(IntPtr hGestureInfo);

        /// <summary>
        /// Keeps the low 32 bits, so 0x100000005 gives 5; a low half with bit 31 set comes out
        /// negative.
        /// </summary>
        public static int LODWORD(long value)
        {
            return (int)(value & 0xFFFFFFFF);
        }

        public static int LOWORD(int value)
        {
            return value & 0xFFFF;
        }

        /// <summary>
        /// The mask after the arithmetic shift keeps the result in 0..65535 for negative input;
        /// 0x00030002 gives 3 here and 2 from LOWORD.
        /// </summary>
        public static int HIWORD(int value)
        {
            return (value >> 16) & 0xFFFF;
        }

        /// <summary>
        /// The angle in radians that a rotate gesture carries in its argument (0..65535 for -2pi..2pi).
        /// </summary>
        public static double GID_ROTATE_ANGLE_FROM_ARGUMENT(ulong arg)
        {
            // Linear map: 0 gives -2π, 32767.5 gives 0 and 65535 gives 2π.
            return (arg / 65535.0) * 4.0 * Math.PI - 2.0 * Math.PI;
        }
    }
}
