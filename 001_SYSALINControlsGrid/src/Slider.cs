namespace SYSALIN.Controls.Grid.Slider
{
    /// <summary>
    /// The state of a switch.
    /// </summary>
    public enum SwitchState
    {
        Off,
        On
    }
}
