using System.Drawing;

namespace SYSALIN.Controls.Grid.Touch
{
  /// <summary>
  /// Class for holding information about a gesture
  /// </summary>
  public class GestureInfo
  {
    // The gesture type like pan, zoom, tap, etc
    public GestureType GestureType;

    /// <summary>
    /// Delta for pressandtap-gestures
    /// </summary>
    private Point delta = Point.Empty;

    /// <summary>
    /// The gestures center for zoom gestures
    /// </summary>
    private Point center = Point.Empty;

    /// <summary>
    /// The location of the gesture
    /// </summary>
    private Point location = Point.Empty;

    /// <summary>
    /// The offset of the gesture
    /// </summary>
    private Size offSet = Size.Empty;

    /// <summary>
    /// The velocity of a gesture
    /// </summary>
    private Size velocity = Size.Empty;

    // Windows {BEGIN|END}-flag
    public bool Begin;
    public bool End;

    // Windows GF_INERTIA-flag
    public bool Inertia;

    // The x-coordinate
    public int X { get { return this.location.X; } }
    // The y-coordinate
    public int Y { get { return this.location.Y; } }

    public Point Delta 
    { 
      get { return this.delta; }
      set { this.delta = value; }
    }

    public Size OffSet 
    {
      get { return offSet; }
      set { offSet = value; }
    }

    public Point Location 
    {
      get { return this.location; }
      set { this.location = value; }
    }

    /// <summary>
    /// The zoom-distance between the first and last zoom-gesture.
    /// </summary>
    private double zoomDistance;

    public double ZoomDistance 
    {
      get { return zoomDistance; }
      // ZoomDistance and RotationAngle are set only inside this assembly, while ZoomFactor can be
      // set by any caller.
      internal set { zoomDistance = value; }
    }

    private double rotationAngle;

    public double RotationAngle 
    {
      get { return rotationAngle; }
      internal set { rotationAngle = value; }
    }

    private double zoomFactor;

    public double ZoomFactor
    {
      get { return this.zoomFactor; }
      set { this.zoomFactor = value; }
    }
    

    // The raw-value of the gesture
    internal ulong ullArguments;
  }
}
