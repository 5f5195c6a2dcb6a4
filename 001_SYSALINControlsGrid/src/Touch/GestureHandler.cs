using System;
using System.Collections.Generic;
using SYSALIN.Controls.Grid.Util;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace SYSALIN.Controls.Grid.Touch
{
  /// <summary>
  /// Gesture handler for TouchControls
  /// </summary>
  public class GestureHandler
  {
    /// <summary>
    /// Start event argument
    /// </summary>
    private GestureEventArgs beginGestureEventArgs;
    /// <summary>
    /// Current event argument
    /// </summary>
    private GestureEventArgs currentGestureEventArgs;
    /// <summary>
    /// Start gesture argument
    /// </summary>
    private ulong beginGestureArguments;
    /// <summary>
    /// Current gesture argument
    /// </summary>
    private ulong currentGestureArguments;
    /// <summary>
    /// Windows param
    /// </summary>
    private IntPtr wParam;
    /// <summary>
    /// Windows param
    /// </summary>
    private IntPtr lParam;

    /// <summary>
    /// Inits the specified w param.
    /// </summary>
    /// <param name="wParam">The w param.</param>
    /// <param name="lParam">The l param.</param>
    public void Init(IntPtr wParam, IntPtr lParam)
    {
      this.wParam = wParam;
      this.lParam = lParam;
    }

    /// <summary>
    /// Gets the gesture config.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="want">The want.</param>
    /// <param name="block">The block.</param>
    /// <returns></returns>
    private WinAPI.GESTURECONFIG GetGestureConfig(GestureType type, int want, int block)
    {
      WinAPI.GESTURECONFIG ggc = new WinAPI.GESTURECONFIG();
      ggc.id = (int)type;

      if (type == GestureType.Pan)
      {
        // Pan always uses this fixed want and block mask; the values passed in by the caller are
        // ignored.
        ggc.want = 23;
        ggc.block = 8;
      }
      else
      {
        ggc.want = want;
        ggc.block = block;
      }
      return ggc;
    }

    /// <summary>
    /// Inits the config.
    /// </summary>
    /// <param name="windowHandle">The window handle.</param>
    /// <param name="types">The types.</param>
    /// <returns></returns>
    public bool InitConfig(IntPtr windowHandle, List<GestureType> types)
    {
      List<WinAPI.GESTURECONFIG> configs = new List<WinAPI.GESTURECONFIG>();

      // If All is in the list, only the single All entry is registered and the other entries are
      // skipped.
      if (types.Contains(GestureType.All))
      {
        configs.Add(this.GetGestureConfig(GestureType.All, 1, 0));
      }
      else
      {
        foreach (GestureType item in types)
        {
          configs.Add(this.GetGestureConfig(item, 1, 0));
        }
      }

      WinAPI.GESTURECONFIG[] array = configs.ToArray();
      // An empty list registers nothing and counts as success, which also avoids reading array[0]
      // below.
      if (array.Length <= 0)
        return true;
      return WinAPI.SetGestureConfig(windowHandle, 0, array.Length, array, Marshal.SizeOf(array[0]));
    }

    /// <summary>
    /// Traslates the windows-message into a EventArgs-derived object.
    /// </summary>
    /// <param name="control">The control.</param>
    /// <returns></returns>
    public GestureEventArgs GetGesture(Control control)
    {
      WinAPI.GESTUREINFO gi = new WinAPI.GESTUREINFO();
      gi.cbSize = (uint)Marshal.SizeOf(gi);
      if (!WinAPI.GetGestureInfo(this.lParam, ref gi))
        return null;

      // Gesture IDs 1 and 2 produce no event and return null, so no values are stored for them.
      if (gi.dwID == 1 || gi.dwID == 2)
        return null;

      GestureInfo gestureInfo = new GestureInfo();
      gestureInfo.Begin = (gi.dwFlags & (int)GestureFlags.GF_BEGIN) != 0;
      gestureInfo.End = (gi.dwFlags & (int)GestureFlags.GF_END) != 0;
      gestureInfo.Location = new Point(gi.ptsLocation.x, gi.ptsLocation.y);
      gestureInfo.GestureType = (GestureType)gi.dwID;
      gestureInfo.Inertia = (gi.dwFlags & (int)GestureFlags.GF_INERTIA) != 0;
      gestureInfo.ullArguments = gi.ullArguments;

      GestureEventArgs e = new GestureEventArgs(gestureInfo);

      int lowDword;

      switch (gi.dwID)
      {
        case (int)GestureType.Zoom:
          gestureInfo.ZoomDistance = gi.ullArguments;
          // The zoom factor is the ratio to the previous message's argument, not the first one.
          // For example, going from 200 to 250 gives 1.25; a begin message or a stored value of 0
          // gives 1.0, which also avoids dividing by zero.
          double zoomdist = this.currentGestureArguments;
          gestureInfo.ZoomFactor = gestureInfo.Begin || zoomdist == 0 ? 1.0 : (gi.ullArguments / zoomdist);
          break;

        case (int)GestureType.Pan:
          // The offset depends on StoreLastValues having stored an earlier pan message; if a
          // non-begin pan arrives first, currentGestureEventArgs is null.
          gestureInfo.OffSet = gestureInfo.Begin ? new Size(0, 0) : new Size(e.GestureInfo.X - this.currentGestureEventArgs.GestureInfo.X, e.GestureInfo.Y - this.currentGestureEventArgs.GestureInfo.Y);
          break;

        case (int)GestureType.Rotate:
          lowDword = WinAPI.LODWORD((long)gi.ullArguments);
          // Only the low 32 bits carry the angle; the sign is flipped before it is stored.
          gestureInfo.RotationAngle = -WinAPI.GID_ROTATE_ANGLE_FROM_ARGUMENT((ulong)lowDword);
          break;

        case (int)GestureType.TwoFingerTap:
          break;

        case (int)GestureType.PressAndTap:
          // On a begin message the delta comes from this message's argument; after that it is
          // taken from the argument saved when the gesture began.
          gestureInfo.Delta = gestureInfo.Begin ? new Point(WinAPI.LOWORD((int)gi.ullArguments), WinAPI.HIWORD((int)gi.ullArguments)) : new Point(WinAPI.LOWORD((int)this.beginGestureArguments), WinAPI.HIWORD((int)this.beginGestureArguments));
          break;
      }

      // The gesture info handle is closed only on this path; the early returns above leave it
      // open.
      WinAPI.CloseGestureInfoHandle(this.lParam);
      return e;
    }

    /// <summary>
    /// Both of these are used for zoom gestures.
    /// The first gesture is a begin-gesture who starts the zoom.
    /// The current gesture is the last gesture an is used for calculating
    /// the zoom-factor.
    /// </summary>
    /// <param name="gestureEventArgs">The gesture event args.</param>
    internal void StoreLastValues(GestureEventArgs gestureEventArgs)
    {
      // Begin values are replaced only on a begin message, while current values are replaced on
      // every message, so zoom and pan measure from the previous step.
      if (gestureEventArgs.GestureInfo.Begin)
      {
        this.beginGestureEventArgs = gestureEventArgs;
        this.beginGestureArguments = gestureEventArgs.GestureInfo.ullArguments;
      }

      this.currentGestureEventArgs = gestureEventArgs;
      this.currentGestureArguments = gestureEventArgs.GestureInfo.ullArguments;
    }
  }
}
