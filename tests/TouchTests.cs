using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Touch;
using SYSALIN.Controls.Grid.Util;
using Xunit;

namespace Tests
{
    public class TouchTests
    {
        /// <summary>
        /// Sends WM_GESTURE as Windows does: lParam carries the gesture info handle, which the
        /// user32 stand-in reads as the address of a GESTUREINFO.
        /// </summary>
        private static void SendGesture(Control control, int flags, ulong arguments)
        {
            WinAPI.GESTUREINFO gi = new WinAPI.GESTUREINFO
            {
                cbSize = (uint)Marshal.SizeOf(typeof(WinAPI.GESTUREINFO)),
                dwFlags = flags,
                dwID = (int)GestureType.Zoom,
                ptsLocation = new WinAPI.POINTS { x = 10, y = 20 },
                ullArguments = arguments
            };
            // lParam must be an address, so the struct goes into unmanaged memory, freed in
            // finally even when an assert fails.
            IntPtr info = Marshal.AllocHGlobal(Marshal.SizeOf(gi));
            try
            {
                Marshal.StructureToPtr(gi, info, false);
                // 281 is the WM_GESTURE message.
                Message m = Message.Create(control.Handle, 281, IntPtr.Zero, info);
                // Going through WindowTarget makes the control handle it as a window message.
                control.WindowTarget.OnMessage(ref m);
                // A result of 1 means the control handled the gesture.
                Assert.Equal((IntPtr)1, m.Result);
            }
            finally
            {
                Marshal.FreeHGlobal(info);
            }
        }

        [Fact]
        public void ZoomGestureReachesZoomGestureInput()
        {
            using (TouchControl control = new TouchControl())
            {
                control.AddAllowedGestureType(GestureType.Zoom);
                control.CreateControl();
                List<GestureInfo> zooms = new List<GestureInfo>();
                control.ZoomGestureInput += (s, e) => zooms.Add(e.GestureInfo);

                SendGesture(control, (int)GestureFlags.GF_BEGIN, 200);
                SendGesture(control, 0, 250);

                Assert.Equal(2, zooms.Count);
                Assert.True(zooms[0].Begin);
                Assert.Equal(10, zooms[0].X);
                Assert.Equal(20, zooms[0].Y);
                // The begin message has no earlier distance, so its factor is 1.0.
                Assert.Equal(1.0, zooms[0].ZoomFactor);
                // The factor is the ratio to the previous message's distance.
                Assert.Equal(250, zooms[1].ZoomDistance);
                // 250 / 200 = 1.25.
                Assert.Equal(1.25, zooms[1].ZoomFactor);
            }
        }
    }
}
