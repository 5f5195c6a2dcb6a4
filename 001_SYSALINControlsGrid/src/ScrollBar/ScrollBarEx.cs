/*
 * A self-drawn scroll bar that lays out its arrows, track halves and thumb along one axis, paints
 * them through a replaceable renderer and turns mouse input into value changes. Arrow and track
 * presses step by SmallChange or LargeChange and repeat on a timer, while a dragged thumb has its
 * pixel position mapped back to a value. Each user change goes through DoScroll, which raises
 * Scroll before setting Value, so a Scroll handler can alter the result. The hot and pressed parts
 * are shared between the mouse handlers and painting, and a right-to-left horizontal bar is
 * mirrored for both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace SYSALIN.Controls.Grid.ScrollBar
{
	/// <summary>
	/// A scroll bar drawn by a <see cref="ScrollBarExRenderer"/>. Value runs from Minimum to Maximum
	/// inclusive: the grid sets Maximum to its scroll range and treats Value == Maximum as the end.
	/// Values outside the range are clamped.
	/// </summary>
	public abstract class ScrollBarEx : Control
	{
		/// <summary>
		/// The parts in order along the axis, starting from the decrement end; None means no part
		/// is hot or pressed.
		/// </summary>
		private enum Part { None, DecArrow, DecTrack, Thumb, IncTrack, IncArrow }

		private const int MIN_THUMB = 10;
		private readonly bool vertical;
		private int minimum, maximum = 100, value;
		private ScrollBarExRenderer renderer = new ScrollBarExRenderer();
		/// <summary>
		/// hot is the part under the mouse while nothing is held; pressed is the part held since
		/// the left button went down, or None.
		/// </summary>
		private Part hot, pressed;
		/// <summary>
		/// Distance from the thumb's start to the pointer at mouse down, so a drag moves the thumb
		/// without snapping its start to the pointer.
		/// </summary>
		private int dragOffset;
		/// <summary>
		/// Latest pointer position, read by the repeat timer so stepping pauses while the pointer
		/// is off the pressed part.
		/// </summary>
		private Point lastMouse;
		private readonly Timer repeatTimer = new Timer();

		protected ScrollBarEx(bool vertical)
		{
			this.vertical = vertical;
			SmallChange = 1;
			LargeChange = 10;
			TabStop = false;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, false);
			repeatTimer.Tick += repeatTimer_Tick;
		}

		public event ScrollEventHandler Scroll;
		public event EventHandler ValueChanged;

		/// <summary>Pixels scrolled per mouse-wheel notch.</summary>
		public int WheelSize { get; set; }
		public int SmallChange { get; set; }
		public int LargeChange { get; set; }

		/// <summary>Setting it repaints the bar with the new renderer.</summary>
		public ScrollBarExRenderer Renderer { get { return renderer; } set { renderer = value; Invalidate(); } }

		public int Minimum
		{
			get { return minimum; }
			set
			{
				// Raising Minimum pulls Maximum and Value up with it, keeping minimum <= value <=
				// maximum.
				minimum = value;
				if (maximum < value) maximum = value;
				if (this.value < value) Value = value;
				Invalidate();
			}
		}

		public int Maximum
		{
			get { return maximum; }
			set
			{
				// Lowering Maximum pulls Minimum and Value down, keeping the same order.
				maximum = value;
				if (minimum > value) minimum = value;
				if (this.value > value) Value = value;
				Invalidate();
			}
		}

		public int Value
		{
			get { return value; }
			set
			{
				// Clamped before the comparison, so an out-of-range value that clamps to the
				// current one raises no ValueChanged.
				value = Math.Max(minimum, Math.Min(maximum, value));
				if (this.value == value) return;
				this.value = value;
				Invalidate();
				if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
			}
		}

		protected override Size DefaultSize
		{
			get { return vertical ? new Size(SystemInformation.VerticalScrollBarWidth, 80) : new Size(80, SystemInformation.HorizontalScrollBarHeight); }
		}

		/// <summary>A right-to-left horizontal bar is drawn and hit-tested mirrored.</summary>
		private bool Mirrored { get { return !vertical && RightToLeft == RightToLeft.Yes; } }
		private int Length { get { return vertical ? Height : Width; } }
		private int Breadth { get { return vertical ? Width : Height; } }
		/// <summary>
		/// On a short bar each arrow takes at most half the length, so the track never becomes
		/// negative. For example, Length 30 and Breadth 17 give arrows of 15 and a track of 0.
		/// </summary>
		private int ArrowSize { get { return Math.Min(Breadth, Length / 2); } }

		/// <summary>
		/// The bar spans the view it scrolls, so its own length stands for the visible part: the thumb
		/// takes length / (range + length) of the track, at least MIN_THUMB pixels.
		/// </summary>
		private void GetThumb(out int start, out int size)
		{
			int track = Length - 2 * ArrowSize;
			int range = maximum - minimum;
			// Example: Length 200 and Breadth 17 give arrows of 17 and a track of 166. With a
			// range of 800 the size is 166*200/1000 = 33, and at value 400 the start is 17 +
			// 133*400/800 = 83. The long casts keep the products from overflowing.
			size = Math.Min(track, Math.Max(MIN_THUMB, (int)((long)track * Length / Math.Max(1, range + Length))));
			start = ArrowSize + (range > 0 ? (int)((long)(track - size) * (value - minimum) / range) : 0);
		}

		/// <summary>Rectangle of a part along the axis, before mirroring.</summary>
		private Rectangle GetRect(int start, int size)
		{
			return vertical ? new Rectangle(0, start, Width, size) : new Rectangle(start, 0, size, Height);
		}

		private int Along(Point p)
		{
			// Mirroring flips x, so positions are always measured from the decrement end, matching
			// the flipped drawing.
			return vertical ? p.Y : Mirrored ? Width - 1 - p.X : p.X;
		}

		private Part HitTest(Point p)
		{
			int pos = Along(p), start, size;
			GetThumb(out start, out size);
			// The arrows are tested first, so they win wherever they overlap the track on a short
			// bar.
			if (pos < ArrowSize) return Part.DecArrow;
			if (pos >= Length - ArrowSize) return Part.IncArrow;
			if (pos < start) return Part.DecTrack;
			return pos < start + size ? Part.Thumb : Part.IncTrack;
		}

		private ScrollBarState GetState(Part part)
		{
			if (!Enabled) return ScrollBarState.Disabled;
			// Pressed takes precedence over hot.
			if (pressed == part) return ScrollBarState.Pressed;
			return hot == part ? ScrollBarState.Hot : ScrollBarState.Normal;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (renderer == null) return;
			Graphics g = e.Graphics;
			if (Mirrored)
			{
				// Flips the drawing horizontally, so the left-to-right layout below appears
				// mirrored.
				g.TranslateTransform(Width, 0);
				g.ScaleTransform(-1, 1);
			}
			int start, size, arrow = ArrowSize;
			renderer.PaintBackground(g, ClientRectangle, vertical);
			renderer.PaintArrow(g, GetRect(0, arrow), vertical ? ArrowDirection.Up : ArrowDirection.Left, GetState(Part.DecArrow));
			renderer.PaintArrow(g, GetRect(Length - arrow, arrow), vertical ? ArrowDirection.Down : ArrowDirection.Right, GetState(Part.IncArrow));
			GetThumb(out start, out size);
			// No thumb is drawn while the range is empty.
			if (Enabled && size > 0 && maximum > minimum)
				renderer.PaintThumb(g, GetRect(start, size), vertical, GetState(Part.Thumb));
		}

		/// <summary>
		/// Raises Scroll with the proposed value, then takes the handler's NewValue as Value.
		/// </summary>
		private void DoScroll(ScrollEventType type, int newValue)
		{
			// The proposed value is clamped before the handler sees it; the handler's NewValue is
			// clamped again by the Value setter.
			ScrollEventArgs args = new ScrollEventArgs(type, value, Math.Max(minimum, Math.Min(maximum, newValue)),
				vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
			if (Scroll != null) Scroll(this, args);
			Value = args.NewValue;
		}

		/// <summary>Performs the step of a pressed arrow or track part.</summary>
		private void Step(Part part)
		{
			switch (part)
			{
				case Part.DecArrow: DoScroll(ScrollEventType.SmallDecrement, value - SmallChange); break;
				case Part.IncArrow: DoScroll(ScrollEventType.SmallIncrement, value + SmallChange); break;
				case Part.DecTrack: DoScroll(ScrollEventType.LargeDecrement, value - LargeChange); break;
				case Part.IncTrack: DoScroll(ScrollEventType.LargeIncrement, value + LargeChange); break;
			}
		}

		/// <summary>A held arrow or track repeats its step while the mouse stays over that part.</summary>
		private void repeatTimer_Tick(object sender, EventArgs e)
		{
			// The first tick follows the 400 ms delay set on mouse down; later ticks repeat every
			// 50 ms.
			repeatTimer.Interval = 50;
			if (HitTest(lastMouse) == pressed)
				Step(pressed);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			lastMouse = e.Location;
			pressed = HitTest(e.Location);
			if (pressed == Part.Thumb)
			{
				int start, size;
				GetThumb(out start, out size);
				dragOffset = Along(e.Location) - start;
			}
			else
			{
				Step(pressed);
				repeatTimer.Interval = 400;
				repeatTimer.Start();
			}
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			lastMouse = e.Location;
			if (pressed == Part.Thumb)
			{
				int start, size;
				GetThumb(out start, out size);
				int free = Length - 2 * ArrowSize - size;
				if (free <= 0) return;
				// The inverse of GetThumb. With 133 free pixels, a range of 800 and a pointer 66
				// pixels past the track start (after the offset), the value is round(66*800/133) =
				// 397.
				int newValue = minimum + (int)Math.Round((double)(Along(e.Location) - dragOffset - ArrowSize) * (maximum - minimum) / free);
				newValue = Math.Max(minimum, Math.Min(maximum, newValue));
				if (newValue != value)
					DoScroll(ScrollEventType.ThumbTrack, newValue);
				return;
			}
			// While a part is held, no part shows as hot.
			Part part = pressed == Part.None ? HitTest(e.Location) : Part.None;
			if (part == hot) return;
			hot = part;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (pressed == Part.None) return;
			repeatTimer.Stop();
			if (pressed == Part.Thumb)
				DoScroll(ScrollEventType.ThumbPosition, value);
			pressed = Part.None;
			DoScroll(ScrollEventType.EndScroll, value);
			hot = HitTest(e.Location);
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hot = Part.None;
			Invalidate();
		}

		/// <summary>Each notch scrolls WheelSize pixels, clamped to the range.</summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Integer division drops deltas under 120. A positive delta lowers the value: a Delta
			// of 240 with a WheelSize of 40 subtracts 80.
			int notches = e.Delta / 120;
			if (notches != 0)
				DoScroll(notches > 0 ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement, value - notches * WheelSize);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				repeatTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
