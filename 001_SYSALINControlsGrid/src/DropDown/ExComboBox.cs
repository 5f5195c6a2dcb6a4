/*
 * Combines a text box with a single drop-down button that shows an IDropDownList in a separate
 * DropDownForm placed under the control. The form is created when the handle is created and
 * destroyed with it. At that point the top-level window is also subclassed, so moving or
 * minimizing it hides the list. A pick travels from the list through the host interface into
 * DoSelection, which sets Text and Tag and raises ItemSelected. Typing filters the tree list and
 * may open the form, while keys in the text box drive the list. A list set after the handle exists
 * is not placed in the form, because only CreateDropDown adds it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SYSALIN.Controls.Grid.Text;
using SYSALIN.Controls.Grid.Util;
using SYSALIN.Controls.Grid.Data;
using System.Drawing;
using SYSALIN.Controls.Grid.Buttons;
using System.Reflection;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.DropDown
{
    public class ExComboBox : ButtonTextBox, IDropDownHost
    {
        private const int DROPDOWNWIDTH_DEFAULT = 280;
        private const int DROPDOWNHEIGHT_DEFAULT = 280;

        private ExButton button;
        private DropDownForm ddForm;
        private DropDownParent parent;
        private IDropDownList dropDownList;
        private int dropDownWidth = DROPDOWNWIDTH_DEFAULT;
        private int dropDownHeight = DROPDOWNHEIGHT_DEFAULT;
        private EnMouseSelectionType mouseSelectionType = EnMouseSelectionType.DoubleClick;

        /// <summary>
        /// SaveSetFocus clears this so that the next focus loss does not hide the list it just
        /// opened. OnLostFocus sets it back each time.
        /// </summary>
        private bool hideDropDownOnFocusLost = true;
        /// <summary>
        /// DoSelection clears this so the following text change skips opening the list;
        /// textbox_TextChanged sets it back after every change.
        /// </summary>
        private bool showOnTextChangedInternal = true;
        private bool showDropDownOnTextChange = true;

        #region Properties

        [Description("Gets or sets whether to do selection with singleclick, doubleclick or not-selectable")]
        public EnMouseSelectionType MouseSelectionType
        {
            get { return mouseSelectionType; }
            set
            {
                if (mouseSelectionType == value)
                    return;
                mouseSelectionType = value;
                // Pushes the new type to a DropDownList at once, so its click handlers follow it.
                ApplyDropDownRenderer();
            }
        }

        [Description("Gets or sets the Rendertype")]
        public override EnRenderType RenderType
        {
            get
            {
                return base.RenderType;
            }
            set
            {
                base.RenderType = value;
                ApplyDropDownRenderer();
            }
        }

        [Description("Gets or sets the MetroColorScheme")]
        public override MetroScheme MetroColorScheme
        {
            get
            {
                return base.MetroColorScheme;
            }
            set
            {
                base.MetroColorScheme = value;
                ApplyDropDownRenderer();
            }
        }

        /// <summary>
        /// The getter turns a stored value of zero or less into 280. The setter stores any value,
        /// so setting -5 reads back as 280.
        /// </summary>
        [Description("Gets or sets the Width of the DropDown-list")]
        public int DropDownWidth
        {
            get
            {
                if (dropDownWidth <= 0)
                    dropDownWidth = DROPDOWNWIDTH_DEFAULT;
                return dropDownWidth;
            }
            set
            {
                if (dropDownWidth <= 0)
                    dropDownWidth = DROPDOWNWIDTH_DEFAULT;
                dropDownWidth = value;
            }
        }

        [Description("Gets or set whether to show the DropDown each time the user changes the inout-text")]
        public bool ShowDropDownOnTextChange
        {
            get { return showDropDownOnTextChange; }
            set { showDropDownOnTextChange = value; }
        }

        /// <summary>
        /// Like DropDownWidth, but a non-positive value reads back as 200 rather than the 280
        /// default constant.
        /// </summary>
        [Description("Gets or sets the Height of the DropDown-list")]
        public int DropDownHeight
        {
            get
            {
                if (dropDownHeight <= 0)
                    dropDownHeight = 200;
                return dropDownHeight;
            }
            set
            {
                if (dropDownHeight <= 0)
                    dropDownHeight = 200;
                dropDownHeight = value;
            }
        }

        #endregion

        #region event: ItemSelected

        public event EventHandler<DropDownSelectionEventArgs> ItemSelected;

        #endregion
        
        public ExComboBox()
        {
            InitializeComponent();
            // Each combo box gets exactly one button; AddButton wires it to open the list.
            AddButton(new TextButtonDescriptor("__PF_ComboBox___") { CornerRadius = 0 });
        }

        #region Button-management

        public override ExButton AddButton(TextButtonDescriptor buttonDescriptor)
        {
            // Existing buttons are removed first, so Controls[0] is always the button just added.
            if (panButtons.Controls.Count > 0)
                RemoveButtons();
            base.AddButton(buttonDescriptor);
            button = panButtons.Controls[0] as ExButton;
            button.Click += new EventHandler(Button_Click);
            return button;
        }

        #endregion

        #region public: DDList-methods

        public void SetDropDownControl(IDropDownList control)
        {
            dropDownList = control;
            // Registers this combo box as the host, so list picks and Escape come back through
            // DoSelection and HideDropDown.
            dropDownList.SetHost(this);
        }

        public IDropDownList GetDropDownList()
        {
            return dropDownList;
        }

        #endregion

        #region Control parenting workarounds

        /// <summary>
        /// DropDownForm must be created once the control handle is created
        /// DropDownForm must be parented by the top level form - not parent of this combobox
        /// Embedded usercontrol inside tab control behaves differently so DropDown window must have the parent
        /// of the "owner" form or in the case of the usercontrol it must have the owner form of
        /// the userc-control
        /// </summary>
        private void CreateDropDown()
        {
            ddForm = new DropDownForm();
            if (dropDownList != null)
            {
                // The list must be a Control to sit in the form; it fills the whole form.
                Control ctrl = dropDownList as Control;
                ctrl.Dock = DockStyle.Fill;
                ddForm.Controls.Clear();
                ddForm.Controls.Add(ctrl);
                ApplyDropDownRenderer();
            }

            // Walks up to the root window, whose move and minimize messages close the list.
            parent = FindParent(this.Handle);
            if (parent == null)
                return;
            //synch dropdown and parent
            parent.WindowMove += new EventHandler(parent_WindowMove);
            parent.WindowMinimize += new EventHandler(parent_WindowMinimize);
        }

        private void ApplyDropDownRenderer()
        {
            Control ctrl = dropDownList as Control;
            // Only a DropDownList gets these settings; other IDropDownList types keep their own.
            if (!(ctrl is DropDownList))
                return;
            DropDownList ddList = ctrl as DropDownList;
            TreeListView treeList = ddList.GetTreeListView();
            ddList.MouseSelectionType = MouseSelectionType;
            treeList.RenderType = RenderType;
            treeList.MetroColorScheme = MetroColorScheme;
        }

        private bool IsDropDownOpened()
        {
            if (ddForm == null)
                return false;
            else
                return ddForm.Visible;
        }

        /// <summary>
        /// The form's position is fixed when shown, so the list is hidden rather than moved along.
        /// </summary>
        private void parent_WindowMinimize(object sender, EventArgs e)
        {
            HideDropDown();
        }

        private void parent_WindowMove(object sender, EventArgs e)
        {
            HideDropDown();
        }

        #endregion

        #region DDForm control-methods

        public void ShowDropDownForm()
        {
            // Before the handle is created there is no drop-down form yet, and without a parent
            // there is no place to show it under.
            if (ddForm == null || Parent == null || IsDropDownOpened())
                return;
            // Bounds are relative to the parent's client area, so adding them to its screen
            // rectangle puts the form under the control's bottom-left. With the client area at
            // screen (100, 200), Left 10 and Bottom 34, the form sits at (110, 234).
            Rectangle parentScreenRect = this.Parent.RectangleToScreen(this.Parent.ClientRectangle);
            ddForm.Location = new Point(parentScreenRect.Left + this.Bounds.Left, parentScreenRect.Top + this.Bounds.Bottom);
            ddForm.Width = DropDownWidth;
            ddForm.Height = 0; //setting zero will cause a update
            TreeListView tl = TryGetTreeList();
            if (tl != null)
                tl.SelectByObject(this.Tag);
            // Fits the form to the rows up to DropDownHeight; a list that is not a DropDownList
            // always gets the full DropDownHeight.
            ddForm.Height = tl != null ? tl.GetHeightOrLimit(DropDownHeight) : DropDownHeight;
            // Owned by the root window found in CreateDropDown, not by this control's parent.
            ddForm.Show(parent);
            // Returns focus to the text box so typing goes on while the list is open.
            SaveSetFocus();
        }

        public void HideDropDown()
        {
            // Callable before the form exists or after it is destroyed; it then does nothing.
            if (ddForm == null)
                return;
            ddForm.Hide();
        }

        #endregion

        private void DestroyDropDown()
        {
            if (ddForm == null)
                return;
            // The list is taken out first, so closing does not dispose it with the form and a
            // recreated handle can place it into a new one.
            ddForm.Controls.Clear();
            ddForm.Close();
            ddForm = null;
            // The root window is subclassed again when the handle is created again.
            parent.ReleaseHandle();
        }

        #region Visibility changes => Hide DropDown

        protected override void OnLeave(EventArgs e)
        {
            HideDropDown();
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Skips hiding just once after SaveSetFocus, then restores the default.
            if (hideDropDownOnFocusLost)
                HideDropDown();
            hideDropDownOnFocusLost = true;
            base.OnLostFocus(e);
        }

        protected override void OnParentVisibleChanged(EventArgs e)
        {
            if (!this.Parent.Visible)
                HideDropDown();
            base.OnParentVisibleChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!this.Visible)
                HideDropDown();
            base.OnVisibleChanged(e);
        }

        #endregion

        #region Parent handling

        private DropDownParent FindParent(IntPtr handle)
        {
            // The loop stops when GetParent returns zero, so parentHandle ends on the last window
            // in the chain, the top-level one.
            IntPtr parentHandle = IntPtr.Zero;
            IntPtr child = handle;
            while (child != IntPtr.Zero)
            {
                parentHandle = child;
                child = WinAPI.GetParent(child);
            }
            DropDownParent myParent = new DropDownParent();
            myParent.AssignHandle(parentHandle);
            return myParent;
        }

        #endregion

        #region command processing and DDForm-create and destroy

        protected override void OnHandleCreated(EventArgs e)
        {
            // Base runs first so Handle exists for FindParent.
            base.OnHandleCreated(e);
            CreateDropDown();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The form goes before base handling, while this control still has its handle.
            DestroyDropDown();
            base.OnHandleDestroyed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The list outlives a destroyed handle, so it is disposed with the combo box itself.
            if (disposing && dropDownList != null)
                (dropDownList as Control).Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Button events and property-overrides

        private void Button_Click(object sender, EventArgs e)
        {
            ShowDropDownForm();
        }

        #endregion

        /// <summary>
        /// Hooks the inner text box so its typing and keys drive the list.
        /// </summary>
        private void InitializeComponent()
        {
            this.panText.SuspendLayout();
            this.SuspendLayout();

            this.textbox.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.textbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ExComboBox";
            this.Size = new System.Drawing.Size(213, 24);
            this.panText.ResumeLayout(false);
            this.panText.PerformLayout();
            this.ResumeLayout(false);
        }

        #region parent => control: selection check

        public virtual void DoSelection(DropDownSelection selection)
        {
            // The flag is cleared before Text is set, so this change does not reopen the list.
            showOnTextChangedInternal = false;
            HideDropDown();
            this.Text = selection.Text;
            // Tag keeps the picked value; ShowDropDownForm uses it to reselect that row next time.
            this.Tag = selection.Tag;
            if (ItemSelected != null)
                ItemSelected(this, new DropDownSelectionEventArgs(selection));
        }

        #endregion

        #region treelist access

        private TreeListView TryGetTreeList()
        {
            // Returns null for lists that are not DropDownList, and every caller checks for that.
            DropDownList dd = GetDropDownList() as DropDownList;
            if (dd != null)
                return dd.GetTreeListView();
            return null;
        }

        #endregion

        #region event textchanged and keydown

        private void textbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsDropDownOpened())
            {
                // While the list is open, Up and Down do not move the caret; ProcessCmdKey has
                // already passed them to the tree list.
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }
            else if (ModifierKeys == Keys.Alt && e.KeyCode == Keys.Down)
            {
                // Alt+Down opens a closed list and marks its first visible row.
                ShowDropDownForm();
                SelectFirstElementVisible(TryGetTreeList());
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            // Passes the text box's key to this control's own KeyDown listeners.
            OnKeyDown(e);
        }

        private void SaveSetFocus()
        {
            hideDropDownOnFocusLost = false;
            // Sets a private field of the inner text box by reflection, so Focus does not reselect
            // the whole text. Where the field does not exist (Mono), this step is skipped.
            FieldInfo fi = textbox.GetType().GetField("selectionSet", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi != null)
                fi.SetValue(textbox, true);
            textbox.Focus();
        }

        private void TryApplyFilter(TreeListView treeList)
        {
            // Without a global filter, typing neither filters nor resizes the list.
            if (treeList.GlobalFilter == null)
                return;
            // Filters on the trimmed text, then resizes an open form to fit the remaining rows up to
            // DropDownHeight; a closed one gets its height when it is shown.
            treeList.GlobalFilter.Value = Text.Trim();
            treeList.GlobalFilter.IsApplied = true;
            treeList.ApplyGlobalFilter();
            if (IsDropDownOpened())
            {
                ddForm.Height = treeList.GetHeightOrLimit(DropDownHeight);
                SaveSetFocus();
            }
            treeList.Invalidate();
        }

        private void textbox_TextChanged(object sender, EventArgs e)
        {
            // Opens the list on typing unless the change came from DoSelection.
            if (ShowDropDownOnTextChange && showOnTextChangedInternal)
                ShowDropDownForm();
            showOnTextChangedInternal = true;
            TreeListView treeList = TryGetTreeList();
            if (treeList != null)
            {
                TryApplyFilter(treeList);
                // After filtering, the first row still visible becomes the selection.
                SelectFirstElementVisible(treeList);
            }
            // Raises this control's TextChanged for the inner text box's change.
            OnTextChanged(e);
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            TreeListView treeList = TryGetTreeList();
            if (treeList != null)
            {
                // Keys act on the tree list even while the form is closed.
                if (keyData == Keys.Up || keyData == Keys.Down)
                {
                    // With no active row, Up or Down only marks the first visible row and then
                    // goes on to base handling.
                    if (treeList.ActiveElement == null)
                        SelectFirstElementVisible(treeList);
                    else
                    {
                        // The message is aimed at the tree list's handle and handled there.
                        // Returning false lets it continue to the text box, whose KeyDown
                        // suppresses it while the list is open.
                        msg.HWnd = treeList.Handle;
                        treeList.DoProcessCmdKey(ref msg, keyData);
                        return false;
                    }
                }
                else if (keyData == Keys.Escape)
                    HideDropDown();
                else if (keyData == Keys.Return && IsDropDownOpened())
                {
                    // The cast holds, since treeList came from the same DropDownList. A non-row
                    // active element gives no selection.
                    DropDownList ddl = GetDropDownList() as DropDownList;
                    ddl.DoSelectionInternal(treeList.ActiveElement);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void SelectFirstElementVisible(TreeListView treeList)
        {
            if (treeList == null)
                return;
            // Clears the old selection and active element so that only the first unfiltered row
            // ends up selected.
            if (treeList.SelectedElements.Count > 0)
            {
                treeList.SelectedElements.ClearAndRemoveSelection();
                treeList.ActiveElement = null;
            }
            treeList.SelectElement(treeList.GetFirstUnfilteredRow());
            treeList.Invalidate();
        }
    }
}
