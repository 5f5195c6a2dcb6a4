using System;
using System.Drawing;

using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Buttons
{
	/// <summary>
	/// Represents a Windows button control.
	/// </summary>
	[ToolboxItem( true )]
	[DefaultProperty( "Text" )]
	[ToolboxBitmap( typeof( ExButton ), "SYSALIN.Controls.Grid.Buttons.ExButton.ico" )]
	public class ExButton : Control, IButtonControl, IRenderSupport
	{
		#region Field
		/// <summary>
		/// Current visual state passed to every renderer call; oldState holds the state to return
		/// to once a press ends.
		/// </summary>
		private State state = State.None;
		private Image image;
		private Point imageOffset = new Point( 4, 0 );
		private ContentAlignment textAlign = ContentAlignment.MiddleCenter;
		private ContentAlignment imageAlign = ContentAlignment.MiddleLeft;
		private Size imageSize = new Size( 16, 16 );
		private ButtonRendererBase renderer;
		/// <summary>
		/// Only the width is fixed here (20 px); X and height are recalculated in OnResize, and the
		/// rectangle is hit-tested in client coordinates.
		/// </summary>
		private Rectangle splitRect = new Rectangle( 0, 0, 20, 0 );
		private Padding paddingText = new Padding( 4, 4, 4, 4 );

		private ContextMenuStrip contextMenuStrip;
		/// <summary>
		/// Set when the menu closes from a left click on the split area, so the open request from
		/// that same mouse-down is swallowed and the split area acts as a toggle.
		/// </summary>
		private bool skipNextOpen;

		private Timer tmEnter = new Timer();
		private Timer tmLeave = new Timer();

		private MetroScheme metroColorScheme;

		private bool isSplitButton;
		private bool drawFocusRect = true;
		private bool useMnemonic = true;
		private bool useForeColor;
		private Bitmap greyImage;

		private SYSALIN.Controls.Common.EnRenderType renderType;
		private State oldState;

		private int cornerRadius = 3;

		/// <summary>
		/// Step per 15 ms timer tick, so a full fade between 0 and 1 takes about ten ticks, roughly
		/// 150 ms.
		/// </summary>
		private double offsetAlpha = 0.1;
		/// <summary>
		/// Hover fade level, kept within 0..1 by the timer handlers.
		/// </summary>
		private double alphaHover;
		private DialogResult dialogResult;


		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the Padding for Text
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the Padding for Text" )]
		public Padding PaddingText
		{
			get
			{
				return paddingText;
			}
			set
			{
				if ( paddingText != value )
				{
					paddingText = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Padding for the Image
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the Padding for the Image")]
		public Point ImageOffset
		{
			get
			{
				return imageOffset;
			}
			set
			{
				if ( imageOffset != value )
				{
					imageOffset = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to use the ForeColor-property or the color which is defined by the Renderer
		/// </summary>
		[Category( "Behavior" ), Description( "Gets or sets whether to use the ForeColor-property or the color which is defined by the Renderer" ), DefaultValue( false )]
		public bool UseForeColor
		{
			get
			{
				return useForeColor;
			}
			set
			{
				if ( useForeColor != value )
				{
					useForeColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the button is a split-button
		/// </summary>
		[Category( "Behavior" ), Description( "Gets or sets whether the button is a split-button" )]
		public bool IsSplitButton
		{
			get
			{
				return isSplitButton;
			}
			set
			{
				isSplitButton = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the focus rect is drawn
		/// </summary>
		[Category( "Behavior" ), Description( "Gets or sets whether the focus rect is drawn" )]
		public bool DrawFocusRect
		{
			get
			{
				return drawFocusRect;
			}
			set
			{
				drawFocusRect = value;
			}
		}


		/// <summary>
		/// Gets or sets the corner-radius of the edges
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the corner-radius of the edges" )]
		public int CornerRadius
		{
			get
			{
				return cornerRadius;
			}
			set
			{
				cornerRadius = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the ContextMenuStrip for the split-button
		/// </summary>
		[Category( "Behavior" ), Description( "Gets or sets the ContextMenuStrip for the split-button" ), DefaultValue( null ) ]
		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return contextMenuStrip;
			}
			set
			{
				// Detach from the previous menu first, so a replaced menu no longer changes this
				// button's toggle flag.
				if ( contextMenuStrip != null )
				{
					contextMenuStrip.Closing -= new ToolStripDropDownClosingEventHandler( ContextMenuStrip_Closing );
					contextMenuStrip.Opening -= new CancelEventHandler( ContextMenuStrip_Opening );
				}

				if ( value != null )
				{
					value.Closing += new ToolStripDropDownClosingEventHandler( ContextMenuStrip_Closing );
					value.Opening += new CancelEventHandler( ContextMenuStrip_Opening );
				}

				contextMenuStrip = value;
			}
		}

		/// <summary>
		/// Gets or sets the width for the Split-button
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the width for the Split-button" )]
		public int SplitButtonWidth
		{
			get
			{
				return splitRect.Width;
			}
			set
			{
				splitRect.Width = value;
				splitRect.X = Width - splitRect.Width;
				Invalidate();
			}
		}

		/// <summary>
		/// The text displayed on the button
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The alignment of the text
		/// </summary>
		[Category( "Appearance" ), DefaultValue( ContentAlignment.MiddleCenter ), Description( "The alignment of the text" )]
		public ContentAlignment TextAlign
		{
			get
			{
				return textAlign;
			}
			set
			{
				textAlign = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The alignment of the image
		/// </summary>
		[Category( "Appearance" ), DefaultValue( ContentAlignment.MiddleLeft ), Description( "The alignment of the image" )]
		public ContentAlignment ImageAlign
		{
			get
			{
				return imageAlign;
			}
			set
			{
				imageAlign = value;
			}
		}

		/// <summary>
		/// The displayed image
		/// </summary>
		[Category( "Appearance" ), DefaultValue( null ), Description( "The displayed image" )]
		public Image Image
		{
			// While disabled this returns the greyed copy, which is null when no image is set.
			get
			{
				if ( Enabled )
				{
					return image;
				}
				else
				{
					return greyImage;
				}
			}
			set
			{
				// The same reference is ignored, so the grey copy is not rebuilt needlessly.
				if ( image == value )
				{
					return;
				}

				image = value;

				// The grey copy is the button's own; it is replaced below, unless it is the new image.
				if ( greyImage != null && greyImage != value )
				{
					greyImage.Dispose();
				}

				if ( image != null )
				{
					CreateDisabledImage();
				}
				else
				{
					greyImage = null;
				}

				Invalidate();
			}
		}

		protected internal bool ShowKeyboardCuesCore
		{
			get
			{
				return ShowKeyboardCues;
			}
		}

		/// <summary>
		/// Gets or sets whether mnemonic characters are used for this button
		/// </summary>
		[Category( "Behavior" ), DefaultValue( true ), Description( "Gets or sets whether mnemonic characters are used for this button" )]
		public bool UseMnemonic
		{
			get
			{
				return useMnemonic;
			}
			set
			{
				useMnemonic = value;
			}
		}


		/// <summary>
		/// Gets or sets the MetroScheme
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the MetroScheme" )]
		public MetroScheme MetroColorScheme
		{
			get
			{
				return metroColorScheme;
			}
			set
			{
				metroColorScheme = value;

				// The scheme is always stored; without a Metro renderer it is only applied once
				// RenderType switches to Metro.
				if ( !( renderer is MetroButtonRenderer ) )
				{
					return;
				}


				( renderer as MetroButtonRenderer ).ApplyColorScheme( metroColorScheme );
			}
		}

		/// <summary>
		/// Gets or sets the rendertype
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the rendertype" )]
		public SYSALIN.Controls.Common.EnRenderType RenderType
		{
			get
			{
				return renderType;
			}
			set
			{
				renderType = value;

				// Office types always get a fresh renderer; any other value keeps the current
				// renderer.
				switch ( renderType )
				{
					case SYSALIN.Controls.Common.EnRenderType.Office2007:
					case SYSALIN.Controls.Common.EnRenderType.Office2010:
					case SYSALIN.Controls.Common.EnRenderType.Office2010Light:
						Renderer = new OfficeButtonRenderer();
						break;

					case SYSALIN.Controls.Common.EnRenderType.Metro:
						// An existing Metro renderer is kept and only gets the scheme re-applied.
						if ( !( Renderer is MetroButtonRenderer ) )
						{
							Renderer = new MetroButtonRenderer();
						}

						( Renderer as MetroButtonRenderer ).ApplyColorScheme( MetroColorScheme );
						break;
				}

				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the type of button-renderer
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the type of button-renderer" ), TypeConverter( typeof( ButtonRendererTypeConverter ) ), DefaultValue( typeof( OfficeButtonRenderer ) )]
		public ButtonRendererBase Renderer
		{
			get
			{
				// Created lazily, so OnPaint always has a renderer.
				if ( renderer == null )
				{
					renderer = new OfficeButtonRenderer();
				}
				return renderer;
			}
			set
			{
				if ( renderer == value )
				{
					return;
				}
				renderer = value;
				// The value must not be null, since Initialize is called on it right away.
				renderer.Initialize( this, RenderType );
			}
		}

		/// <summary>
		/// Gets or sets the size of the Image
		/// </summary>
		[Category( "Appearance" ), Description( "Gets or sets the size of the Image" )]
		public Size ImageSize
		{
			get { return imageSize; }
			set
			{
				imageSize = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the DialogResult for the button
		/// </summary>
		[Category( "Behavior" ), Description( "Gets or sets the DialogResult for the button" )]
		public DialogResult DialogResult
		{
			get { return dialogResult; }
			set { dialogResult = value; }
		}

		#endregion

		#region ctor

		public ExButton()
		{
			InitializeComponent();

			// UserPaint with AllPaintingInWmPaint and double buffering routes all drawing through
			// OnPaint without flicker.
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.ResizeRedraw, true );
			SetStyle( ControlStyles.Selectable, true );
			SetStyle( ControlStyles.SupportsTransparentBackColor, true );
			SetStyle( ControlStyles.UserPaint, true );
			// Must come after the SupportsTransparentBackColor style; Control rejects a
			// transparent BackColor without it.
			BackColor = Color.Transparent;
			LicenseCheck.Check();

			tmEnter.Tick += new EventHandler( MouseEnter_Tick );
			tmEnter.Interval = 15;
			tmLeave.Tick += new EventHandler( MouseLeave_Tick );
			tmLeave.Interval = 15;
		}

		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ButtonEx
			// 
			this.Name = "ButtonEx";
			this.Size = new System.Drawing.Size( 100, 23 );
			this.ResumeLayout( false );
		}

		/// <summary>
		/// Space and Return are claimed as input keys so they reach OnKeyDown; Down is claimed only
		/// for split buttons, where it opens the menu.
		/// </summary>
		protected override bool IsInputKey( Keys keyData )
		{
			if ( keyData.Equals( Keys.Space ) ||
				keyData.Equals( Keys.Return ) )
			{
				return true;
			}

			if ( !IsSplitButton )
			{
				return base.IsInputKey( keyData );
			}

			return keyData.Equals( Keys.Down ) ||
				base.IsInputKey( keyData );
		}

		protected override void OnKeyDown( KeyEventArgs kevent )
		{
			if ( IsSplitButton && kevent.KeyCode.Equals( Keys.Down ) )
			{
				ShowContextMenuStrip();
			}

			if ( kevent.KeyCode.Equals( Keys.Space ) || kevent.KeyCode.Equals( Keys.Return ) )
			{
				// Key auto-repeat raises KeyDown repeatedly; this guard keeps oldState from being
				// overwritten with Pressed.
				if ( GetButtonState() != State.Pressed )
				{
					oldState = GetButtonState();
					SetButtonState( State.Pressed );
				}
				kevent.Handled = true;
			}

			base.OnKeyDown( kevent );
		}

		protected override void OnKeyUp( KeyEventArgs e )
		{
			// Any key released while pressed restores the earlier state, but only Space or Return
			// also clicks.
			if ( GetButtonState() == State.Pressed )
			{
				if ( e.KeyCode.Equals( Keys.Space ) || e.KeyCode.Equals( Keys.Return ) )
				{
					PerformClick();
				}
				SetButtonState( oldState );
			}

			base.OnKeyUp( e );
		}

		/// <summary>
		/// Show the ContextMenuStrip
		/// </summary>
		private void ShowContextMenuStrip()
		{
			if ( skipNextOpen )
			{
				// we were called because we're closing the context menu strip
				// when clicking the dropdown button.
				skipNextOpen = false;

				return;
			}

			if ( contextMenuStrip == null )
			{
				return;
			}

			// Opens below the button, aligned with its left edge rather than the split area.
			contextMenuStrip.Show( this, new Point( 0, Height ), ToolStripDropDownDirection.BelowRight );
		}

		private void ContextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
		}

		private void ContextMenuStrip_Closing( object sender, ToolStripDropDownClosingEventArgs e )
		{
			// Only a click outside the menu can set the toggle flag; closing by item or keyboard
			// leaves it untouched.
			if ( e.CloseReason != ToolStripDropDownCloseReason.AppClicked )
			{
				return;
			}

			// if the contextMenuStrip is cancelled on mousedown
			// and the mouse is over the dropdown button, skip the next
			// opening of the dropdown to emulate toggle
			skipNextOpen = splitRect.Contains( PointToClient( Cursor.Position ) ) && MouseButtons == MouseButtons.Left;
		}

		protected override void OnClick( EventArgs e )
		{
			// A disabled button raises no Click and sets no DialogResult.
			if ( !Enabled )
			{
				return;
			}

			var mouseEvent = e as MouseEventArgs;

			// Mouse clicks on the split area only open the menu and never raise Click.
			if ( mouseEvent != null && IsSplitButton && splitRect.Contains( mouseEvent.Location ) )
			{
				return;
			}

			if ( DialogResult != DialogResult.None )
			{
				// The form's DialogResult is set only for EventArgs.Empty or a left mouse click;
				// other mouse buttons still raise Click.
				if ( e == EventArgs.Empty || mouseEvent != null && mouseEvent.Button == MouseButtons.Left )
				{
					Form form = FindForm();

					if ( form != null )
					{
						// Setting DialogResult on a modally shown form closes it.
						form.DialogResult = DialogResult;
					}
				}
			}

			base.OnClick( e );
		}

		/// <summary>
		/// Each of R, G and B becomes 0.5 × (R+G+B), clamped to 255, and alpha is kept. Red
		/// (255,0,0) gives grey 128; white gives 382.5, clamped to 255.
		/// </summary>
		private void CreateDisabledImage()
		{
			// A separate bitmap of the same size, so the caller's image is left unchanged.
			greyImage = new Bitmap( image );

			Graphics g = Graphics.FromImage( greyImage );

			ImageAttributes ia = new ImageAttributes();

			ColorMatrix matrix = new ColorMatrix( new float[][] {
				new [] { 0.5f, 0.5f, 0.5f, 0, 0 },
				new [] { 0.5f, 0.5f, 0.5f, 0, 0 },
				new [] { 0.5f, 0.5f, 0.5f, 0, 0 },
				new [] { 0f,   0f,   0f,   1, 0 },
				new [] { 0f,   0f,   0f,   0, 1 }
			} );

			ia.SetColorMatrix( matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap );
			// The copy is cleared first, so the grey pixels replace the colour ones instead of being
			// blended over them.
			g.Clear( Color.Transparent );
			g.DrawImage( image, new Rectangle( 0, 0, image.Width, image.Height ), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia );

			ia.Dispose();
			g.Dispose();
		}

		protected override bool ProcessMnemonic( char charCode )
		{
			// Alt must be held, so plain letter keys never click; IsMnemonic matches the character
			// after '&' in Text.
			if ( !UseMnemonic || ( ModifierKeys & Keys.Alt ) != Keys.Alt || !IsMnemonic( charCode, Text ) )
			{
				return false;
			}

			PerformClick();

			return true;
		}

		#region Overrides

		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
			base.OnPaintBackground( pevent );
		}
		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			// Keeps the split area flush with the right edge at full height; for a width of 100
			// and a split of 20, X is 80.
			splitRect.X = Width - splitRect.Width;
			splitRect.Height = Height;
		}


		protected override void OnPaint( PaintEventArgs e )
		{
			// Layers are painted back to front: background, border, image, split area, text, then
			// the focus rectangle.
			Renderer.DrawBackground( e.Graphics, ClientRectangle, state, alphaHover, CornerRadius );
			Renderer.DrawBorder( e.Graphics, ClientRectangle, state, alphaHover, CornerRadius );

			if ( Image != null )
			{
				Renderer.DrawImage( e.Graphics, Image, ImageSize, Width, Height, ImageAlign, ImageOffset, alphaHover );
			}

			if ( IsSplitButton )
			{
				Renderer.DrawSplitArea( e.Graphics, splitRect, alphaHover, state );
			}

			// Draw Text
			Rectangle rc = ClientRectangle;

			// For 100×23 with padding 4, the text box is 92×15 at (4,4); a split button reduces it
			// to 72 wide.
			rc.X += paddingText.Left;
			rc.Y += paddingText.Top;
			rc.Width -= paddingText.Left + paddingText.Right;
			rc.Height -= paddingText.Top + paddingText.Bottom;

			if ( IsSplitButton )
			{
				rc.Width -= splitRect.Width;
			}

			// Uses the field, so space is reserved whenever an image is set, even while disabled.
			// Only left alignments shift the text: with a 16 px image, X goes from 4 to 24 and the
			// width shrinks by 20.
			if ( image != null )
			{
				if ( TextAlign == ContentAlignment.BottomLeft || TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.TopLeft )
				{
					rc.X = rc.X + ImageSize.Width;
					rc.X += paddingText.Left;
					rc.Width = rc.Width - ImageSize.Width;
					rc.Width -= paddingText.Left;
				}
			}

			Color textColor = UseForeColor ? ForeColor : Color.Empty;


			Renderer.DrawText( e.Graphics, Text, Font, textColor, TextAlign, rc, alphaHover, Enabled, state );

			if ( !DrawFocusRect || !Focused )
				return;

			Rectangle rec = ClientRectangle;
			// The focus rectangle sits 2 px inside the edge.
			rec.Inflate( -2, -2 );

			ControlPaint.DrawFocusRectangle( e.Graphics, rec );
		}

		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			// Repaint so the focus rectangle appears or disappears.
			this.Invalidate();
		}

		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			this.Invalidate();
		}

		#endregion Overrides

		#region Mouse

		public State GetButtonState() { return state; }

		private void SetButtonState( State state )
		{
			this.state = state;

			Invalidate();
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			// Taking focus on mouse-down lets keyboard handling and the focus rectangle follow the
			// mouse.
			Focus();

			// A left click on the split area opens the menu without entering Pressed, so oldState
			// is left as it was.
			if ( IsSplitButton && splitRect.Contains( e.Location ) && e.Button == MouseButtons.Left )
			{
				ShowContextMenuStrip();
				return;
			}

			oldState = state;
			SetButtonState( State.Pressed );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );

			// When released outside the button, the hover highlight drops at once instead of
			// fading.
			if ( !ClientRectangle.Contains( e.Location ) )
			{
				alphaHover = 0;
			}

			SetButtonState( oldState );
		}

		/// <summary>
		/// Sets oldState as well, so ending a press returns to the current hover state rather than
		/// an older one.
		/// </summary>
		private void EnterButton()
		{
			this.state = State.Hover;
			oldState = State.Hover;
			tmLeave.Stop();
			// The fade resumes from the current alphaHover, so reversing mid-fade does not jump.
			tmEnter.Start();
		}

		private void LeaveButton()
		{
			this.state = State.None;
			oldState = State.None;
			tmEnter.Stop();
			tmLeave.Start();
		}

		protected override void OnMouseEnter( EventArgs e )
		{
			base.OnMouseEnter( e );

			EnterButton();
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			LeaveButton();
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			if ( !IsSplitButton )
			{
				return;
			}

			// Acts only on transitions between the main part and the split area; a Pressed state
			// is left alone.
			if ( splitRect.Contains( e.Location ) )
			{
				if ( state != State.Hover )
				{
					return;
				}

				LeaveButton();
				// Set after LeaveButton, which resets the state to None.
				state = State.HoverSplit;
			}
			else
			{
				if ( state != State.HoverSplit )
				{
					return;
				}
				EnterButton();
			}
		}

		#endregion Mouse

		#region TimerEvent

		private void MouseEnter_Tick( object sender, EventArgs e )
		{
			// Clamped to exactly 1, and the timer stops, so the value never overshoots.
			if ( alphaHover + offsetAlpha >= 1 )
			{
				alphaHover = 1;

				tmEnter.Stop();
			}
			else
				alphaHover += offsetAlpha;

			Invalidate();
		}

		private void MouseLeave_Tick( object sender, EventArgs e )
		{
			if ( alphaHover - offsetAlpha <= 0 )
			{
				alphaHover = 0;

				tmLeave.Stop();
			}
			else
				alphaHover -= offsetAlpha;

			Invalidate();
		}
		#endregion

		#region Button

		#region State enum

		/// <summary>
		/// Specifies identifiers to indicate the visual state of the button.
		/// </summary>
		public enum State
		{
			/// <summary>
			/// Indicates the normal visual state of a SYSALIN.Controls.Grid.Buttons.ExButton.</summary>
			None = 0,

			/// <summary>
			/// Indicates the hover visual state of a SYSALIN.Controls.Grid.Buttons.ExButton.</summary>
			Hover = 1,

			/// <summary>
			/// Indicates the hover visual state of the split area of a SYSALIN.Controls.Grid.Buttons.ExButton.</summary>
			HoverSplit = 2,

			/// <summary>
			/// Indicates the pressed visual state of a SYSALIN.Controls.Grid.Buttons.ExButton.</summary>
			Pressed = 3,
		}
		#endregion

		#region IButtonControl Members

		/// <summary>
		/// Handles the notification about whether the button is the default button of its container.
		/// </summary>
		/// <param name="value">True if the button control is the default button; otherwise false.</param>
		public void NotifyDefault( bool value )
		{
		}

		/// <summary>
		/// Generates a Click event for a button.
		/// </summary>
		public void PerformClick()
		{
			// Goes through OnClick, so the Enabled check applies.
			OnClick( EventArgs.Empty );
		}


		#endregion IButtonControl Members
		#endregion
	}
}
