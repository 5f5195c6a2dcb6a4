namespace SYSALIN.Controls.Grid.Touch
{
    /// <summary>
    /// The Win32 gesture ids (GID_*).
    /// </summary>
    public enum GestureType
    {
        All = 0,
        Zoom = 3,
        Pan = 4,
        Rotate = 5,
        TwoFingerTap = 6,
        PressAndTap = 7
    }

    /// <summary>
    /// The Win32 gesture flags (GF_*).
    /// </summary>
    public enum GestureFlags
    {
        GF_BEGIN = 1,
        GF_INERTIA = 2,
        GF_END = 4
    }
}
