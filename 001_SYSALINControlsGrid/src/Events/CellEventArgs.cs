/*
 * Event-argument types for the grid's cell, row, group, element, editor, filter, hyperlink,
 * switch, tooltip and binding events. Most are plain carriers whose constructors copy their
 * arguments into fields, and several constructors reject a null argument with ArgumentException.
 * The cancelable cell and row arguments latch Cancel: once any handler sets it true, no later
 * handler can clear it. TreeListElementCancelEventArgs lets Cancel be reset. RowExpandEventArgs
 * and RowCollapseEventArgs add the owning TreeListView and a helper that sets its cursor.
 * TreeListElementEventArgs falls back to the view's active element when no element was given.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Events
{
    /// <summary>
    /// Provides data for the cell-events
    /// </summary>
	public class CellEventArgs : EventArgs
	{
        #region Protected Members

        /// <summary>
        /// Protected so derived argument classes can assign the cell directly; the public setter
        /// lets a handler replace it as well.
        /// </summary>
        protected TreeListCell cell;

        #endregion

        #region Public Properties

        public TreeListCell Cell
		{
			get
			{
				return cell;
			}
			set
			{
				cell = value;
			}
		}

        #endregion

		#region Constructor

		public CellEventArgs(TreeListCell cell)
		{
			this.cell = cell;
		}

		#endregion
	}

    /// <summary>
    /// Provides data for the cancelable cell-events
    /// </summary>
	public class CellCancelEventArgs : CellEventArgs
	{
        #region Private Fields

        private bool cancel;
        /// <summary>
        /// The value the cell would take; it starts as the constructor argument and can be replaced
        /// through NewValue.
        /// </summary>
        private object newValue;
        /// <summary>
        /// Starts as an empty string, not null, so readers can use it without a null check unless a
        /// handler assigns null.
        /// </summary>
        private string error;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get and set only touch the field; nothing checks the new value against the cell.
        /// </summary>
        public object NewValue
		{
			get
			{
				return newValue;
			}

			set
			{
				newValue = value;
			}
		}

		/// <summary>
		/// Latched: once true, later sets are ignored. For example, a handler setting true followed
		/// by one setting false leaves Cancel true.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}

			set
			{

                // once cancelled, it stays cancelled
				if (cancel)
				{
					return;
				}

				cancel = value;
			}
		}

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        #endregion

        #region Constructor

        public CellCancelEventArgs(TreeListCell cell, object newValue) : base(cell)
        {
            this.cell = cell;
            // The proposed value is stored as given; Error starts empty and Cancel false.
            this.newValue = newValue;
            this.error = "";
        }

        #endregion
	}

    /// <summary>
    /// Provides data for the column-filter-event
    /// </summary>
	public class ColumnFilterEventArgs : EventArgs
	{

        #region Private Fields

        /// <summary>
        /// Both fields are set once and only exposed through getters.
        /// </summary>
        private Filter.IFilterControl filterControl;
        private TreeListColumn column;

        #endregion

        #region Public Properties

        public Filter.IFilterControl FilterControl
        {
            get
            {
                return filterControl;
            }
        }

        public TreeListColumn Column
        {
            get
            {
                return column;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The filter control is checked before the column, so with both null the filter message is
        /// the one thrown; both checks throw ArgumentException rather than ArgumentNullException.
        /// </summary>
        public ColumnFilterEventArgs(Filter.IFilterControl filterControl, TreeListColumn column)
		{
            if (filterControl == null)
            {
                throw new ArgumentException("FilterControl param is not allowed to be null");
            }

            if (column == null)
            {
                throw new ArgumentException("Column param is not allowed to be null");
            }

            this.filterControl = filterControl;
            this.column = column;
		}
        #endregion
    }

    /// <summary>
    /// Provides data for the group-events
    /// </summary>
    public class GroupEventArgs : EventArgs
	{
        #region Protected Members

        /// <summary>
        /// Protected like the cell field, so derived classes may assign it; the Group setter
        /// replaces it publicly.
        /// </summary>
        protected TreeListGroup group;

        #endregion

        #region Public Properties

        public TreeListGroup Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

        #endregion

        #region Constructor

        public GroupEventArgs(TreeListGroup group)
		{
			this.group = group;
		}

        #endregion
	}

    /// <summary>
    /// Provides data for the hyperlink-event
    /// </summary>
    public class HyperlinkEventArgs : EventArgs
    {
        #region Private fields
        /// <summary>
        /// Set once in the constructor; Link has no setter, so the description cannot be replaced
        /// afterwards.
        /// </summary>
        private Buttons.HyperlinkDescription link;
        #endregion

        #region Public properties
        public Buttons.HyperlinkDescription Link
        {
            get
            {
                return link;
            }
        }
        #endregion

        #region Constructor
        public HyperlinkEventArgs(Buttons.HyperlinkDescription link)
        {
            this.link = link;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the row-events
    /// </summary>
    public class RowEventArgs : EventArgs
	{

        #region Protected Properties

        /// <summary>
        /// Protected so RowCancelEventArgs and its subclasses can set the row directly in their
        /// constructors.
        /// </summary>
        protected TreeListRow row;

        #endregion

        #region Public Properties

        public TreeListRow Row
		{
			get
			{
				return row;
			}
			set
			{
				row = value;
			}
		}

        #endregion

        #region Constructor

        public RowEventArgs(TreeListRow row)
		{
			this.row = row;
		}

        #endregion
	}

    /// <summary>
    /// Provides data for the cancelable row-events
    /// </summary>
    public class RowCancelEventArgs : RowEventArgs
    {
        #region Protected Fields
        /// <summary>
        /// Protected, so derived classes write it directly and bypass the latch in the Cancel
        /// setter; the expand and collapse constructors set it to false this way.
        /// </summary>
        protected bool cancel;
        #endregion

        #region Public Properties
        /// <summary>
        /// Same latch as CellCancelEventArgs.Cancel: after one handler sets true, a later false is
        /// ignored.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }

            set
            {

                // once cancelled, it stays cancelled
                if (cancel)
                {
                    return;
                }

                cancel = value;
            }
        }
        #endregion

        #region Constructor
        public RowCancelEventArgs(TreeListRow row)
            : base(row)
        {
            cancel = false;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the rowDetails-events
    /// </summary>
    public class RowDetailsEventArgs : EventArgs
    {

        #region Private Properties

        private TreeListRow row;
        private Graphics graphics;
        private Rectangle bounds;

        #endregion

        #region Public Properties

        public Graphics Graphics
        {
            get { return graphics; }
        }

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        public TreeListRow Row
        {
            get { return row; }
        }

        #endregion

        #region Contructor

        /// <summary>
        /// Internal, so only code in this assembly can create these; every property is read-only,
        /// and Graphics and Bounds are the surface and area handed over for the row's details.
        /// </summary>
        internal RowDetailsEventArgs(TreeListRow row, Graphics g, Rectangle bounds)
        {
            this.row = row;
            graphics = g;
            this.bounds = bounds;
        }

        #endregion
    }

    /// <summary>
    /// Provides data for the switch-event
    /// </summary>
    public class SwitchEventArgs : EventArgs
    {
        #region Private Properties
        private Slider.SwitchState state;
        #endregion

        #region Public Properties
        public Slider.SwitchState State
        {
            get { return state; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves State at its enum default, the value of an unassigned field.
        /// </summary>
        public SwitchEventArgs() : base()
        {
        }

        public SwitchEventArgs(Slider.SwitchState state) : base()
        {
            this.state = state;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the tooltip-event
    /// </summary>
    public class ToolTipEventArgs : EventArgs
    {
        #region Private Properties
        private string text;
        private Point location;
        #endregion

        #region Public Properties
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Point Location
        {
            get { return location; }
            set { location = value; }
        }
        #endregion

        #region Constructor
        public ToolTipEventArgs(string text, int x, int y)
            : base()
        {
            this.text = text;
            // The two coordinates become one Point; Location can later be replaced by a handler.
            location = new Point(x, y);
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the binding complete events
    /// </summary>
    public class TreeListBindingCompleteEventArgs : EventArgs
    {
        #region Private Fields
        private ListChangedType listChangedType;
        #endregion

        #region Public Fields
        public ListChangedType ListChangedType
        {
            get { return listChangedType; }
        }
        #endregion

        #region Constructor
        public TreeListBindingCompleteEventArgs(ListChangedType listChangedType)
            : base()
        {
            // Stores the kind of list change that finished binding; it is exposed read-only.
            this.listChangedType = listChangedType;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the element-events
    /// </summary>
    public class TreeListElementEventArgs : EventArgs
    {
        #region Private Fields
        private TreeListView treeListView;
        private TreeListElement relatedElement;
        #endregion

        #region Public Properties
        public TreeListView TreeListView
        {
            get { return treeListView; }
        }

        /// <summary>
        /// Liefert entweder das gesetzte element des
        /// Ereignisses oder das activeElement
        /// anhand des TreeList-Ereignisses
        /// </summary>
        public TreeListElement RelatedElement
        {
            // With no element set, the view's ActiveElement is read each time, so the result can
            // change between reads; assigning null brings this fallback back.
            get
            {
                if (relatedElement == null)
                {
                    return treeListView.ActiveElement;
                }
                else return relatedElement;
            }
            set { relatedElement = value; }
        }
        #endregion

        #region Constructor
        public TreeListElementEventArgs(TreeListView treeListView)
        {
            // A null view is refused here because the RelatedElement fallback reads it.
            if (treeListView == null)
            {
                throw new ArgumentException("Treelistview param is not allowed to be null");
            }

            this.treeListView = treeListView;
        }

        /// <summary>
        /// Calls the single-argument constructor first, so the null check on the view still runs.
        /// </summary>
        public TreeListElementEventArgs(TreeListView treeListView, TreeListElement relatedElement) : this(treeListView)
        {
            this.relatedElement = relatedElement;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for cancelable element-events
    /// </summary>
    public class TreeListElementCancelEventArgs : TreeListElementEventArgs
    {
        #region Private Fields
        private bool cancel;
        #endregion

        #region Public Properties
        /// <summary>
        /// Unlike the cell and row arguments, this Cancel is not latched; any handler can set it
        /// back to false.
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
        #endregion

        #region Constructor
        public TreeListElementCancelEventArgs(TreeListView treeListView) : base(treeListView)
        {
            cancel = false;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the expand-event
    /// </summary>
    public class RowExpandEventArgs : RowCancelEventArgs
    {
        #region Private Fields
        private TreeListView treeListView;
        #endregion

        #region Public Properties
        public TreeListView TreeListView
        {
            get { return treeListView; }
        }
        #endregion

        #region Constructor
        public RowExpandEventArgs(TreeListView treeListView, TreeListRow row) : base(row)
        {
            cancel = false; // always proceed the action is chancel is not explicit
            // The view stored here is the one SetWaitCursor acts on; this constructor does not
            // check it for null.
            this.treeListView = treeListView;
            this.row = row;
        }
        #endregion
        /// <summary>
        /// Sets the view's cursor to the wait cursor; nothing in this class restores it.
        /// </summary>
        public void SetWaitCursor()
        {
            treeListView.Cursor = Cursors.WaitCursor;
        }

    }

    /// <summary>
    /// Provides data for the collapse-event
    /// </summary>
    public class RowCollapseEventArgs : RowCancelEventArgs
    {
        #region Private Fields
        /// <summary>
        /// Same role as in RowExpandEventArgs: the view whose cursor SetWaitCursor changes.
        /// </summary>
        private TreeListView treeListView;
        #endregion

        #region Public Properties
        public TreeListView TreeListView
        {
            get { return treeListView; }
        }
        #endregion

        #region Constructor
        public RowCollapseEventArgs(TreeListView treeListView, TreeListRow row)
            : base(row)
        {
            cancel = false; // always proceed the action is chancel is not explicit
            this.treeListView = treeListView;
            this.row = row;
        }
        #endregion

        /// <summary>
        /// Same as RowExpandEventArgs.SetWaitCursor: only sets the wait cursor on the stored view.
        /// </summary>
        public void SetWaitCursor()
        {
            treeListView.Cursor = Cursors.WaitCursor;
        }

    }

    /// <summary>
    /// Provides data for the editor-events
    /// </summary>
    public class EditorEventArgs : EventArgs
    {
        #region Private Fields
        private Editor.EditorController controller;
        #endregion

        #region Public Properties
        public Editor.EditorController Controller
        {
            get { return controller; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Rejects a null controller with ArgumentException, so Controller is non-null for any
        /// instance.
        /// </summary>
        public EditorEventArgs(Editor.EditorController controller)
        {
            if (controller == null)
            {
                throw new ArgumentException("EditorController param is not allowed to be null");
            }

            this.controller = controller;
        }
        #endregion
    }
}
