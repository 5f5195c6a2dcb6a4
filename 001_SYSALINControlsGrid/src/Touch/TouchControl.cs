using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Touch
{
  /// <summary>
  /// The base control for receiving Touch-Gestures.
  /// </summary>
  public class TouchControl : Control
  {
    /// <summary>
    /// Be notified for zoom-gestures
    /// </summary>
    public event EventHandler<GestureEventArgs> ZoomGestureInput;

    /// <summary>
    /// Be notified for rotate-gestures
    /// </summary>
    public event EventHandler<GestureEventArgs> RotateGestureInput;

    /// <summary>
    /// Be notified for pan-gestures
    /// </summary>
    public event EventHandler<GestureEventArgs> PanGestureInput;

    /// <summary>
    /// Be notified for pressandtap-gestures
    /// </summary>
    public event EventHandler<GestureEventArgs> PressAndTapGestureInput;

    /// <summary>
    /// Be notified for twofingertap-gestures
    /// </summary>
    public event EventHandler<GestureEventArgs> TwoFingerTapGestureInput;

    /// <summary>
    /// The allowed gesture-types
    /// </summary>
    private List<GestureType> allowedTypes = new List<GestureType>();

    /// <summary>
    /// The object which translates Windows-Messages
    /// into .NET-friendly messages and arguments
    /// </summary>
    private GestureHandler gestureHandler = new GestureHandler();

    /// <summary>
    /// Initializes a new instance of the <see cref="TouchControl"/> class.
    /// </summary>
    public TouchControl()
    {
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.UserMouse, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    }

    /// <summary>
    /// Adds a gesture-type to the list of allowed gestures.
    /// </summary>
    /// <param name="type">The type.</param>
    public virtual void AddAllowedGestureType(GestureType type)
    {
      // Duplicate types are ignored, so the list holds each type at most once.
      if (this.allowedTypes.Contains(type))
        return;

      this.allowedTypes.Add(type);
    }

    /// <summary>
    /// Called when [pan gesture input].
    /// </summary>
    /// <param name="args">The args.</param>
    protected virtual void OnPanGestureInput(GestureEventArgs args)
    {
      if (PanGestureInput != null)
        PanGestureInput(this, args);
    }

    /// <summary>
    /// Called when [zoom gesture input].
    /// </summary>
    /// <param name="args">The args.</param>
    protected virtual void OnZoomGestureInput(GestureEventArgs args)
    {
      if (ZoomGestureInput != null)
        ZoomGestureInput(this, args);
    }

    /// <summary>
    /// Called when [rotate gesture input].
    /// </summary>
    /// <param name="args">The args.</param>
    protected virtual void OnRotateGestureInput(GestureEventArgs args)
    {
      if (RotateGestureInput != null)
        RotateGestureInput(this, args);
    }

    /// <summary>
    /// Called when [press and tap gesture input].
    /// </summary>
    /// <param name="args">The args.</param>
    protected virtual void OnPressAndTapGestureInput(GestureEventArgs args)
    {
      if (this.PressAndTapGestureInput != null)
        this.PressAndTapGestureInput(this, args);
    }

    /// <summary>
    /// Called when [two finger tap gesture input].
    /// </summary>
    /// <param name="args">The args.</param>
    protected virtual void OnTwoFingerTapGestureInput(GestureEventArgs args)
    {
      if (this.TwoFingerTapGestureInput != null)
        this.TwoFingerTapGestureInput(this, args);
    }

    /// <summary>
    /// Called when [gesture input].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="gestureArgs">The <see cref="GestureEventArgs"/> instance containing the event data.</param>
    protected virtual void OnGestureInput(object sender, GestureEventArgs gestureArgs)
    {
      // Any other gesture type, including All, raises no event.
      switch (gestureArgs.GestureInfo.GestureType)
      {
        case GestureType.Zoom:
          OnZoomGestureInput(gestureArgs);
          break;
        case GestureType.Pan:
          OnPanGestureInput(gestureArgs);
          break;
        case GestureType.Rotate:
          OnRotateGestureInput(gestureArgs);
          break;
        case GestureType.TwoFingerTap:
          OnTwoFingerTapGestureInput(gestureArgs);
          break;
        case GestureType.PressAndTap:
          OnPressAndTapGestureInput(gestureArgs);
          break;
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.HandleCreated"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      // A new handler is made whenever a handle is created, so begin and current values from an
      // earlier handle are dropped. Types added after this point only take effect when the handle
      // is created again.
      this.gestureHandler = new GestureHandler();
      // The result of registering the gesture config is ignored; if it fails, the control simply
      // gets no configured gestures.
      this.gestureHandler.InitConfig(Handle, this.allowedTypes);
    }

    /// <summary>
    /// The windows message loop. Receives the messages and forwards it to the <see cref="GestureHandler"/>.
    /// </summary>
    /// <param name="m">Message m</param>
    protected override void DefWndProc(ref Message m)
    {
      // WM_GESTURE?
      if (m.Msg == 281)
      {
        this.gestureHandler.Init(m.WParam, m.LParam);
        GestureEventArgs args = this.gestureHandler.GetGesture(this);
        if (args != null)
        {
          // Handlers run before the values are stored, so during a handler the handler's stored
          // state still describes the previous message.
          OnGestureInput(this, args);
          this.gestureHandler.StoreLastValues(args);
          // A result of 1 is set only when a gesture was produced; otherwise the message goes
          // to the default processing, which also closes the gesture info handle.
          m.Result = (IntPtr)1;
        }
        else
        {
          base.DefWndProc(ref m);
        }
      }
      else
      {
        base.DefWndProc(ref m);
      }
    }
  }
}
