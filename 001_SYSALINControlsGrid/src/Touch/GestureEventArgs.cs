using System;

namespace SYSALIN.Controls.Grid.Touch
{
  /// <summary>
  /// EventArgs for gestures
  /// </summary>
  public class GestureEventArgs : EventArgs
  {
    /// <summary>
    /// The gesture info
    /// </summary>
    private GestureInfo gestureInfo;

    /// <summary>
    /// Gets or sets the gesture info.
    /// </summary>
    /// <value>The gesture info.</value>
    public GestureInfo GestureInfo 
    {
      get { return this.gestureInfo; }
      set { this.gestureInfo = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GestureEventArgs"/> class.
    /// </summary>
    /// <param name="gestureInfo">The gesture info.</param>
    public GestureEventArgs(GestureInfo gestureInfo) 
    {
      // The same GestureInfo instance is kept, so changes made to it later are visible through
      // these arguments.
      this.gestureInfo = gestureInfo;
    }
  }
}
