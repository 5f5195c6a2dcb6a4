/*
 * Draws a checkbox entirely in OnPaint from twelve images plus its text: one image for each of the
 * three CheckState values in a normal, hover, pressed and disabled look. Property setters, mouse
 * handlers and state changes only update fields and call Invalidate. OnPaint then runs
 * CalculateBounds, which sizes the box from the unchecked image, measures the text, may resize the
 * control, and places box and text according to CheckBoxPosition; only then does it pick an image.
 * A click steps the state through Unchecked, Checked and, if allowed, Indeterminate, raising
 * CheckedChanged. Assigning Style swaps all twelve images for one resource set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

using SYSALIN.Controls.Grid.Properties;

namespace SYSALIN.Controls.Grid.Checkbox
{
    /// <summary>
    /// The designer attribute links ExCheckBoxControlDesigner, which removes the sizing handles
    /// while AutoSize is on.
    /// </summary>
    [Designer(typeof(ExCheckBoxControlDesigner))]
    [ToolboxItem(true)]
    [DefaultProperty("Text")]
    public class ExCheckBox : Control
    {
        #region Declaration
            /// <summary>
            /// Read only by OnClick to decide whether Checked steps on to Indeterminate; the
            /// CheckState setter accepts Indeterminate whatever this flag holds.
            /// </summary>
            private bool threeState;
            /// <summary>
            /// Set in OnMouseEnter and cleared in OnMouseLeave; OnPaint consults it only when the
            /// control is enabled and not pressed.
            /// </summary>
            private bool hovered;
            /// <summary>
            /// Set by MouseDown of any button and cleared by MouseUp; when choosing the image it
            /// outranks hovered.
            /// </summary>
            private bool pressed;
            /// <summary>
            /// CalculateBounds branches on this, and the AutoSize height formula differs between
            /// Left/Right and Top/Bottom.
            /// </summary>
            private CheckBoxPosition checkBoxPosition;
            /// <summary>
            /// Single backing value behind both Checked and CheckState.
            /// </summary>
            private CheckState checkState;
            /// <summary>
            /// The 13×13 size is overwritten with the unchecked image's size and the position is
            /// recomputed in CalculateBounds, so these starting values last only until the first
            /// layout.
            /// </summary>
            private Rectangle boxBounds = new Rectangle(3, 3, 13, 13);
            /// <summary>
            /// Pixel gap used in every layout formula: between the edge and the box, between the
            /// box and the text, and around stacked items.
            /// </summary>
            private int offSetBox = 3;
            /// <summary>
            /// Measured in CalculateBounds; it feeds both the AutoSize formula and the alignment of
            /// the text.
            /// </summary>
            private Size textSize = Size.Empty;
            /// <summary>
            /// Top-left point passed to DrawString; it is recomputed together with boxBounds on
            /// each layout.
            /// </summary>
            private Point textPosition = Point.Empty;
            /// <summary>
            /// The twelve image fields start with the Vista resource set, matching the default
            /// Style, so a new control paints like Style = Vista without the setter ever running.
            /// </summary>
            private Image uncheckedImage = Resources.False_Vista;
            private Image uncheckedImageHover = Resources.False_Vista_Hover;
            private Image uncheckedImageDisabled = Resources.False_Vista_Disabled;
            private Image uncheckedImagePressed = Resources.False_Vista_Pressed;
            private Image checkedImage = Resources.True_Vista;
            private Image checkedImageHover = Resources.True_Vista_Hover;
            private Image checkedImageDisabled = Resources.True_Vista_Disabled;
            private Image checkedImagePressed = Resources.True_Vista_Pressed;
            /// <summary>
            /// The "intermediate" images are the ones painted for CheckState.Indeterminate.
            /// </summary>
            private Image intermediateImage = Resources.Intermediate_Vista;
            private Image intermediateImageHover = Resources.Intermediate_Vista_Hover;
            private Image intermediateImageDisabled = Resources.Intermediate_Vista_Disabled;
            private Image intermediateImagePressed = Resources.Intermediate_Vista_Pressed;
        #endregion
        
        #region Properties
            [Category("Behavior")]
            [DefaultValue(false)]
            /// <summary>
            /// Gets or sets a value indicating whether the check box allows three states.
            /// </summary>
            /// <value></value>
            /// <returns>true if the check box can be in the indeterminate state; otherwise, false.</returns>
            public bool ThreeState
            {
                get { return threeState; }
                set
                {
                    // Assigning the same value returns early, so no repaint is requested.
                    if (threeState == value)
                        return;

                    threeState = value;

                    // Turning ThreeState off leaves the current CheckState alone; an Indeterminate
                    // box stays so until the next click takes it to Unchecked.
                    Invalidate();
                }
            }

            /// <summary>
            /// Getting or setting the CheckBox Position
            /// </summary>
            public CheckBoxPosition CheckBoxPosition
            {
                get { return checkBoxPosition; }
                set 
                {
                    // Same-value check avoids a needless repaint.
                    if (checkBoxPosition == value)
                        return;
                    checkBoxPosition = value; 
                    // Invalidate is enough because OnPaint recomputes the layout before drawing.
                    Invalidate();
                }
            }

            /// <summary>
            /// Gets or sets the current checked value
            /// </summary>
            /// <remarks>
            /// This property represents a wrapper to the CheckState property
            /// </remarks>
            public bool Checked
            {
                // Indeterminate reads as false here, the same as Unchecked.
                get { return checkState == CheckState.Checked; }
                set
                {
                    // Returns early only when the box is already in the requested two-state value;
                    // from Indeterminate, true moves to Checked and false to Unchecked, and each
                    // raises CheckedChanged.
                    if ((checkState == CheckState.Checked && value == true) || (checkState == CheckState.Unchecked && value == false))
                        return;

                    checkState = value ? CheckState.Checked : CheckState.Unchecked;

                    // The event fires after the field changes and before the repaint request, so
                    // handlers already read the new state.
                    OnCheckedChanged(EventArgs.Empty);

                    Invalidate();
                }
            }

            /// <summary>
            /// Gets or sets a value indicating the state of the CheckBox.
            /// </summary>
            /// <returns>One of the <see cref="T:System.Windows.Forms.CheckState"></see> values. The default value is <see cref="F:System.Windows.Forms.CheckState.Unchecked"></see>.</returns>
            /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">The value assigned is not one of the <see cref="T:System.Windows.Forms.CheckState"></see> values.</exception>
            [Category("Appearance"), 
            Bindable(true), 
            DefaultValue(CheckState.Unchecked)]
            public CheckState CheckState
            {
                get { return checkState; }
                set
                {
                    // Returns early on the same value, so CheckedChanged is raised only for real
                    // changes.
                    if (checkState == value)
                        return;

                    checkState = value;

                    // Raised for every change, including to and from Indeterminate. For example,
                    // Unchecked → Indeterminate raises the event even though Checked stays false.
                    OnCheckedChanged(EventArgs.Empty);

                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the unchecked image.
            /// </summary>
            public Image UncheckedImage
            {
                get { return uncheckedImage; }
                set 
                {
                    // The image setters make no null or equality check, and every assignment
                    // repaints. The image painting picks must not be null, because
                    // Graphics.DrawImage rejects null; UncheckedImage is also read for its size on
                    // every layout.
                    uncheckedImage = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the unchecked image's in hover state.
            /// </summary>
            public Image UncheckedImageHover
            {
                get { return uncheckedImageHover; }
                set 
                {
                    uncheckedImageHover = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the unchecked image's in disabled state.
            /// </summary>
            public Image UncheckedImageDisabled
            {
                get { return uncheckedImageDisabled; }
                set 
                {
                    uncheckedImageDisabled = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the unchecked image's in pressed state.
            /// </summary>
            public Image UncheckedImagePressed
            {
                get { return uncheckedImagePressed; }
                set 
                {
                    uncheckedImagePressed = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the checked image.
            /// </summary>
            public Image CheckedImage
            {
                get { return checkedImage; }
                set 
                {
                    // Custom images set through these properties last until Style is assigned a
                    // different value, which overwrites all twelve.
                    checkedImage = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the checked image in hover state.
            /// </summary>
            public Image CheckedImageHover
            {
                get { return checkedImageHover; }
                set {
                    checkedImageHover = value;
                    Invalidate(); 
                }
            }

            /// <summary>
            /// Get or sets the checked image in disabled state.
            /// </summary>
            public Image CheckedImageDisabled
            {
                get { return checkedImageDisabled; }
                set { 
                    checkedImageDisabled = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the checked image in pressed state.
            /// </summary>
            public Image CheckedImagePressed
            {
                get { return checkedImagePressed; }
                set 
                { 
                    checkedImagePressed = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the intermediate image.
            /// </summary>
            public Image IntermediateImage
            {
                get { return intermediateImage; }
                set 
                { 
                    intermediateImage = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the intermediate image in hover state.
            /// </summary>
            public Image IntermediateImageHover
            {
                get { return intermediateImageHover; }
                set 
                { 
                    intermediateImageHover = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the intermediate image in disabled state.
            /// </summary>
            public Image IntermediateImageDisabled
            {
                get { return intermediateImageDisabled; }
                set 
                { 
                    intermediateImageDisabled = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Get or sets the intermediate image in pressed state.
            /// </summary>
            public Image IntermediateImagePressed
            {
                get { return intermediateImagePressed; }
                set 
                { 
                    intermediateImagePressed = value;
                    Invalidate();
                }
            }
       
            /// <summary>
            /// Records the last image set applied; defaults to Vista to match the field
            /// initializers above.
            /// </summary>
            private CheckBoxStyle style = CheckBoxStyle.Vista;
            /// <summary>
            /// Get or sets the style for checkbox control
            /// </summary>
            [DefaultValue(CheckBoxStyle.Vista)]
            public CheckBoxStyle Style
            {
                get { return style; }
                set 
                {
                    // Reassigning the current style returns here and keeps any individually
                    // customised images. Changing to another style replaces all of them, so set
                    // Style before any per-image overrides.
                    if (style == value)
                        return;

                    style = value;

                    // A value that matches no case updates style but leaves the images as they
                    // were.
                    switch (style)
                    { 
                        case CheckBoxStyle.XP:
                            uncheckedImage = Resources.Unchecked_XP;
                            uncheckedImageHover = Resources.Unchecked_XP_Hover;
                            uncheckedImageDisabled = Resources.Unchecked_XP_Disabled;
                            uncheckedImagePressed = Resources.Unchecked_XP_Pressed;

                            checkedImage = Resources.Checked_XP;
                            checkedImageHover = Resources.Checked_XP_Hover;
                            checkedImageDisabled = Resources.Checked_XP_Disabled;
                            checkedImagePressed = Resources.Checked_XP_Pressed;

                            intermediateImage = Resources.Intermediate_XP;
                            intermediateImageHover = Resources.Intermediate_XP_Hover;
                            intermediateImageDisabled = Resources.Intermediate_XP_Disabled;
                            intermediateImagePressed = Resources.Intermediate_XP_Pressed;
                            break;
                        case CheckBoxStyle.Vista:
                            uncheckedImage = Resources.False_Vista;
                            uncheckedImageHover = Resources.False_Vista_Hover;
                            uncheckedImageDisabled = Resources.False_Vista_Disabled;
                            uncheckedImagePressed = Resources.False_Vista_Pressed;

                            checkedImage = Resources.True_Vista;
                            checkedImageHover = Resources.True_Vista_Hover;
                            checkedImageDisabled = Resources.True_Vista_Disabled;
                            checkedImagePressed = Resources.True_Vista_Pressed;

                            intermediateImage = Resources.Intermediate_Vista;
                            intermediateImageHover = Resources.Intermediate_Vista_Hover;
                            intermediateImageDisabled = Resources.Intermediate_Vista_Disabled;
                            intermediateImagePressed = Resources.Intermediate_Vista_Pressed;
                            break;
                        // For unchecked and checked, Office reuses the Vista normal and disabled
                        // images and supplies only its own hover and pressed images; all four
                        // indeterminate images are Office ones.
                        case CheckBoxStyle.Office:
                            uncheckedImage = Resources.False_Vista;
                            uncheckedImageHover = Resources.False_Office_Hover;
                            uncheckedImageDisabled = Resources.False_Vista_Disabled;
                            uncheckedImagePressed = Resources.False_Office_Pressed;

                            checkedImage = Resources.True_Vista;
                            checkedImageHover = Resources.True_Office_Hover;
                            checkedImageDisabled = Resources.True_Vista_Disabled;
                            checkedImagePressed = Resources.True_Office_Pressed;

                            intermediateImage = Resources.Intermediate_Office;
                            intermediateImageHover = Resources.Intermediate_Office_Hover;
                            intermediateImageDisabled = Resources.Intermediate_Office_Disabled;
                            intermediateImagePressed = Resources.Intermediate_Office_Pressed;
                            break;
                        case CheckBoxStyle.Metro:
                            uncheckedImage = Resources.Unchecked_Metro;
                            uncheckedImageHover = Resources.Unchecked_Metro_Hover;
                            uncheckedImageDisabled = Resources.Unchecked_Metro_Disabled;
                            uncheckedImagePressed = Resources.Unchecked_Metro_Pressed;

                            checkedImage = Resources.Checked_Metro;
                            checkedImageHover = Resources.Checked_Metro_Hover;
                            checkedImageDisabled = Resources.Checked_Metro_Disabled;
                            checkedImagePressed = Resources.Checked_Metro_Pressed;

                            intermediateImage = Resources.Intermediate_Metro;
                            intermediateImageHover = Resources.Intermediate_Metro_Hover;
                            intermediateImageDisabled = Resources.Intermediate_Metro_Disabled;
                            intermediateImagePressed = Resources.Intermediate_Metro_Pressed;
                            break;
                    }
                    // The new images may be a different size; the CalculateBounds call at the
                    // start of the repaint picks that up.
                    Invalidate();
                }
            }

            /// <summary>
            /// Backs the overridden AutoSize instead of the base property; while true,
            /// CalculateBounds rewrites Bounds on every layout pass.
            /// </summary>
            private bool autoSize = true;
            /// <summary>
            /// Get or sets whether to control should auto-size
            /// </summary>
            [DefaultValue(true)]
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            [EditorBrowsable(EditorBrowsableState.Always)]
            public override bool AutoSize
            {
                get { return autoSize; }
                set 
                {
                    if (autoSize == value)
                        return;

                    autoSize = value;

                    // The size itself changes in CalculateBounds during the next paint, not here.
                    Invalidate();
                }
            }
        #endregion

        #region Events
            /// <summary>
            /// Occurs when the value of the Checked property changes.
            /// </summary>
            public event EventHandler CheckedChanged;
        #endregion

        #region Constructor
            public ExCheckBox()
            {
                InitializeComponent();

                // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, and
                // OptimizedDoubleBuffer composes it off-screen, so the frequent hover and press
                // repaints don't flicker.
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                // Repaints the whole control on resize so centred positions are redrawn.
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.Selectable, true);
                // Must be enabled before the BackColor assignment below, since WinForms rejects
                // Color.Transparent on controls without this style.
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                SetStyle(ControlStyles.UserPaint, true);

                BackColor = Color.Transparent;

                LicenseCheck.Check();
            }
        #endregion

        #region Methods
            /// <summary>
            /// Sets the design-time name and a 90×25 starting size; with AutoSize on, the first
            /// paint replaces that size with the computed one.
            /// </summary>
            private void InitializeComponent()
            {
                this.SuspendLayout();
                // 
                // ExCheckBox
                // 
                this.Name = "ExCheckBox";
                this.Size = new System.Drawing.Size(90, 25);
                this.ResumeLayout(false);
            }

            /// <summary>
            /// Raises the CheckedChanged event.
            /// </summary>
            /// <param name="e"></param>
            protected virtual void OnCheckedChanged(EventArgs e)
            {
                // Raised only from the Checked and CheckState setters, after the field has
                // changed; with no subscribers nothing is raised.
                if (CheckedChanged != null)
                    CheckedChanged(this, e);
            }

            /// <summary>
            /// Raises the MouseEnter event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnMouseEnter(EventArgs e)
            {
                // The image depends on this flag, so the Invalidate below is needed; without it
                // the hover look would wait for some unrelated repaint.
                hovered = true;

                base.OnMouseEnter(e);

                Invalidate();
            }

            /// <summary>
            /// Raises the MouseLeave event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnMouseLeave(EventArgs e)
            {
                hovered = false;

                base.OnMouseLeave(e);

                Invalidate();
            }

            /// <summary>
            /// Raises the MouseDown event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                // Stays set until OnMouseUp runs, so the pressed image shows for as long as the
                // button is held.
                pressed = true;

                base.OnMouseDown(e);

                Invalidate();
            }

            /// <summary>
            /// Raises the MouseUp event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                pressed = false;

                base.OnMouseUp(e);

                Invalidate();
            }

            /// <summary>
            /// Raises the Click event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnClick(EventArgs e)
            {
                // Any click on the control changes the state, whether on the box or the text,
                // because no hit test is made. Without ThreeState, Checked goes straight back to
                // Unchecked.
                switch (CheckState)
                {
                    case CheckState.Unchecked:
                        // Assigning through the property raises CheckedChanged and invalidates.
                        CheckState = CheckState.Checked;
                        break;
                    case CheckState.Checked:
                        CheckState = ThreeState ? CheckState.Indeterminate : CheckState.Unchecked;
                        break;
                    // Reachable even with ThreeState off if code set Indeterminate; the next click
                    // clears it.
                    case CheckState.Indeterminate:
                        CheckState = CheckState.Unchecked;
                        break;
                    default:
                        break;
                }

                // Runs after the state change, so Click subscribers see the new state;
                // CheckedChanged has already been raised.
                base.OnClick(e);
            }

            /// <summary>
            /// Raises the OnPaddingChanged event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnPaddingChanged(EventArgs e)
            {
                base.OnPaddingChanged(e);

                // Padding enters the AutoSize width and height and the Left/Right box offsets, so
                // the layout is redone.
                CalculateBounds();
            }
            /// <summary>
            /// Raises the Resize event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnResize(EventArgs e)
            {
                // Raises Resize and, because ResizeRedraw is set, repaints with the new layout.
                base.OnResize(e);

                // Recomputes positions from the new Bounds; with AutoSize on, this can assign
                // Bounds again.
                CalculateBounds();
            }

            
            /// <summary>
            /// Raises the EnabledChanged event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnEnabledChanged(EventArgs e)
            {
                base.OnEnabledChanged(e);

                // Enabled selects the disabled images and the gray text colour, so a repaint is
                // needed.
                Invalidate();
            }

            /// <summary>
            /// Raises the TextChanged event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnTextChanged(EventArgs e)
            {
                base.OnTextChanged(e);

                // New text changes the measured size; the CalculateBounds call at the start of the
                // repaint recomputes it.
                Invalidate();
            }

            /// <summary>
            /// Recomputes boxBounds, textSize and textPosition and, with AutoSize, the control's
            /// Bounds. It runs on padding change, on resize and at the start of every paint, so any
            /// work added here runs on every paint.
            /// </summary>
            private void CalculateBounds()
            {
                // The box takes the unchecked image's size, so DrawImage stretches every other
                // image to these dimensions.
                boxBounds.Width = uncheckedImage.Width;
                boxBounds.Height = uncheckedImage.Height;

                textSize = TextRenderer.MeasureText(Text, Font);

                // Width is box + 3 + text + 3 + horizontal padding. Height is 3 + max(text, box) +
                // 3 for Left/Right, or 3 + box + 3 + text + 3 for Top/Bottom, plus vertical
                // padding. X and Y are kept. For example, a 13×13 image and 50×15 text with no
                // padding give 69×21 side by side or 69×37 stacked.
                if (AutoSize)
                    Bounds = new Rectangle(Bounds.X, Bounds.Y, boxBounds.Width + offSetBox + textSize.Width + offSetBox + (Padding.Left + Padding.Right),
                        (CheckBoxPosition == CheckBoxPosition.Left || CheckBoxPosition == CheckBoxPosition.Right ? (offSetBox + Math.Max(textSize.Height, boxBounds.Height) + offSetBox) : (offSetBox + boxBounds.Height + offSetBox + textSize.Height + offSetBox))+ (Padding.Top + Padding.Bottom));
                

                if (CheckBoxPosition == CheckBoxPosition.Left)
                {
                    // The box starts one gap plus the left padding in, and the text one gap after
                    // the box; both are centred vertically with integer halves, e.g. at height 21
                    // a 13-high box lands at 10 − 6 = 4 and 15-high text at 10 − 7 = 3.
                    boxBounds.X = offSetBox + Padding.Left;
                    boxBounds.Y = Bounds.Height / 2 - boxBounds.Height / 2;

                    textPosition.X = boxBounds.Right + offSetBox;
                    textPosition.Y = Bounds.Height / 2 - textSize.Height / 2;
                }
                else if (CheckBoxPosition == CheckBoxPosition.Right)
                {
                    // The box is anchored to the right edge less one gap and the right padding,
                    // and the text ends one gap before it. In the 69-wide example the box lands at
                    // 69 − 13 − 3 = 53 and the text at 53 − 3 − 50 = 0, which is Padding.Left.
                    boxBounds.X = Bounds.Width- boxBounds.Width - offSetBox - Padding.Right;
                    boxBounds.Y = Bounds.Height / 2 - boxBounds.Height / 2;

                    textPosition.X = boxBounds.Left - offSetBox - textSize.Width;
                    textPosition.Y = Bounds.Height / 2 - textSize.Height / 2;
                }
                else if (CheckBoxPosition == CheckBoxPosition.Top)
                {
                    // Box and text are each centred horizontally; the vertical positions start at
                    // the gap and don't use padding.
                    boxBounds.X = Bounds.Width / 2 - boxBounds.Width / 2;
                    boxBounds.Y = offSetBox;

                    textPosition.X = Bounds.Width / 2 - textSize.Width / 2;
                    textPosition.Y = boxBounds.Bottom + offSetBox;
                }
                else if (CheckBoxPosition == CheckBoxPosition.Bottom)
                {
                    // The text comes first, one gap from the top, and the box follows one gap
                    // below it. For 15-high text the box lands at 3 + 3 + 15 = 21, and its bottom
                    // plus one gap equals the 37-pixel AutoSize height.
                    textPosition.X = Bounds.Width / 2 - textSize.Width / 2;
                    textPosition.Y = offSetBox;

                    boxBounds.X = Bounds.Width / 2 - boxBounds.Width / 2;
                    boxBounds.Y = offSetBox + textPosition.Y + textSize.Height;
                    
                }
            }

            /// <summary>
            /// Raises the paint event.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                // Layout is recomputed before every paint, so positions reflect the current
                // images, text, font, padding and size even when only Invalidate was called.
                CalculateBounds();

                // The image is chosen by state first; then disabled overrides everything, pressed
                // beats hovered, and otherwise the normal image is drawn.
                if (CheckState == CheckState.Unchecked)
                {
                    if (Enabled == true)
                    {
                        if (pressed)
                            DrawImage(e.Graphics, uncheckedImagePressed);
                        else if (hovered)
                            DrawImage(e.Graphics, uncheckedImageHover);
                        else
                            DrawImage(e.Graphics, uncheckedImage);
                    }
                    else
                        DrawImage(e.Graphics, uncheckedImageDisabled);
                }
                else if (CheckState == CheckState.Checked)
                {
                    if (Enabled == true)
                    {
                        if (pressed)
                            DrawImage(e.Graphics, checkedImagePressed);
                        else if (hovered)
                            DrawImage(e.Graphics, checkedImageHover);
                        else
                            DrawImage(e.Graphics, checkedImage);

                    }
                    else
                        DrawImage(e.Graphics, checkedImageDisabled);
                }
                else if (CheckState == CheckState.Indeterminate)
                {
                    if (Enabled == true)
                    {
                        if (pressed)
                            DrawImage(e.Graphics, intermediateImagePressed);
                        else if (hovered)
                            DrawImage(e.Graphics, intermediateImageHover);
                        else
                            DrawImage(e.Graphics, intermediateImage);

                    }
                    else
                        DrawImage(e.Graphics, intermediateImageDisabled);
                }

                // Text is drawn after the box, so it paints over the image where the two overlap.
                DrawText(e.Graphics);
            }

            /// <summary>
            /// Responsible for drawing the CheckBox.
            /// </summary>
            /// <param name="g">Graphics of this control</param>
            /// <param name="img">Image to be drawn.</param>
            protected virtual void DrawImage(Graphics g, Image img)
            {
                // Draws the image scaled into boxBounds; OnPaint has already picked it, so an
                // override changes only how the box is rendered.
                g.DrawImage(img, boxBounds);
            }

            /// <summary>
            /// Responsible for drawing the text.
            /// </summary>
            /// <param name="g">Graphics of this control</param>
            protected virtual void DrawText(Graphics g)
            {
                // Disabled text uses SystemColors.GrayText whatever ForeColor is; the brush is
                // disposed after each draw.
                using (SolidBrush textBrush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                {
                    g.DrawString(Text, Font, textBrush, textPosition.X, textPosition.Y); 
                }
            }

        #endregion
    }
}
