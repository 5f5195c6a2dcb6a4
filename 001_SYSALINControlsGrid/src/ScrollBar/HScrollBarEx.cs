namespace SYSALIN.Controls.Grid.ScrollBar
{
	/// <summary>
	/// The grid's horizontal scroll bar; it is mirrored when RightToLeft is Yes.
	/// </summary>
	public class HScrollBarEx : ScrollBarEx
	{
		public HScrollBarEx() : base(false)
		{
		}
	}
}
