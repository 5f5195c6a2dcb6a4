namespace SYSALIN.Controls.Grid.ScrollBar
{
	/// <summary>
	/// The grid's vertical scroll bar.
	/// </summary>
	public class VScrollBarEx : ScrollBarEx
	{
		public VScrollBarEx() : base(true)
		{
		}
	}
}
