/*
 * Implements a Windows Forms grid that shows rows as a flat list, a tree of child rows, or groups
 * built from column values, with headers, a filter row, group box and summary row. Each paint
 * rebuilds the layout. ComputeLayout splits the client area into RenderContext rectangles and
 * column bounds are stored. The row pass then stores row and group bounds, fills VisibleRows and
 * totals rowsHeight, from which the scroll ranges are set. Hit testing, mouse handling, paging and
 * editing read those stored bounds, so they reflect the last paint. Edits are written back to a
 * bound source.
 */
#region namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using SYSALIN.Controls.Common;
using SYSALIN.Controls.Grid.Cells;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Design;
using SYSALIN.Controls.Grid.Editor;
using SYSALIN.Controls.Grid.Events;
using SYSALIN.Controls.Grid.Filter;
using SYSALIN.Controls.Grid.Input;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Grid.ScrollBar;
using SYSALIN.Controls.Grid.Summary;


#endregion

namespace SYSALIN.Controls.Grid
{
	[ToolboxBitmap(typeof(TreeListView), "SYSALIN.Controls.Grid.TreeListView.bmp")]
	[DefaultProperty("Columns")]
	[Designer(typeof(TreeListViewControlDesigner))]
	public class TreeListView : Control, IRenderSupport
	{
		#region variables
			#region static
				/// <summary>
				/// Passed to both scroll bars as their WheelSize in the constructor.
				/// </summary>
				private const int WHEEL_SCROLL = 36;
				private const string GROUPBOX_TEXT = "Drag a column header here to group by that column";
				/// <summary>
				/// Default for groupBoxHeight; ComputeLayout takes this much off the top of the
				/// client area whenever ShowGroupBox is on.
				/// </summary>
				private const int GROUPBOX_HEIGHT = 35;
				/// <summary>
				/// Default for both rowHeight and rowHeadersWidth, and also the fixed height the
				/// filter row is painted at inside its taller strip.
				/// </summary>
				private const int DEFAULT_ROW_HEIGHT = 22;
				/// <summary>
				/// Height of the strip at the bottom of the filter row that PaintFilterRowLine
				/// draws into; HitTest does not report the filter row for points inside this strip.
				/// </summary>
				private const int DEFAULT_FILTERROW_LINEHEIGHT = 5;
				/// <summary>
				/// Height ComputeLayout gives the filter-row rectangle when ShowFilterRow is on;
				/// only DEFAULT_ROW_HEIGHT of it holds the row itself.
				/// </summary>
				private const int DEFAULT_FILTERROW_HEIGHT = 27;
				/// <summary>
				/// Width of each scroll bar and of the square between them, and also the indent
				/// step per group level and the distance of a group's expand button from the group
				/// rectangle.
				/// </summary>
				public const int SCROLLBAR_SIZE = 18;
				/// <summary>
				/// Starting value of wheelDelta; the WheelDelta setter refuses zero and negative
				/// values.
				/// </summary>
				private const int WHEEL_DELTA = 120;
				private const int DETAILS_EXPANSIONHEIGHT = 8;
				private const string DESIGNER_CATEGORY = "SYSALIN.Controls.Grid";
			#endregion

			#region private fields
				/// <summary>
				/// One brush shared by all row painting; PaintRows and PaintRowsRecursive reset its
				/// color before each row, so whatever is drawn next uses the last color assigned.
				/// </summary>
				private readonly SolidBrush textBrush = new SolidBrush(Color.Black);
				private bool autoGenerateBoundColumns = true;
				private bool hotTracking;
				private HScrollBarEx horizScrollBar;
				private VScrollBarEx vertScrollBar;
				/// <summary>
				/// Null while AlternatingRowColor is Color.Empty; rows receive it in
				/// PaintBackground together with their alternate flag.
				/// </summary>
				private SolidBrush alternatingRowColorBrush;
				private ColumnSummarizerCollection summarizers = new ColumnSummarizerCollection();
				private int summaryRowHeight = 45;
				private int childRowIndent= 18;
				private bool showBorder = true;
				private bool showSelection = true;
				private bool showHeaderSelection = true;
				private bool showSelectionBorder = true;
				private int wheelDelta = WHEEL_DELTA;
				private bool showFocusRectangle = true;
				private int alphaBackColor = 255;
				private Color backColorContent = Color.White;
				/// <summary>
				/// Keeps widthSetting true for about 20 ms after an automatic column width change,
				/// which blocks sorting and resize checks on the mouse-up that belongs to the same
				/// double click.
				/// </summary>
				private readonly Timer dblClickTimer = new Timer();
				private ScrollBars scrollBars;
				private RenderContext renderContext;
				private TreeListColumnCollection columns;
				/// <summary>
				/// Current scroll positions in pixels, copied from the scroll bars; painting
				/// subtracts verticalOffset from row and group positions and horizontalOffset from
				/// the column start.
				/// </summary>
				private int verticalOffset;
				private int horizontalOffset;
				private ITreeListRenderer renderer;
				private TreeListRowCollection rows;
				private TreeListColumn currentDragColumn;
				private TreeListColumn columnMovingTo;
				/// <summary>
				/// True when the dragged column is to drop before columnMovingTo, that is, the
				/// pointer is left of that column's middle; MoveColumn uses it to pick the target
				/// index.
				/// </summary>
				private bool columnMoveBefore;
				/// <summary>
				/// Set once a header drag moves the mouse; it blocks sorting and makes OnPaint draw
				/// the dragged header at the pointer.
				/// </summary>
				private bool columnMoving;
				private MouseInputHandler mouseInput;
				private KeyboardInputHandler keyboardInput;
				private ElementResizeHandler resizeHandler;
				private EditorHost editorHost;
				private Control editor;
				private FilterHost filterHost;
				/// <summary>
				/// Flags for an open cell editor or column filter; scrolling, resizing, the wheel
				/// and mouse-down close either one before acting.
				/// </summary>
				private bool inEditMode;
				private bool inFilterMode;
				private int fixedColumnCount;
				private bool rightToLeft;
				private ErrorProvider errorProviderCells;
				private TreeListGroupCollection groups;
				private int groupBoxHeight = GROUPBOX_HEIGHT;
				private string groupBoxText = GROUPBOX_TEXT;
				/// <summary>
				/// True between StartBusyWait and StopBusyWait; PaintBusyWait draws the indicator
				/// only then, and the BusyWaitImage setter restarts the animation when the image
				/// changes.
				/// </summary>
				private bool paintingBusyWait;
				private FilterBase globalFilter;
				private bool showSummaryRow;
				private Color alternatingRowColor = Color.Empty;
				private MetroScheme colorScheme;
				private Color hoverBackColor = SystemColors.HotTrack;
				private TreeListFilterRow filterRow;
				private bool showFilterRow;
				/// <summary>
				/// Height of the letter A in Font, measured on every paint and exposed as
				/// TextHeight; it stays zero until the first paint.
				/// </summary>
				private int textHeight;
				private IFilterControl columnFilterControl;
				private TreeListDataBindingManager dataBindingMgr;
				private TreeListElement activeElement;
				private bool allowDrag;
				private bool widthSetting;
				/// <summary>
				/// Columns the rows are grouped by, in level order; null means no grouping, and
				/// RemoveGroupingColumn sets it back to null when the last column is removed.
				/// </summary>
				private IList<TreeListColumn> groupingColumns;
				private bool showGroupByBox;
				private Font fontColumnHeader;
				private Color selectionBackColor;
				private Color selectionForeColor;
				private bool multiSelect = true;
				private bool rangeSelect = true;
				private SelectionType selectionType;
				private ColumnAdjustMode columnAdjustMode;
				private bool allowReorderColumns = true;
				private bool allowResizeColumns = true;
				private bool allowResizeRows;
				private bool allowSort = true;
				private TreeListColumn treeColumn;
				private TreeListColumn sortColumn;
				private bool showColumnHeaders = true;
				private bool showRowHeaders = true;
				/// <summary>
				/// Rows actually painted in the last pass, in screen order; rebuilt by PaintRows
				/// and read by hit testing, paging and automatic column width.
				/// </summary>
				private List<TreeListRow> visibleRows;
				private List<TreeListGroup> visibleGroups;
				private TreeListElementCollection selectedElements;
				private EnRenderType renderType;
				private bool treeMode;
				private int columnHeadersHeight;
				private int rowHeadersWidth;
				private int rowHeight;
				private GridLines gridLines;
				private Color gridLineColorVertical;
				private Color gridLineColorHorizontal;
				private bool displayed;
				private TreeListColumn hoveredColumn;
				private TreeListRow hoveredRow;
				private TreeListCell hoveredCell;
				private TreeListRow hoveredRowDetailsExpansionIndicator;
				private TreeListRow hoveredRowHeader;
				/// <summary>
				/// Left-button press position; it is Point.Empty when no press is in progress,
				/// which OnMouseMove tests before starting a row resize.
				/// </summary>
				private Point mousePressPoint = Point.Empty;
				private Point mousePosition = Point.Empty;
				/// <summary>
				/// Hit-test result of the last left press; double-click handling and
				/// BeginEdit(true) read it instead of testing the point again.
				/// </summary>
				private HitTestData mouseDownHitTestData;
				private TreeListRow rowDragging;
				private TreeListCell pressedCell;
				/// <summary>
				/// Total height of all displayed rows, groups and row details from the last row
				/// pass, counted whether or not they were on screen; it drives the vertical scroll
				/// range.
				/// </summary>
				internal int rowsHeight;
				private Image busyWaitImage = Properties.Resources.BusyWait;
				private string busyWaitText = "Loading data...";
				private int groupHeight = 23;
				/// <summary>
				/// Per-pass counters reset by PaintRows: selectionIndex numbers every walked row,
				/// lastY is the unscrolled y of the next row or group, and altIndex alternates the
				/// row shading.
				/// </summary>
				private int selectionIndex;
				private int lastY;
				private int altIndex;
				private ContextMenuStrip customizeGridMenu;
				private ContextMenuStrip rowContextMenu;
				private bool customizeMenuEnabled;
				private bool autoSortWhenRowsAdded = true;
				/// <summary>
				/// SelectionIndex of the first displayed row in the current pass, -1 until one is
				/// found; it is used to cut row links left over from the previous pass.
				/// </summary>
				private int firstRowIndex = -1;
				/// <summary>
				/// The previously displayed row, linked to the next one through PreviousRow and
				/// NextRow; PaintRows does not reset it, so it carries over from one pass to the
				/// next.
				/// </summary>
				private TreeListRow lastRow;
				private Rectangle normalClientRectangle = Rectangle.Empty;
			#endregion
		#endregion

		#region constructors

		/// <summary>
		/// Sets up double-buffered custom painting, default sizes and colors, the child controls
		/// (scroll bars, editor host and filter host) and the Customize Grid menu.
		/// </summary>
		public TreeListView()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			inEditMode = false;
			inFilterMode = false;
			rowHeadersWidth = DEFAULT_ROW_HEIGHT;
			columnHeadersHeight = 23;
			rowHeight = DEFAULT_ROW_HEIGHT;
			// Uses the message-box font family at 8.25 points; FontColumnHeader starts out as the
			// same Font object.
			Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 8.25f);
			FontColumnHeader = Font;
			// The BackColor setter always stores Transparent; the color the grid actually shows
			// comes from BackColorContent.
			BackColor = Color.White;
			alternatingRowColorBrush = null;
			selectedElements = new TreeListElementCollection(this);
			columns = new TreeListColumnCollection(this);
			horizScrollBar = new HScrollBarEx();
			vertScrollBar = new VScrollBarEx();
			// Both bars are allowed here; AdjustScrollBars shows each one only when the content
			// overflows.
			scrollBars = ScrollBars.Both;
			gridLines = GridLines.None;
			GridLineColorHorizontal = SystemColors.InactiveBorder;
			gridLineColorVertical = SystemColors.InactiveBorder;
			treeMode = true;
			columnAdjustMode = ColumnAdjustMode.Absolute;
			SelectionType = SelectionType.Row;
			SelectionBackColor = SystemColors.Highlight;
			SelectionForeColor = SystemColors.HighlightText;
			// A placeholder layout; ComputeLayout replaces renderContext on every paint.
			renderContext = new RenderContext {ClientRectangle = ClientRectangle};
			horizScrollBar.RightToLeft = RightToLeft.Inherit;
			horizScrollBar.Top = ClientRectangle.Height - horizScrollBar.Height - 1;
			horizScrollBar.WheelSize = WHEEL_SCROLL;
			horizScrollBar.Left = 0;
			horizScrollBar.Visible = false;
			horizScrollBar.Scroll += horizScrollBar_Scroll;
			horizScrollBar.ValueChanged += horizScrollBar_ValueChanged;
			Controls.Add(horizScrollBar);

			Controls.Add(horizScrollBar);
			vertScrollBar.Top = 0;
			vertScrollBar.WheelSize = WHEEL_SCROLL;
			vertScrollBar.Visible = false;
			vertScrollBar.Scroll += vertScrollBar_Scroll;
			vertScrollBar.ValueChanged += vertScrollBar_ValueChanged;
			// VerticalScrollBar returns vertScrollBar at this point, so any change in its
			// visibility repaints the grid.
			VerticalScrollBar.VisibleChanged += VerticalScrollBar_VisibleChanged;
			Controls.Add(vertScrollBar);
			// The handlers receive the grid and work on its state, so they must exist before any
			// input arrives.
			mouseInput = new MouseInputHandler(this);
			keyboardInput = new KeyboardInputHandler(this);
			resizeHandler = new ElementResizeHandler(this);
			RightToLeftChanged += TreeListView_RightToLeftChanged;
			// Editors and filter controls are hosted in these hidden children, which are shown
			// only while one is open.
			editorHost = new EditorHost { Visible = false };
			Controls.Add(editorHost);
			filterHost = new FilterHost { Visible = false };
			Controls.Add(filterHost);
			errorProviderCells = new ErrorProvider();
			groups = new TreeListGroupCollection(this);
			globalFilter = new FilterBase(this);
			filterRow = new TreeListFilterRow(this);
			// The menu texts must be set before the items below are created from them.
			ChooseGridColumnsMenuItemText = "Choose Grid Columns";
			ShowGroupBoxMenuItemText = "Show Group Box";
			HideGroupBoxMenuItemText = "Hide Group Box";
			AutoResizeColumnsMenuItemText = "Auto Resize All Columns";
			customizeGridMenu = new ContextMenuStrip();
			customizeGridMenu.Opened += customizeGridMenu_Opened;
			// customizeGridMenu_Opened addresses these items by position: 0 is show/hide group
			// box, 1 is choose columns, 2 is auto resize. This order must be kept.
			ToolStripItem tmi = customizeGridMenu.Items.Add(ShowGroupBoxMenuItemText);
			tmi.Click += cmiShowGridGroupBox_Click;
			tmi = customizeGridMenu.Items.Add(ChooseGridColumnsMenuItemText);
			tmi.Click += cmiChooseContainerColumns_Click;
			tmi = customizeGridMenu.Items.Add(AutoResizeColumnsMenuItemText);
			tmi.Click += cmiAutoResizeAllColumns_Click;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.EnableNotifyMessage, true);
			HotTracking = false;
			customizeMenuEnabled = true;
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			ResumeLayout(false);
		}
		#endregion
		#region properties
			#region public
				public int TextHeight { get { return textHeight; } }
				/// <summary>
				/// Negative values are ignored. With a positive count, CalculateColumnBounds never
				/// shifts the leading columns horizontally, and proportional width adjustment is
				/// skipped.
				/// </summary>
				public int FixedColumnCount { get { return fixedColumnCount; } set { if (value < 0) return; fixedColumnCount = value; } }
				public bool InEditMode { get { return inEditMode; } }
				[Description("Gets whether a column-Filter is opened"), Category("Behavior")] public bool InFilterMode { get { return inFilterMode; } }
				[Description("Gets or sets the horizontal scrollbar"),Category("Behavior")]public HScrollBarEx HorizontalScrollBar { get { return horizScrollBar; } set { horizScrollBar = value; } }
			[Description("Gets or sets the vertical scrollbar"), Category("Behavior")]public VScrollBarEx VerticalScrollBar { get { return vertScrollBar; } set { vertScrollBar = value; } }
			[Description("Gets or sets the datasource for databinding"), Category("Databinding")]
			[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
			[DefaultValue(null)]

			public object DataSource
			{
				get { return dataBindingMgr == null ? null : dataBindingMgr.DataSource; }
				// Setting the same object does nothing. The first non-null source creates the
				// binding manager. Setting null afterwards applies the null binding, removes
				// generated columns and drops the manager, so DataSource and DataMember read as
				// null and empty again, and no DataBindingComplete is raised.
				set
				{
					if (value == DataSource) return;
					ActiveElement = null;

					if (dataBindingMgr == null)
					{
						dataBindingMgr = new TreeListDataBindingManager(this);
						dataBindingMgr.ApplyDataBinding(value, DataMember);
					}
					else
					{
						dataBindingMgr.ApplyDataBinding(value, DataMember);
						if (value == null)
						{
							RemoveDataBoundColumns();
							dataBindingMgr = null;
						}
					}
					OnDataSourceChanged(EventArgs.Empty);
				}
			}
			[DefaultValue(""), EditorAttribute("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor)), Category("Databinding")]
			public string DataMember
			{
				get { return dataBindingMgr == null ? string.Empty : dataBindingMgr.DataMember; }
				// Setting a member creates the manager even when there is no source, and rebinds
				// with the current DataSource.
				set
				{
					if (value == DataMember) return;
					if (dataBindingMgr == null)
					{
						dataBindingMgr = new TreeListDataBindingManager(this);
					}
					dataBindingMgr.ApplyDataBinding(DataSource, value);
					OnDataMemberChanged(EventArgs.Empty);
				}
			}
			[Category("Behavior"), Description("Gets or sets whether to show the filter-row")]
			public bool ShowFilterRow { get { return showFilterRow; } set { if (showFilterRow == value) return; showFilterRow = value; ComputeLayout(); Invalidate(); } }
			[Category("Behavior"), Description("Gets the filter-row")] public TreeListFilterRow FilterRow { get { return filterRow; } }
			/// <summary>
			/// Values of zero or less are ignored.
			/// </summary>
			[Category("Behavior"), Description("Gets or sets the value for the delta of the Wheel. Don't change this if you have default-mouse driver(120 is default)")]
			public int WheelDelta { get { return wheelDelta; } set { if (value <= 0) return; wheelDelta = value; } }
			/// <summary>
			/// Values outside 0 to 255 are ignored; PaintBackground fills the grid area with
			/// BackColorContent at this alpha.
			/// </summary>
			[Description("Gets or sets the Alpha-value of the backcolor"), Category("Appearance")]
			public int AlphaBackColor { get { return alphaBackColor; } set { if (alphaBackColor == value || value < 0 || value > 255) return; alphaBackColor = value; Invalidate(); } }
			[Description("Gets or sets whether to show the border"), Category("Appearance")]
			public bool ShowBorder { get { return showBorder; } set { if (showBorder == value) return; showBorder = value; Invalidate(); } }
			[Description("Gets or sets whether to show the selection"), Category("Appearance")]
			public bool ShowSelection { get { return showSelection; } set { if (showSelection == value) return; showSelection = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets whether to use hottracking for rows when row-selection is used"), DefaultValue(false)]
			public bool HotTracking { get { return hotTracking; } set { if (hotTracking == value) return; hotTracking = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets the backcolor for the grid's content")]
			public Color BackColorContent { get { return backColorContent; } set { backColorContent = value; Invalidate(); } }
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public override Color BackColor { get { return base.BackColor; } set { base.BackColor = Color.Transparent; } } //The real back color for the control is always Transparent.
			[Description("Gets or sets whether to show the focus-rectangle for active rows or cells"), Category("Appearance"), DefaultValue(true)]
			public bool ShowFocusRectangle { get { return showFocusRectangle; } set { if (showFocusRectangle == value) return; showFocusRectangle = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets the indent fo childrows in TreeList-modes")]
			public int ChildRowIndent { get { return childRowIndent; } set { if (childRowIndent == value) return; childRowIndent = value; Invalidate(); } }
			[Description("Gets or sets whether to show the broder for Row or cell selections"), Category("Appearance")]
			public bool ShowSelectionBorder { get { return showSelectionBorder; } set { if (showSelectionBorder == value) return; showSelectionBorder = value; Invalidate(); } }
			[Description("Gets or sets whether to show the selection on the column- and Row-headers"), Category("Appearance")]
			public bool ShowHeaderSelection { get { return showHeaderSelection; } set { if (showHeaderSelection == value) return; showHeaderSelection = value; Invalidate(); } }
			/// <summary>
			/// While this is on, ComputeLayout takes summaryRowHeight off the bottom of the data
			/// area.
			/// </summary>
			[Description("Gets or sets whether to show the summary-row"), Category("Appearance")]
			public bool ShowSummaryRow { get { return showSummaryRow; } set { showSummaryRow = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets the Height of the summarize-row")]
			public int SummaryRowHeight { get { return summaryRowHeight; } set { summaryRowHeight = value; Invalidate(); } }
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public FilterBase GlobalFilter { get { return globalFilter; } set { globalFilter = value; } }
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public ErrorProvider ErrorProviderCells { get { return errorProviderCells; } }
			/// <summary>
			/// A plain assignment with no repaint and no selection events.
			/// </summary>
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]public TreeListElement ActiveElement { get { return activeElement; } set { activeElement = value; } }
			/// <summary>
			/// Gets or sets the group-collection.
			/// </summary>
			/// <value>The groups.</value>
			public TreeListGroupCollection Groups { get { return groups; } set { groups = value; } }
			#endregion
			#region grouping
			[Description("Gets or sets if drag&drop is allowed"), Category("Bahavior")]
			public bool AllowDrag { get { return allowDrag; } set { allowDrag = value; } }
			[Description("Gets the columns for which the grid is grouped by"), Category("Behavior")]
			public IList<TreeListColumn> GroupingColumns { get { return groupingColumns; } }
			/// <summary>
			/// True when any groups exist or grouping columns are set; HitTest and DoSort switch to
			/// group handling on this.
			/// </summary>
			[Description("Is the data grouped by columns"), Category("Behavior")]
			public bool IsGrouped { get { return groups.Count > 0 || (groupingColumns != null && groupingColumns.Count > 0);} }
			[Category("Appearance"), Description("Gets or sets whether to show the box for grouping columns")]
			public bool ShowGroupBox
			{
				get { return showGroupByBox; }
				set
				{
					if (showGroupByBox == value) return;
					showGroupByBox = value;
					// Refresh repaints at once, because the group box shifts the layout of
					// everything below it.
					base.Refresh();
				}
			}
			[Description("Gets or sets the Height of the groupbox"), Category("Appearance")]
			public int GroupBoxHeight
			{
				get { return groupBoxHeight; }
				set
				{
					if (groupBoxHeight == value) return;
					groupBoxHeight = value;
					base.Refresh();
				}
			}
			[Category("Appearance"), Description("Gets or sets the Text of the groupbox")]
			public string GroupBoxText
			{
				get { return groupBoxText; }
				set
				{
					if (groupBoxText == value) return;
					groupBoxText = value;
					base.Refresh();
				}
			}
			#endregion
			#region grid style
			
		[Category("Appearance"), Description("Gets or sets the Font for the grid")]
			public override Font Font { get { return base.Font; } set { base.Font = value; } }
			[Category(DESIGNER_CATEGORY)]
			public Font FontColumnHeader
			{
				get { return fontColumnHeader; }
				set
				{
					if (fontColumnHeader == value) return;
					fontColumnHeader = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public Color AlternatingRowColor
			{
				get { return alternatingRowColor; }
				// Color.Empty drops the brush, so rows get no alternate shading; otherwise one
				// brush is created and afterwards only recolored.
				set {
					alternatingRowColor = value;
					if (value == Color.Empty)
						alternatingRowColorBrush = null;
					else if (alternatingRowColorBrush == null)
						alternatingRowColorBrush = new SolidBrush(value);
					else
						alternatingRowColorBrush.Color = value; 
					Invalidate(); 
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public override Color ForeColor
			{
				get { return base.ForeColor; }
				set { base.ForeColor = value; }
			}
			[Category("Appearance")]
			public Color SelectionBackColor
			{
				get { return selectionBackColor;}
				set
				{
					if (selectionBackColor == value) return;
					selectionBackColor = value;
					Invalidate();
				}
			}
			[Category("Appearance")]
			public Color HoverBackColor
			{
				get { return hoverBackColor; }
				set
				{
					if (hoverBackColor == value) return;
					hoverBackColor = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public Color SelectionForeColor
			{
				get { return selectionForeColor; }
				set
				{
					if (selectionForeColor == value) return;
					selectionForeColor = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public bool MultiSelect
			{
				get { return multiSelect; }
				set
				{
					if (multiSelect == value) return;
					multiSelect = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public bool RangeSelect
			{
				get { return rangeSelect; }
				set
				{
					if (rangeSelect == value) return;
					rangeSelect = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public SelectionType SelectionType
			{
				get { return selectionType; }
				set
				{
					if (selectionType == value) return;
					selectionType = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public ColumnAdjustMode ColumnAdjustMode
			{
				get { return columnAdjustMode; }
				set
				{
					if (columnAdjustMode == value) return;
					columnAdjustMode = value;
					Invalidate();
				}
			}

			public bool AllowReorderColumns
			{
				get { return allowReorderColumns; }
				set
				{
					if (allowReorderColumns == value) return;
					allowReorderColumns = value;
				}
			}

			public bool AllowResizeColumns
			{
				get { return allowResizeColumns; }
				set
				{
					if (allowResizeColumns == value) return;
					allowResizeColumns = value;
				}
			}

			public bool AllowResizeRows
			{
				get { return allowResizeRows; }
				set
				{
					if (allowResizeRows == value) return;
					allowResizeRows = value;
				}
			}

			public bool AllowSort
			{
				get { return allowSort; }
				set
				{
					if (allowSort == value) return;
					allowSort = value;
				}
			}
			[Category(DESIGNER_CATEGORY)]
			public TreeListColumn TreeColumn
			{
				// Falls back to the first column and keeps it once chosen, even if the columns
				// change later.
				get
				{
					if (treeColumn == null && Columns != null && Columns.Count > 0)
						treeColumn = Columns[0];
					return treeColumn;
				}
				set
				{
					if (treeColumn == value) return;
					treeColumn = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY), DefaultValue(null)]
			public TreeListColumn SortColumn
			{
				get { return sortColumn; }
				// A new column resets the previous sort column's direction to None unless that
				// column is grouped; grouped columns keep their direction for group order. DoSort
				// runs on every set, including setting the same column again.
				set
				{
					if (value != sortColumn)
					{
						if (sortColumn != null && !sortColumn.Grouped)
							sortColumn.SortDirection = SortOrder.None;
						sortColumn = value;
					}
					DoSort();
				}
			}

			[DefaultValue(false), Category(DESIGNER_CATEGORY)] public bool ShowRowCountInGroupHeaders { get; set; }
			[Category("Appearance"), Description("Gets or sets whether to show te column-headers")]
			public bool ShowColumnHeaders
			{
				get { return showColumnHeaders; }
				set
				{
					if (showColumnHeaders == value) return;
					showColumnHeaders = value;
					renderContext.ColumnHeadersVisible = value;
					Invalidate();
				}
			}

			[Category("Appearance"), Description("Gets or sets whether to show the row-headers")]
			public bool ShowRowHeaders
			{
				get { return showRowHeaders; }
				set
				{
					if (showRowHeaders == value) return;
					showRowHeaders = value;
					renderContext.RowHeadersVisible = value;
					Invalidate();
				}
			}
			[Category(DESIGNER_CATEGORY), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] public TreeListColumnCollection Columns { get { return columns; } set { columns = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<TreeListRow> VisibleRows { get { return visibleRows; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<TreeListGroup> VisibleGroups { get { return visibleGroups; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeListElementCollection SelectedElements { get { return selectedElements; } internal set { selectedElements = value; } }
			/// <summary>
			/// The collection is created on first read, so Rows is never null through this
			/// property, although the rows field may be.
			/// </summary>
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public TreeListRowCollection Rows { get { return rows ?? (rows = new TreeListRowCollection(this)); } set { rows = value; } }
			public EnRenderType RenderType
			{
				get { return renderType; }
				// Replaces the renderer only when it is of another type. Both Office2010 values
				// share one renderer, Metro reapplies the color scheme, and any other value keeps
				// the current renderer.
				set
				{
					if (renderType == value) return;
					renderType = value;
					switch (renderType)
					{
						case EnRenderType.Office2007:
							if (!(Renderer is Office2007TreeListRenderer))
								Renderer = new Office2007TreeListRenderer();
							break;
						case EnRenderType.Office2010:
						case EnRenderType.Office2010Light:
							if (!(Renderer is Office2010TreeListRenderer))
								Renderer = new Office2010TreeListRenderer();
							break;
						case EnRenderType.Metro:
							if (!(Renderer is MetroTreeListRenderer))
								Renderer = new MetroTreeListRenderer();
							(Renderer as MetroTreeListRenderer).ApplyColorScheme(MetroColorScheme);
							break;
					}
					Invalidate();
				}
			}

			[DefaultValue(MetroScheme.Orange)]
			public MetroScheme MetroColorScheme { get { return colorScheme; } set { if (colorScheme == value) return; colorScheme = value; ApplyColorScheme(); Invalidate(); } }
			/// <summary>
			/// Reading creates an Office2007 renderer through the setter when none is set. The
			/// setter initializes the renderer with this grid and gives both scroll bars its
			/// scroll-bar renderer.
			/// </summary>
			[Category(DESIGNER_CATEGORY),
			 Description("Gets or sets the type of renderer"),
			 DefaultValue(typeof (Office2007TreeListRenderer)),
			 TypeConverter(typeof (RendererTypeConverter))]
			public ITreeListRenderer Renderer { get { if (renderer == null) Renderer = new Office2007TreeListRenderer();return renderer; } set { if (renderer == value) return; renderer = value; renderer.Initialize(this); vertScrollBar.Renderer = Renderer.GetScrollBarRenderer(); horizScrollBar.Renderer = Renderer.GetScrollBarRenderer(); Invalidate(); } }
			[Category("Behavior"), Description("Is the tree used or a list")]
			public bool TreeMode { get { return treeMode; } set { if (treeMode == value) return; treeMode = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets the Height of the column-headers")]
			public int ColumnHeadersHeight { get { return columnHeadersHeight; } set { if (columnHeadersHeight == value) return; columnHeadersHeight = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets the width of the row-headers")]
			public int RowHeadersWidth { get { return rowHeadersWidth; } set { if (rowHeadersWidth == value) return; rowHeadersWidth = value; Invalidate(); } }
			[DefaultValue(true), Category("Behavior"), Description("Gets or sets whether columns for databinding will be generated automatically")]
			public bool AutoGenerateBoundColumns { get { return autoGenerateBoundColumns; } set { autoGenerateBoundColumns = value; } }
			[Category("Appearance"), Description("Gets or sets the default height for rows")]
			public int RowHeight
			{
				get { return rowHeight; }
				// The new height is pushed to every row and all child rows through
				// SetNewRowHeightForAllRows; the grid repaints only when rows exist.
				set
				{
					if (rowHeight == value) return;
					rowHeight = value;
					if (Rows != null && Rows.Count > 0)
					{
						SetNewRowHeightForAllRows(Rows);
						Invalidate();
					}
				}
			}
			[Description("Gets or sets which kind of gridlines are shown"), Category("Appearance")]
			public GridLines GridLines { get { return gridLines; } set { if (gridLines == value) return; gridLines = value; Invalidate(); } }
			[Description("Gets or sets the color of the vertical gridlines"), Category("Appearance")]
			public Color GridLineColorVertical { get { return gridLineColorVertical; } set { if (gridLineColorVertical == value) return; gridLineColorVertical = value; Invalidate(); } }
			[Description("Gets or sets the color of the horizontal gridlines"), Category("Appearance")]
			public Color GridLineColorHorizontal { get { return gridLineColorHorizontal; } set { if (gridLineColorHorizontal == value) return; gridLineColorHorizontal = value; Invalidate(); } }
			#endregion

		#region internal
			/// <summary>
			/// Refresh repaints immediately so hot tracking follows the mouse; the other hover
			/// properties only invalidate or do nothing.
			/// </summary>
			internal TreeListRow HoveredRow { get { return hoveredRow; } set { if (hoveredRow == value) return; hoveredRow = value; Refresh(); } }
			internal TreeListCell HoveredCell { get { return hoveredCell; } set { if (hoveredCell == value) return; hoveredCell = value; } }
			/// <summary>
			/// Setting null clears IsHovered on the old column. Setting another column marks it
			/// without clearing the old one, so callers set null first.
			/// </summary>
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public TreeListColumn HoveredColumn 
				{ get { return hoveredColumn; } set { if (hoveredColumn == value) return; if (value == null) {if(hoveredColumn != null) hoveredColumn.IsHovered = false; hoveredColumn = null; } else { hoveredColumn= value; hoveredColumn.IsHovered =  true;} ;}}
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			internal TreeListRow HoveredRowDetailsExpansionIndicator { get { return hoveredRowDetailsExpansionIndicator; } set { if (hoveredRowDetailsExpansionIndicator == value) return; hoveredRowDetailsExpansionIndicator = value; Invalidate(); } }
			/// <summary>
			/// Follows the same rule as HoveredColumn, using IsHeaderHovered on rows.
			/// </summary>
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public TreeListRow HoveredRowHeader 
				{ get { return hoveredRowHeader; } set { if (hoveredRowHeader == value) return; if (value == null) { if (hoveredRowHeader != null) hoveredRowHeader.IsHeaderHovered = false; hoveredRowHeader = null; } else { hoveredRowHeader = value; hoveredRowHeader.IsHeaderHovered = true; } ;} }
			/// <summary>
			/// Null when the active element is a cell or nothing.
			/// </summary>
			[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public TreeListRow ActiveRow { get { return ActiveElement as TreeListRow; } }
			/// <summary>
			/// If a busy wait is running, the animation is stopped and started again so that the
			/// new image is animated.
			/// </summary>
			[Category("Appearance"), Description("Gets or sets the Image for the budywait-indicator")]
			public Image BusyWaitImage { get { return busyWaitImage ?? (busyWaitImage = Properties.Resources.BusyWait); } set { if (busyWaitImage == value) return; busyWaitImage = value; if (!paintingBusyWait) return; StopBusyWait(); StartBusyWait(); } }
			[Category("Appearance"), Description("Gets or sets the Text for the busywait indicator")]
			public string BusyWaitText { get { return busyWaitText; } set { if (busyWaitText == value) return; busyWaitText = value; Invalidate(); } }
			[Category("Appearance"), Description("Gets or sets the height for groups in the grid")]
			public int GroupHeight { get { return groupHeight; } set { groupHeight = value; } }
		#endregion

		#region menu
		/// <summary>
		/// These texts are read again each time the menu opens, so changes made after construction
		/// show up.
		/// </summary>
		[Description("Gets or sets the text that appears on the Customize Grid context menu item for choosing grid columns"),
Category("Appearance"), DefaultValue("Choose Grid Columns")]
		public string ChooseGridColumnsMenuItemText { get; set; }

		[Description("Gets or sets the text that appears on the Customize Grid context menu item for showing the group box when it's hidden"),
Category("Appearance"), DefaultValue("Show Group Box")]
		public string ShowGroupBoxMenuItemText { get; set; }

		[Description("Gets or sets the text that appears on the Customize Grid context menu item for hiding the group box when it's visible"),
Category("Appearance"), DefaultValue("Hide Group Box")]
		public string HideGroupBoxMenuItemText { get; set; }

		[Description("Gets or sets the text that appears on the Customize Grid context menu item for auto resizing all columns"),
Category("Appearance"), DefaultValue("Auto Resize All Columns")]
		public string AutoResizeColumnsMenuItemText { get; set; }
		#endregion

		#region contextmenu
		[Description("Gets or sets the context menu to popup for selected rows"),Category("Behaviour")]
		public ContextMenuStrip RowContextMenu { get { return rowContextMenu; } set { rowContextMenu = value; } }
		[Description("Controls if the Customize Grid menu pops up when right clicking on column headers or not"),Category("Behaviour"),DefaultValue(true)]
		public bool CustomizeMenuEnabled { get { return customizeMenuEnabled; } set { customizeMenuEnabled = value; } }
		#endregion

		#region preferences
		[Description("Controls if the grid automatically re-sorts all rows when new rows are added to the grid"),DefaultValue(true),Category("Behaviour")]
		public bool AutoSortWhenRowsAdded { get { return autoSortWhenRowsAdded; } set { autoSortWhenRowsAdded = value; } }
		#endregion

		#endregion

		#region Events

		#region events
			[Description("Event is raised when a column-filter is initialized")]
			public event ColumnFilterInitializedEventHandler ColumnFilterInitialized;
			[Category("Events"), Description("Event is raised when the rows are displayed. This event is called one time when the rows are painted initially.")] public event EventHandler RowsDisplayed;
			[Category("Events"), Description("Event is raised when the bound columns are generated")] public event EventHandler BoundColumnsGenerated;
			[Category("Events"), Description("Event is raised when a group is expanded")] public event EventHandler<GroupEventArgs> GroupExpanded;
			[Description("Event is raised when a group is collpased"),
Category("Events")] public event EventHandler<GroupEventArgs> GroupCollapsed;
			[Category("Events"), Description("Event is raised when a Row is bound")] public event RowDataBoundEventHandler RowDataBound;
			[Category("Events"), Description("Event is raised when databinding is completed")] public event DataBindingCompleteEventHandler DataBindingComplete;
			[Category("Events"), Description("Event is raised before a row is displayed")] public event BeforeRowDisplayEventHandler BeforeRowDisplay;
			[Category("Events"), Description("Event is raised when row-details are painted")] public event RowDetailsPaintEventHandler RowDetailsPaint;
			[Category("Events"), Description("Event is raised after a row is displayed")] public event AfterRowDisplayEventHandler AfterRowDisplay;
			[Category("Events"), Description("Event is raised before a row is expanded")] public event BeforeRowExpandEventHandler BeforeRowExpand;
			[Category("Events"), Description("Event is raised after a row is expanded")] public event AfterRowExpandEventHandler AfterRowExpand;
			[Category("Events"), Description("Event is raised before a row is collapsed")] public event BeforeRowCollapseEventHandler BeforeRowCollapse;
			[Category("Events"), Description("Event is raised after a row is collapsed")] public event AfterRowExpandEventHandler AfterRowCollapse;
			[Category("Events"), Description("Event is raised before a row is added")] public event BeforeRowAddEventHandler BeforeRowAdd;
			[Category("Events"), Description("Event is raised before a grouping process is started")] public event EventHandler BeforeGrouping;
			[Category("Events"), Description("Event is raised after the grouping process is complete")]public event EventHandler AfterGrouping;
			[Category("Events"), Description("Event is raised before a row is removed")] public event BeforeRowRemoveEventHandler BeforeRowRemove;
			[Category("Events"), Description("Event is raised before a cell-value is changed")] public event BeforeCellValueChangeEventHandler BeforeCellValueChange;
			[Category("Events"), Description("Event is raised after a cell-value has changed")] public event AfterCellValueChangeEventHandler AfterCellValueChange;
			[Category("Events"), Description("Event is raised when the editor is initialized")] public event EditorInitializedEventHandler EditorInitialized;
			[Category("Events"), Description("KeyDown is raised from editor")] public event KeyEventHandler EditorKeyDown;
			[Category("Events"), Description("KeyUp is raised from editor")] public event KeyEventHandler EditorKeyUp;
			[Category("Events"), Description("Event is raised before the selection changes")] public event BeforeSelectionChangeEventHandler BeforeSelectionChange;
			[Category("Events"), Description("Event is raised before the selection has changed")] public event AfterSelectionChangeEventHandler AfterSelectionChange;
			[Category("Events"), Description("Event is raised when an element is doubleclicked")] public event DoubleClickEventHandler DoubleClickElement;
		/// <summary>
		/// Fires when an element is clicked
		/// </summary>
		[Category("Events"), Description("Fired when element is clicked")]
		public event ClickEventHandler ClickElement;
		/// <summary>
		/// Fires when the mouse hoovers on an element
		/// </summary>
		[Category("Events"), Description("Fired when element is hoverred with the mouse")]
		public event ElementEventHandler HoverElement;
		[Category("Events"), Description("Event is raised when an item is dragged")] public event ItemDragEventHandler ItemDrag;
		#endregion

		#region private

			/// <summary>
			/// Raises the <see cref="E:ColumnFilterInitialized"/> event.
			/// </summary>
			/// <param name="columnFilterEventArgs">The <see cref="ColumnFilterEventArgs" /> instance containing the event data.</param>
			public	virtual void OnColumnFilterInitialized(ColumnFilterEventArgs columnFilterEventArgs)
				{
				if (ColumnFilterInitialized != null)
					ColumnFilterInitialized(this, columnFilterEventArgs);
				}
			/// <summary>
			/// RowsDisplayed is raised only on the first row pass; displayed stays true afterwards,
			/// even if no handler was attached at that time.
			/// </summary>
			public virtual void OnRowsDisplayed() {	if (!displayed && RowsDisplayed != null) RowsDisplayed(this, EventArgs.Empty); displayed = true;}
			public virtual void OnBoundColumnsGenerated() { if (BoundColumnsGenerated != null) BoundColumnsGenerated(this, EventArgs.Empty); }
			public virtual void OnGroupExpanded(TreeListGroup group) { if (GroupExpanded != null) GroupExpanded(this, new GroupEventArgs(group)); }
			public virtual void OnGroupCollapsed(TreeListGroup group) { if (GroupCollapsed != null) GroupCollapsed(this, new GroupEventArgs(group)); }
			/// <summary>
			/// The sender passed to RowDataBound is the bound data item, not the grid.
			/// </summary>
			public virtual void OnRowDataBound(object dataItem, TreeListRow row){if (RowDataBound != null){RowEventArgs e = new RowEventArgs(row);RowDataBound(dataItem, e);}}
			public virtual void OnDataBindingComplete(ListChangedType listChangedType) { if (DataBindingComplete != null) DataBindingComplete(this, new TreeListBindingCompleteEventArgs(listChangedType)); }
			public virtual void OnBeforeRowDisplay(TreeListRow row) { if (BeforeRowDisplay != null) { BeforeRowDisplay(this, new RowEventArgs(row)); } }
			/// <summary>
			/// Lays out the expansion strip directly below the row, one pixel taller than
			/// ExpansionIndicatorHeight, and paints the indicator. When details are expanded, it
			/// hands the area below the strip to RowDetailsPaint. Example: row bottom 100,
			/// indicator 8 and details height 50 give a strip from 100 to 109 and a details area
			/// from 109 to 151. Without a RowDetailsPaint handler none of this runs, and
			/// DetailsExpansionBounds keeps its earlier value, which hit testing still reads.
			/// </summary>
			private void OnRowDetailsPaint(TreeListRow row,Graphics g)
				{
					if (RowDetailsPaint == null || row == null || row.RowDetails == null) return;

					row.DetailsExpansionBounds = Rectangle.FromLTRB(row.Bounds.Left + 1, row.Bounds.Bottom,
													row.Bounds.Right,
													row.Bounds.Bottom + 1 + row.RowDetails.ExpansionIndicatorHeight);

					if (row.RowDetails.ExpansionIndicatorHeight > 0)
						Renderer.PaintRowDetailsExpansionIndicator(g,row,row == hoveredRowDetailsExpansionIndicator);
						
					if (!row.RowDetails.IsExpanded) return;
					Rectangle rect = Rectangle.FromLTRB(row.DetailsExpansionBounds.Left, row.DetailsExpansionBounds.Bottom,row.DetailsExpansionBounds.Right,row.DetailsExpansionBounds.Bottom + row.RowDetails.Height - row.RowDetails.ExpansionIndicatorHeight);
					
					RowDetailsPaint(this,new RowDetailsEventArgs(row, g, rect));
				}

			/// <summary>
			/// Raises the <see cref="E:AfterRowDisplayed"/> event.
			/// </summary>
			/// <param name="row">The row.</param>
			public virtual void OnAfterRowDisplay(TreeListRow row) { if (AfterRowDisplay != null) { AfterRowDisplay(this, new RowEventArgs(row)); } }

			/// <summary>
			/// Raises the <see cref="E:RowBeforeExpanded"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.RowExpandEventArgs"/> instance containing the event data.</param>
			public virtual void OnBeforeRowExpand(RowExpandEventArgs e)
			{
				if (BeforeRowExpand != null)
					BeforeRowExpand(this, e);
			}

			/// <summary>
			/// Raises the <see cref="E:RowExpanded"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.RowExpandEventArgs"/> instance containing the event data.</param>
			public virtual void OnAfterRowExpand(RowEventArgs e)
			{
				if (AfterRowExpand != null)
					AfterRowExpand(this, e);
			}

			/// <summary>
			/// Raises the <see cref="E:RowBeforeCollapsed"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.RowCollapseEventArgs"/> instance containing the event data.</param>
			public virtual void OnBeforeRowCollapse(RowCollapseEventArgs e)
			{
				if (BeforeRowCollapse != null)
					BeforeRowCollapse(this, e);
			}

			/// <summary>
			/// Raises the <see cref="E:RowCollapsed"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.RowEventArgs"/> instance containing the event data.</param>
			public virtual void OnAfterRowCollapse(RowEventArgs e)
			{
				if (AfterRowCollapse != null)
					AfterRowCollapse(this, e);
			}

			/// <summary>
			/// Raises the <see cref="E:RowBeforeAdded"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.RowCancelEventArgs"/> instance containing the event data.</param>
			public virtual void OnBeforeRowAdd(RowCancelEventArgs e)
			{
				if (BeforeRowAdd != null)
					BeforeRowAdd(this, e);
			}

			/// <summary>
			/// Raises the <see cref="E:RowBeforeRemoved"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.RowCancelEventArgs"/> instance containing the event data.</param>
			public virtual void OnBeforeRowRemove(RowCancelEventArgs e) { if (BeforeRowRemove != null) { BeforeRowRemove(this, e); } }
			/// <summary>
			/// Raises the <see cref="E:BeforeGrouping"/> event.
			/// </summary>
			public virtual void OnBeforeGrouping()
			{
				if (BeforeGrouping != null)
					BeforeGrouping(this, EventArgs.Empty);
			}

			/// <summary>
			/// Raises the <see cref="E:AfterGrouping"/> event.
			/// </summary>
			public virtual void OnAfterGrouping()
			{
				if (AfterGrouping != null)
					AfterGrouping(this, EventArgs.Empty);
			}


			///<summary>
			/// Raises the <see cref="OnBeforeCellValueChange "/> event.
			///</summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.CellCancelEventArgs"/> instance containing the event data.</param>
			public virtual void OnBeforeCellValueChange(CellCancelEventArgs e)
			{
				if (BeforeCellValueChange != null)
					BeforeCellValueChange(this, e);
			}

			/// <summary>
			/// Writes the new value back to the bound object and raises the <see cref="OnAfterCellValueChange"/> event.
			/// </summary>
			/// <param name="e">The <see cref="SYSALIN.Controls.Grid.Events.CellCancelEventArgs"/> instance containing the event data.</param>
			public virtual void OnAfterCellValueChange(CellCancelEventArgs e)
			{
				// With a bound source, the new value is written to the bound item through its
				// property descriptor and the edit is committed, unless the change was cancelled;
				// the filter row has no bound item. Any exception cancels the current edit instead
				// and marks the change cancelled. AfterCellValueChange is raised either way.
				if (DataSource != null && !e.Cancel && !(e.Cell.ParentRow is TreeListFilterRow))
				{
					// The bound item is found by the row's BoundIndex in the currency manager's
					// list, and the property by the column's DataPropertyName, matched
					// case-sensitively.
					object boundItem = dataBindingMgr.CurrencyManager.List[e.Cell.ParentRow.BoundIndex.Value];
					PropertyDescriptor property = dataBindingMgr.CurrencyManager.GetItemProperties().Find(e.Cell.ParentColumn.DataPropertyName, false);
					try
					{
						// A string for a property of another type goes through that property's converter.
						if (boundItem != null && property != null)
							property.SetValue(boundItem, e.NewValue is string && !property.PropertyType.IsAssignableFrom(typeof(string)) ? property.Converter.ConvertFromString((string)e.NewValue) : e.NewValue);
						dataBindingMgr.CurrencyManager.EndCurrentEdit();
					}
					catch
					{
						dataBindingMgr.CurrencyManager.CancelCurrentEdit();
						e.Cancel = true;
					}
				}
				if (AfterCellValueChange != null)
					AfterCellValueChange(this, e);
			}
			public virtual void OnEditorInitialized(EditorEventArgs e) { if (EditorInitialized != null) EditorInitialized(this, e);}
			public virtual void OnEditorKeyDown(object sender, KeyEventArgs e) { if (EditorKeyDown != null) EditorKeyDown(sender, e); }
			public virtual void OnEditorKeyUp(object sender, KeyEventArgs e) { if (EditorKeyUp != null)	EditorKeyUp(sender, e); }

			public virtual void OnBeforeSelectionChange(TreeListElementCancelEventArgs e) { if (BeforeSelectionChange != null) { BeforeSelectionChange(this, e); } }
			public virtual void OnAfterSelectionChanged(TreeListElementEventArgs e){	if (AfterSelectionChange!=null) AfterSelectionChange(this, e);}
			public virtual void OnDoubleClick(TreeListElementEventArgs e)
				{
					if (DoubleClickElement != null) DoubleClickElement(this, e);
				}
			public virtual void OnClickElement(TreeListElementEventArgs e)
				{
					if (ClickElement != null) ClickElement(this, e);
				}
			public virtual void OnHoverElement(HitTestData data)
				{
					if (HoverElement != null) HoverElement(this,new TreeListElementEventArgs(this, data.Element));
				}
			/// <summary>
			/// Works from the element hit at mouse-down rather than the double-click point. It
			/// raises DoubleClickElement, where rows are not passed as RelatedElement. It sizes a
			/// column to its content when the column's resize grip was double-clicked, and starts
			/// editing when a row was hit outside its expander.
			/// </summary>
			protected override void OnMouseDoubleClick(MouseEventArgs e)
			{
				if (mouseDownHitTestData != null)
				{
					TreeListElementEventArgs args = new TreeListElementEventArgs(this);
					if(mouseDownHitTestData.ElementType != TreeListElementType.Row)
						args.RelatedElement = mouseDownHitTestData.Element;
					OnDoubleClick(args);
					if (mouseDownHitTestData.ElementType == TreeListElementType.ColumnHeader)
					{
						TreeListColumn tlc = mouseDownHitTestData.Element as TreeListColumn;
						if (tlc != null)
						{
							if (tlc.ResizeBounds.Contains(e.X, e.Y))
								SetMatchingWidthForColumn(tlc);
						}
					}
					if (mouseDownHitTestData.ElementType == TreeListElementType.Row)
					{
						TreeListRow row = mouseDownHitTestData.Element as TreeListRow;
						if (row != null && !row.ExpansionBounds.Contains(e.X, e.Y))
							BeginEdit(true);
					}
				}
				base.OnMouseDoubleClick(e);
			}
			public virtual void OnItemDrag(ItemDragEventArgs e) { if (ItemDrag != null) ItemDrag(this, e); }
		#endregion


		#endregion

		#region customize menu

		/// <summary>
		/// Shows the column chooser modally; the form and the control are disposed when it closes.
		/// </summary>
		private void ChooseGridColumns(string formHeaderText, FormStartPosition formStartPosition)
		{
			using (ColumnChooserForm chooserForm = new ColumnChooserForm())
			{
				using (ColumnChooserControl chooserControl = new ColumnChooserControl())
				{
					chooserForm.SetColumnChooser(chooserControl, this);
					chooserForm.ShowIcon = false;
					chooserForm.ControlBox = false;
					chooserForm.Text = formHeaderText;
					chooserForm.StartPosition = formStartPosition;
					chooserForm.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Toggles the group box and retitles the clicked item to the opposite action.
		/// </summary>
		private void cmiShowGridGroupBox_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			if (menuItem != null)
			{
				ShowGroupBox = !ShowGroupBox;
				menuItem.Text = ShowGroupBox ? HideGroupBoxMenuItemText : ShowGroupBoxMenuItemText;
			}
		}

		private void cmiChooseContainerColumns_Click(object sender, EventArgs e)
		{
			ChooseGridColumns(ChooseGridColumnsMenuItemText, FormStartPosition.CenterParent);
		}

		private void cmiAutoResizeAllColumns_Click(object sender, EventArgs e)
		{
			SetMatchingWidthForAllColumns();
		}

		/// <summary>
		/// Refreshes all three item texts each time the menu opens, so later changes to the text
		/// properties appear.
		/// </summary>
		private void customizeGridMenu_Opened(object sender, EventArgs e)
		{
			ContextMenuStrip menu = sender as ContextMenuStrip;
			if (menu != null && menu.Items.Count > 0)
			{
				menu.Items[0].Text = ShowGroupBox ? HideGroupBoxMenuItemText : ShowGroupBoxMenuItemText;
				menu.Items[1].Text = ChooseGridColumnsMenuItemText;
				menu.Items[2].Text = AutoResizeColumnsMenuItemText;
			}
		}

		/// <summary>
		/// Caches the direction for layout and painting, and initializes the renderer again for it.
		/// </summary>
		private void TreeListView_RightToLeftChanged(object sender, EventArgs e)
		{
			rightToLeft = RightToLeft == RightToLeft.Yes;
			if (Renderer == null) return;
			Renderer.Initialize(this);
		}

		#endregion

		#region scrolling

		/// <summary>
		/// Called after each row pass, once rowsHeight is known. A horizontal bar appears when the
		/// visible columns, plus the vertical bar if shown, are wider than the data area. A
		/// vertical bar appears when rowsHeight exceeds the data height. Each visible bar records
		/// its size in ScrollbarOffsetX or ScrollbarOffsetY for row painting; a hidden bar resets
		/// its offset and value to 0.
		/// </summary>
		private void AdjustScrollBars()
		{
			SuspendLayout();
			try
			{
				bool horizontalAllowed = scrollBars == ScrollBars.Both || scrollBars == ScrollBars.Horizontal;
				bool horizontalNeeded = false;
				int columnCount = Columns.GetColumnCount();
				int columnsWidth = Columns.GetVisibleColumnsWidth();
				int scrollBarHeight = horizScrollBar.Height = SCROLLBAR_SIZE;
				int scrollBarWidth = vertScrollBar.Width = SCROLLBAR_SIZE;
				if (vertScrollBar.Visible)
					columnsWidth += vertScrollBar.Width;

				// The row headers lose the bar's height, so they end above the horizontal bar.
				if (horizontalAllowed && columnsWidth > renderContext.Data.Width && scrollBarHeight <= ClientRectangle.Height)
				{
					horizontalNeeded = true;
					if (renderContext.RowHeadersVisible)
						renderContext.RowHeaders.Height -= scrollBarHeight;
				}
				if (horizontalAllowed && !horizontalNeeded && columnsWidth > renderContext.Data.Width && scrollBarHeight <= renderContext.Data.Height)
				{
					if (renderContext.ColumnHeadersVisible)
						renderContext.ColumnHeaders.Width += scrollBarWidth;
					renderContext.Data.Width += scrollBarWidth;
					renderContext.Data.Height -= scrollBarHeight + 1;
				}

				// The horizontal bar is shortened by one bar size when rows overflow, which leaves
				// room for the vertical bar.
				int horizontalWidth = rowsHeight > renderContext.Data.Height
					? renderContext.RowHeaders.Width + renderContext.Data.Width - SCROLLBAR_SIZE
					: renderContext.RowHeaders.Width + renderContext.Data.Width;

				if (horizontalNeeded && columnCount > 0 && ColumnAdjustMode != ColumnAdjustMode.Proportional)
				{
					horizScrollBar.Minimum = 0;
					// Example with no fixed columns: 800 px of columns in a 600 px data area give
					// a maximum of 200.
					horizScrollBar.Maximum = columnsWidth - renderContext.Data.Width + GetColumnWidthAfterFixedColumns();
					horizScrollBar.SmallChange = 1;
					horizScrollBar.LargeChange = 10;
					horizScrollBar.Enabled = Enabled;
					horizScrollBar.Bounds = new Rectangle(renderContext.Inside.X, ClientRectangle.Bottom - horizScrollBar.Height - 1, horizontalWidth, horizScrollBar.Height);
					horizScrollBar.Visible = true;
					horizScrollBar.Invalidate();
					renderContext.ScrollbarOffsetY = horizScrollBar.Height;
				}
				else
				{
					horizScrollBar.Visible = false;
					horizontalOffset = 0;
					horizScrollBar.Enabled = false;
					horizScrollBar.Minimum = 0;
					horizScrollBar.Maximum = 1;
					horizScrollBar.SmallChange = 1;
					horizScrollBar.LargeChange = 1;
					horizScrollBar.Value = 0;
					renderContext.ScrollbarOffsetY = 0;
				}

				// Example: 1000 px of rows, a 400 px data height and an 18 px horizontal bar give
				// a maximum of 618. The bar spans the headers, filter row and data, and sits at x
				// 1 in right-to-left layout.
				if (rowsHeight > renderContext.Data.Height)
				{
					int top = renderContext.Data.Y;
					int height = renderContext.Data.Height;
					int left = renderContext.Data.Width + rowHeadersWidth - scrollBarWidth + 1;
					if (!ShowRowHeaders)
						left -= RowHeadersWidth;
					if (renderContext.ColumnHeadersVisible)
					{
						top = renderContext.ColumnHeaders.Y;
						height += renderContext.ColumnHeaders.Height;
					}
					height += renderContext.FilterRow.Height;
					vertScrollBar.Minimum = 0;
					vertScrollBar.Maximum = rowsHeight + renderContext.ScrollbarOffsetY - renderContext.Data.Height;
					vertScrollBar.SmallChange = 1;
					vertScrollBar.LargeChange = 10;
					vertScrollBar.Bounds = new Rectangle(RightToLeft == RightToLeft.Yes ? 1 : left, top + 1, vertScrollBar.Width, height + renderContext.SummaryRow.Height - 1);
					vertScrollBar.Enabled = Enabled;
					vertScrollBar.Visible = true;
					vertScrollBar.Invalidate();
					verticalOffset = vertScrollBar.Value;
					renderContext.ScrollbarOffsetX = vertScrollBar.Width;
				}
				else
				{
					vertScrollBar.Visible = false;
					verticalOffset = 0;
					vertScrollBar.SmallChange = 1;
					vertScrollBar.Enabled = false;
					vertScrollBar.Minimum = 0;
					vertScrollBar.Maximum = 1;
					vertScrollBar.LargeChange = 1;
					vertScrollBar.Value = 0;
					renderContext.ScrollbarOffsetX = 0;
				}
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		/// <summary>
		/// Returns the width of the first visible, laid-out column at or after index
		/// FixedColumnCount in display order, or 0 when there are no fixed columns.
		/// AdjustScrollBars adds it to the horizontal maximum.
		/// </summary>
		private int GetColumnWidthAfterFixedColumns()
		{
			if (FixedColumnCount <= 0) return 0;
			for (int i = FixedColumnCount; i < Columns.SortedColumns.Length; i++)
			{
				TreeListColumn column = Columns.SortedColumns[i];
				if (column.Visible && !column.Bounds.IsEmpty)
					return column.Bounds.Width;
			}
			return 0;
		}

		/// <summary>
		/// All four scroll handlers store the new offset, close any open editor or filter, whose
		/// position would no longer match, and repaint.
		/// </summary>
		private void horizScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			horizontalOffset = e.NewValue;
			if (inEditMode)
				HideEditor();
			if (inFilterMode)
				HideColumnFilter();
			Invalidate();
		}

		private void horizScrollBar_ValueChanged(object sender, EventArgs e)
		{
			horizontalOffset = horizScrollBar.Value;
			if (inEditMode)
				HideEditor();
			if (inFilterMode)
				HideColumnFilter();
			Invalidate();
		}

		private void vertScrollBar_ValueChanged(object sender, EventArgs e)
		{
			verticalOffset = vertScrollBar.Value;
			if (inEditMode)
				HideEditor();
			if (inFilterMode)
				HideColumnFilter();
			Invalidate();
		}

		private void vertScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			verticalOffset = e.NewValue;
			if (inEditMode)
				HideEditor();
			if (inFilterMode)
				HideColumnFilter();
			Invalidate();
		}

		#endregion

		#region methods
		public void ScrollToFirstRow()
		{
			if (!VerticalScrollBar.Visible) return;
			VerticalScrollBar.Value = 0;
		}

		/// <summary>
		/// Scrolls to rowsHeight minus the control height, plus the header, group box and
		/// horizontal bar heights; it does nothing when no vertical bar is shown.
		/// </summary>
		public void ScrollToLastRow()
		{
			if (!VerticalScrollBar.Visible) return;
			VerticalScrollBar.Value = rowsHeight - Height + renderContext.ColumnHeaders.Height + renderContext.GroupBox.Height +
			(HorizontalScrollBar.Visible ? HorizontalScrollBar.Height : 0);
		}

		/// <summary>
		/// select all rows (only works when <also inRowsDisplayed/> has been called before)
		/// </summary>
		public void SelectAll()
		{
			// Row mode selects all rows and cell mode all cells; other selection types only
			// repaint.
			if(SelectionType == SelectionType.Row) SelectionUtil.SelectRows(Rows, true);
			else if(SelectionType == SelectionType.Cell) SelectionUtil.SelectCells(Rows, true);
			Invalidate();
		}

			/// <summary>
			/// The order of checks matters. A left drag of a pressed row raises ItemDrag, an active
			/// resize only repaints the indicator, and a header drag tracks its drop target. Only
			/// when none of these applies is the point hit-tested to update hover state, drag
			/// selection and the resize cursors.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);
				mousePosition = e.Location;
				if (e.Button == MouseButtons.Left && rowDragging != null)
				{
					OnItemDrag(new ItemDragEventArgs(MouseButtons.Left, rowDragging));
					return;
				}
				if (resizeHandler.IsResizeElementSet)
				{
					Invalidate();
					return;
				}

				TreeListColumn hoveredColumn;
				Cursor = Cursors.Default;
				int middle;
				
				if (currentDragColumn != null)
				{
					columnMoving = true;
					hoveredColumn = columns.GetColumnByXCoord(e.X);
					if (hoveredColumn != null)
					{
						// Example: a column at x 100 that is 80 px wide has its middle at 140, so
						// a pointer at 130 drops the column before it.
						middle = (int)(hoveredColumn.Width / 2.0) + hoveredColumn.Bounds.Left;
						columnMovingTo = hoveredColumn;
						columnMoveBefore = e.X < middle;
					}
					Invalidate();
					return;
				}

				TreeListCell cell;
				// The hit point is shifted 3 px left and 2 px up; mouse-down shifts it only 3 px
				// left, and click and mouse-up use the exact point.
				HitTestData result = HitTest(e.X - 3, e.Y - 2);

				OnHoverElement(result);

				if (result.ElementType == TreeListElementType.Row)
				{
					// Dragging with the left button extends the selection when MultiSelect is on.
					if (e.Button == MouseButtons.Left && MultiSelect)
					{
						if (selectionType == SelectionType.Row)
						{
							if (result.Element != null)
								mouseInput.ApplyMouseRowSelection(e, result.Element as TreeListRow, true);
						}
						else if (selectionType == SelectionType.Cell)
						{
							if (result.Element != null)
							{
								cell = (result.Element as TreeListRow).GetCell(result.ColIndex);
								mouseInput.ApplyMouseCellSelection(e, cell, true);
							}
						}
					}
					if (result.Element != null)
					{
						cell = (result.Element as TreeListRow).GetCell(result.ColIndex);
						if (cell != null)
						{
							if (HoveredCell != null && cell != HoveredCell)
								HoveredCell.OnMouseLeave(e);
							cell.OnMouseHover(e);
						}
						HoveredCell = cell;
						HoveredRow = result.Element as TreeListRow;
					}
					else
					{
						HoveredRow = null;
						HoveredCell = null;
					}
					HoveredColumn = null;
					currentDragColumn = null;
				}
				else if (result.ElementType == TreeListElementType.ColumnHeader ||
						result.ElementType == TreeListElementType.GroupHeader)
				{
					// While a column resize is active, the resized column stays the hovered one.
					if(resizeHandler.CurrentResizeColumn==null)
						hoveredColumn = result.Element as TreeListColumn;
					else
						hoveredColumn = resizeHandler.CurrentResizeColumn;
					if (AllowResizeColumns && result.ElementType == TreeListElementType.ColumnHeader && 
						(hoveredColumn != null && hoveredColumn.AllowResize) && 
						(
						hoveredColumn.ResizeBounds.Contains(e.X, e.Y) ||
						hoveredColumn.ResizeBounds2.Contains(e.X, e.Y)))
					{
						Cursor = Cursors.VSplit;
					}
					if (hoveredColumn != this.hoveredColumn)
					{
						HoveredColumn = null;
						HoveredColumn = result.Element as TreeListColumn;
					}
					HoveredRow = null;
					HoveredCell = null;
				}
				else
				{
					HoveredColumn = null;
					currentDragColumn = null;
					HoveredRow = null;
					HoveredCell = null;
				}

				HoveredRowDetailsExpansionIndicator = result.ElementType == TreeListElementType.RowDetailsExpansionIndicator ? result.Element as TreeListRow : null;

				if (result.ElementType == TreeListElementType.RowHeader)
				{
					TreeListRow hoveredRow;
					if (resizeHandler.CurrentResizeRow == null)
						hoveredRow = result.Element as TreeListRow;
					else
						hoveredRow = resizeHandler.CurrentResizeRow;
					// A press inside a row's resize strip makes that row the resize row, so later
					// moves show the HSplit indicator.
					if (AllowResizeRows && hoveredRow != null)
					{
						if (hoveredRow.ResizeBounds.Contains(e.X, e.Y))
							Cursor = Cursors.HSplit;
						if (!mousePressPoint.IsEmpty)
						{
							if (hoveredRow.ResizeBounds.Contains(mousePressPoint))
							{
								resizeHandler.CurrentResizeRow = hoveredRow;
								Cursor = Cursors.HSplit;
							}
						}
					}
					if (hoveredRow != hoveredRowHeader)
					{
						HoveredRowHeader = null;
						HoveredRowHeader = result.Element as TreeListRow;
					}
					HoveredRow = null;
					HoveredCell = null;
				}
				else
				{
					HoveredRowHeader = null;
				}
			}

			/// <summary>
			/// An open filter is closed and a running edit applied before the press is handled. The
			/// left-button hit is stored for double-click and BeginEdit. Rows start drags and
			/// selection, group expanders toggle, the corner cell selects all and detail indicators
			/// toggle. On headers, the checks run in this order: resize, then filter, then column
			/// drag.
			/// </summary>
			protected override void OnMouseDown(MouseEventArgs e)
			{
				pressedCell = null;
				if (inFilterMode)
					HideColumnFilter();
				if (inEditMode)
					ApplyEdit();

				if (e.Button == MouseButtons.Left)
				{
					mousePressPoint = new Point(e.X, e.Y);
					HitTestData result = HitTest(e.X - 3, e.Y);
					mouseDownHitTestData = result;
					if (result.ElementType == TreeListElementType.Row || result.ElementType == TreeListElementType.RowHeader)
					{
						TreeListRow row = result.Element as TreeListRow;
						if (row != null)
						{

							if (allowDrag)
								rowDragging = row;
							TreeListCell cell = row.GetCell(result.ColIndex);
							// An HSplit cursor means the press starts a row resize, so selection
							// is skipped.
							if (selectionType == SelectionType.Row && (Cursor != Cursors.HSplit))
							{
								if (cell != null)
								{
									pressedCell = cell;
									cell.OnMouseDown(e);
								}
								mouseInput.ApplyMouseRowSelection(e, row, false);
							}
							else if (selectionType == SelectionType.Cell && cell != null && (Cursor != Cursors.HSplit && result.ElementType == TreeListElementType.Row))
							{
								pressedCell = cell;
								cell.OnMouseDown(e);
								mouseInput.ApplyMouseCellSelection(e, cell, false);
							}

						}
					}
					else if (result.ElementType == TreeListElementType.Group)
					{
						TreeListGroup group = result.Element as TreeListGroup;
						if (group != null)
						{
							if (group.ExpansionBounds.Contains(e.X, e.Y))
							{
								group.IsExpanded = !group.IsExpanded;

								if (group.IsExpanded) OnGroupExpanded(group);
								else OnGroupCollapsed(group);
							}
						}
					}
					else if (result.ElementType == TreeListElementType.RowColumnHeader)
					{
						SelectAll();
					}
					else if (result.ElementType == TreeListElementType.RowDetailsExpansionIndicator)
					{
						TreeListRow row = result.Element as TreeListRow;
						row.RowDetails.IsExpanded = !row.RowDetails.IsExpanded;
						Invalidate();
					}
					else if (result.ElementType == TreeListElementType.ColumnHeader ||
							result.ElementType == TreeListElementType.GroupHeader)
					{
						TreeListColumn tlc = result.Element as TreeListColumn;
						if (tlc != null)
						{
							// ResizeBounds is this column's right grip; ResizeBounds2, its left
							// grip, resizes the previous visible column instead.
							if (tlc.ResizeBounds.Contains(mousePressPoint))
							{
								if (tlc.AllowResize)
								{
									resizeHandler.CurrentResizeColumn = tlc;

									Cursor = Cursors.VSplit;
								}
							}
							else if (tlc.ResizeBounds2.Contains(mousePressPoint))
							{
								TreeListColumn previousColumn = tlc.GetPrevVisibleColumn();
								if (previousColumn != null && previousColumn.AllowResize)
								{
									resizeHandler.CurrentResizeColumn = previousColumn;

									Cursor = Cursors.VSplit;
								}
							}
							else if (tlc.HasColumnFilter && tlc.Filter.HasUI && tlc.FilterBounds.Contains(mousePressPoint))
							{
								ShowColumnFilter(tlc);
							}
							else
							{
								if (AllowReorderColumns)
								{
									currentDragColumn = tlc;
									columnMovingTo = tlc;
								}
							}
						}
					}
				}
				base.OnMouseDown(e);
			}

			/// <summary>
			/// A right-click on a header opens the Customize Grid menu. A right-click on a row with
			/// RowContextMenu set adjusts the selection before showing the menu. With MultiSelect,
			/// Ctrl adds the row; otherwise the row replaces the selection only when at most one
			/// element is selected, so a multi-row selection survives. Without MultiSelect, an
			/// unselected row replaces the selection. Without a row menu, a right-click selects the
			/// row alone and raises ClickElement with it.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e)
			{
				if (e != null)
				{
					HitTestData hit = HitTest(e.X, e.Y);
					TreeListElement element = hit.Element;
					if (element != null && (hit.ElementType == TreeListElementType.Row || hit.ElementType == TreeListElementType.ColumnHeader))
					{
						if (element is TreeListColumn)
						{
							if (e.Button == MouseButtons.Right && customizeMenuEnabled && customizeGridMenu.Items.Count > 0)
								customizeGridMenu.Show(PointToScreen(e.Location));
						}
						else if (element is TreeListRow)
						{
							TreeListCell cell = (element as TreeListRow).GetCell(hit.ColIndex);
							if (e.Button == MouseButtons.Right)
							{
								if (RowContextMenu != null)
								{
									if (MultiSelect)
									{
										if (Control.ModifierKeys == Keys.Control)
										{
											if (!element.IsSelected)
												SelectElement(element);
										}
										else if (SelectedElements.Count <= 1)
										{
											SelectedElements.ClearAndRemoveSelection();
											SelectElement(element);
										}
									}
									else
									{
										if (!element.IsSelected)
										{
											SelectedElements.ClearAndRemoveSelection();
											SelectElement(element);
										}
									}
									RowContextMenu.Show(PointToScreen(e.Location));
								}
								else
								{
									SelectedElements.ClearAndRemoveSelection();
									SelectElement(element);
									OnClickElement(new TreeListElementEventArgs(this, element));
									if (cell != null)
										cell.OnMouseClick(e);
								}
							}
							else if (e.Button == MouseButtons.Left)
							{
								// A left click raises ClickElement without the element; selection
								// was already handled on mouse down and up.
								OnClickElement(new TreeListElementEventArgs(this));
								if (cell != null)
									cell.OnMouseClick(e);
							}
						}
					}
					else if (RowContextMenu != null && e.Button == MouseButtons.Right)
						RowContextMenu.Show(PointToScreen(e.Location));
				}
				base.OnMouseClick(e);
			}

			/// <summary>
			/// Sorting is skipped while a width is being set automatically, a filter is open, a
			/// column is moved or resized, or a resize cursor shows, so the mouse-up of those
			/// gestures does not sort.
			/// </summary>
			private void SortByColumn(TreeListColumn column)
			{
				if (!DesignMode && AllowSort && !widthSetting && !inFilterMode && !columnMoving && resizeHandler.CurrentResizeColumn == null && Cursor == Cursors.Default)
				{
					// The direction toggles only for the current sort column or an unsorted one.
					// Example: with A sorted, clicking unsorted B toggles B, and the SortColumn
					// setter resets A to None; clicking A again toggles A.
					if (column != null && (column == SortColumn || column.SortDirection == SortOrder.None))
					{
						column.ToggleSortDirection();
					}
					if (column != null)
						SortColumn = column;
				}
			}

			/// <summary>
			/// The pressed cell gets its mouse-up for any button, but the rest handles only the
			/// left button. On a row's expander the row toggles; elsewhere on a row the selection
			/// is finished. A header drag dropped in the group box groups by the column, and one
			/// dropped below the header top reorders it. Pending resizes are committed unless
			/// widthSetting is set, and then all drag state is cleared.
			/// </summary>
			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (pressedCell != null)
					pressedCell.OnMouseUp(e);
				pressedCell = null;
				if (e.Button != MouseButtons.Left) return;
				rowDragging = null;
				HitTestData result = HitTest(e.X, e.Y);
				if (result.ElementType == TreeListElementType.ColumnHeader || result.ElementType == TreeListElementType.GroupHeader)
				{
					SortByColumn(result.Element as TreeListColumn);
				}
				else if (result.ElementType == TreeListElementType.Row)
				{
					TreeListRow row = result.Element as TreeListRow;
					if (row != null)
					{
						// Rows marked ChildrenLazy toggle on the expander even before they have
						// children.
						if ((row.HasChildren || row.ChildrenLazy) && row.ExpansionBounds.Contains(e.X, e.Y))
						{
							if (!row.IsExpanded)
							{
								ExpandRow(row);
							}
							else
							{
								CollapseRow(row);
							}
						}
						else
						{
							TreeListCell cell = row.GetCell(result.ColIndex);
							if (selectionType == SelectionType.Row && (Cursor != Cursors.HSplit))
							{
								mouseInput.ApplyMouseRowUpSelect(e, row);
							}
							else if (selectionType == SelectionType.Cell && result.ElementType == TreeListElementType.Row)
							{
								mouseInput.ApplyMouseCellUpSelect(e, cell);
							}
						}
					}
				}

				if (currentDragColumn != null)
				{
					if (ShowGroupBox && renderContext.GroupBox.Contains(e.Location) &&
						!currentDragColumn.Grouped)
					{
						AddGroupingColumn(currentDragColumn);
					}
					else
					{
						if (currentDragColumn != columnMovingTo)
						{
							if (e.Y > renderContext.ColumnHeaders.Top)
							{
								// The moved column is also removed from the grouping columns, so
								// dragging a group chip back into the headers ungroups it.
								currentDragColumn.VisibleIndex = MoveColumn(columnMovingTo.VisibleIndex);
								RemoveGroupingColumn(currentDragColumn);
								columns.UpdateColumnCache();
								if (result.ElementType == TreeListElementType.ColumnHeader)
									HoveredColumn = columnMovingTo;
							}
						}
					}
				}
				if (!widthSetting)
				{
					resizeHandler.CheckForNextColumnWidths(e.X, rightToLeft);
					resizeHandler.CheckForNewRowHeight(e.Y);
				}
				Cursor = Cursors.Default;
				mousePressPoint = Point.Empty;
				resizeHandler.Clear();
				currentDragColumn = null;
				columnMovingTo = null;
				columnMoving = false;
				Invalidate();
			}

			/// <summary>
			/// Expands a parent-Row.
			/// </summary>
			/// <param name="row">The row to expand.</param>
			public void ExpandRow(TreeListRow row)
			{
				if (row == null) return;
				// BeforeRowExpand can cancel; AfterRowExpand is raised only when the row was
				// actually expanded.
				RowExpandEventArgs args = new RowExpandEventArgs(this, row);
				OnBeforeRowExpand(args);
				if (!args.Cancel)
				{
					row.IsExpanded = true;
					OnAfterRowExpand(args);
				}
				Cursor = Cursors.Default;
			}

			/// <summary>
			/// Collapses a parent-row.
			/// </summary>
			/// <param name="row">The row to collapse.</param>
			public void CollapseRow(TreeListRow row)
			{
				if (row == null) return;
				// BeforeRowCollapse can cancel; AfterRowCollapse is raised only when the row was
				// actually collapsed.
				RowCollapseEventArgs args = new RowCollapseEventArgs(this, row);
				OnBeforeRowCollapse(args);
				if (!args.Cancel)
				{
					row.IsExpanded = false;
					OnAfterRowCollapse(args);
				}
				Cursor = Cursors.Default;
			}


			/// <summary>
			/// Returns the new VisibleIndex for the dragged column and shifts the columns in
			/// between. Example, left to right: dragging index 1 onto the left half of index 4
			/// gives 3, and indexes 2 and 3 become 1 and 2. Dragging index 4 onto the right half of
			/// index 1 gives 2, and indexes 2 and 3 become 3 and 4. In right-to-left layout the
			/// roles of the two halves are swapped.
			/// </summary>
			private int MoveColumn(int moveIdx)
			{
				bool increase = currentDragColumn.VisibleIndex <= moveIdx;
				if (!rightToLeft)
				{
					if (increase)
					{
						if (columnMoveBefore) moveIdx--;
					}
					else
					{
						if ((!columnMoveBefore)) moveIdx++;
					}
				}
				else //columns are arranged from right to left.
				{
					if (increase)
					{
						if ((!columnMoveBefore)) moveIdx--;
					}
					else
					{
						if (columnMoveBefore) moveIdx++;
					}
				}
				foreach (TreeListColumn tlc in columns)
				{
					if (increase && tlc.VisibleIndex >= currentDragColumn.VisibleIndex + 1 && tlc.VisibleIndex <= moveIdx)
						tlc.VisibleIndex -= 1;
					else if (!increase && tlc.VisibleIndex >= moveIdx && tlc.VisibleIndex < currentDragColumn.VisibleIndex)
						tlc.VisibleIndex += 1;
				}
				return moveIdx;
			}
		private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
			{
				Invalidate();
			}
			/// <summary>
			/// Clears every hover state, so nothing stays highlighted after the pointer leaves.
			/// </summary>
			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				HoveredRow = null;
				HoveredCell = null;
				HoveredColumn = null;
				HoveredRowHeader = null;
				HoveredRowDetailsExpansionIndicator = null;
				Cursor = Cursors.Default;
			}

			/// <summary>
			/// Update paints the scrolled rows at once, so the following OnMouseMove hit-tests the
			/// new positions and updates the hover state under the pointer.
			/// </summary>
			protected override void OnMouseWheel(MouseEventArgs e)
			{
				base.OnMouseWheel(e);
				if (inEditMode)
					HideEditor();
				if (inFilterMode)
					HideColumnFilter();
				mouseInput.ApplyMouseWheel(e);
				Invalidate();
				Update();
				OnMouseMove(e);
			}





		protected override void OnKeyPress(KeyPressEventArgs e)
			{
				keyboardInput.OnKeyPress(e);
				base.OnKeyPress(e);
			}

			/// <summary>
			/// Both public entry points pass keys to the keyboard handler; only HandleProcessCmdKey
			/// reports whether the handler consumed them.
			/// </summary>
			public bool HandleProcessCmdKey(ref Message msg, Keys keyData)
			{
				return keyboardInput.ProcessCmdKey(ref msg, keyData);
			}

			public void DoProcessCmdKey(ref Message msg, Keys keyData)
			{
				keyboardInput.ProcessCmdKey(ref msg, keyData);
			}

			/// <summary>
			/// Keys that the keyboard handler consumes never reach the base processing.
			/// </summary>
			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				if (keyboardInput.ProcessCmdKey(ref msg, keyData))
					return true;
				return base.ProcessCmdKey(ref msg, keyData);
			}

			/// <summary>
			/// Draws the summary background, then one cell for each visible, ungrouped, laid-out
			/// column, using the column's header x and width with the summary row's y and height.
			/// </summary>
			private void PaintSummaryRow(Graphics gc)
			{
				if (!showSummaryRow) return;

				Renderer.PaintSummaryRow(gc, renderContext.SummaryRow );
				foreach (TreeListColumn col in columns.SortedColumns)
				{
					Rectangle cellRect = col.Bounds;
					if (!cellRect.IsEmpty && !col.Grouped && col.Visible)
					{
						Renderer.PaintSummaryRowColumn(gc, col, summarizers.GetSummarizers(col), new Rectangle
							{
								Y = renderContext.SummaryRow.Y, 
								Height = renderContext.SummaryRow.Height, 
								X=cellRect.X, 
								Width=cellRect.Width
							});
					}
				}
			}

			/// <summary>
			/// The line follows the mouse but, in left-to-right layout, never goes left of the
			/// column's left edge plus MinWidth minus one. Example: left 100 and MinWidth 20 keep x
			/// at 119 or more.
			/// </summary>
			private void PaintResizeColumnIndicator(Graphics g)
			{
				if (resizeHandler.CurrentResizeColumn != null)
				{
					int x = mousePosition.X;
					if (!rightToLeft)
						if (mousePosition.X < resizeHandler.CurrentResizeColumn.Bounds.Left - 1 +  resizeHandler.CurrentResizeColumn.MinWidth) 
							x = resizeHandler.CurrentResizeColumn.Bounds.Left - 1 +  resizeHandler.CurrentResizeColumn.MinWidth;
					Renderer.PaintColumnResizeIndicator(g, x, renderContext.Data.Top, renderContext.Data.Bottom);
				}
			}

			private void PaintResizeRowIndicator(Graphics g)
			{
				if (resizeHandler.CurrentResizeRow != null)
				{
					// Keeps the indicator at or below one pixel above the row's top.
					int y = mousePosition.Y <= resizeHandler.CurrentResizeRow.Bounds.Top - 1 ? resizeHandler.CurrentResizeRow.Bounds.Top - 1 : mousePosition.Y;
					Renderer.PaintRowResizeIndicator(g, y, renderContext.Data.Left, renderContext.Data.Right);
				}
			}
			#endregion

		#region clientRegion related
			/// <summary>
			/// Marks the layout dirty and closes any editor or filter, because their hosts were
			/// placed for the old size.
			/// </summary>
			protected override void OnResize(EventArgs e)
			{
				renderContext.Dirty = true;
				HideEditor();
				HideColumnFilter();
				base.OnResize(e);
				Invalidate();
			}

			/// <summary>
			/// Paint order: layout, background, group box, headers (which also compute column
			/// bounds), filter row, rows clipped to the row area, corner cell and the
			/// dragged-header ghost. After the clip is restored come the scroll-bar gap, border,
			/// resize indicators, summary row and busy indicator. Without column headers the column
			/// bounds are still computed, because rows and hit tests depend on them.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				try
				{
					// The renderer may be shared with another grid (the column chooser's), so it is
					// handed this grid again before painting it.
					Renderer.Initialize(this);
					ComputeLayout();
					Graphics g = e.Graphics;
					Rectangle clip = e.ClipRectangle;

					Rectangle gridBounds = renderContext.Data;
					Rectangle rowsClip = renderContext.Data;

					if (renderContext.RowHeadersVisible)
					{
						gridBounds = Rectangle.Union(gridBounds, renderContext.RowHeaders);
						rowsClip = Rectangle.Union(gridBounds, renderContext.RowHeaders);
					}
					if (renderContext.ColumnHeadersVisible) gridBounds = Rectangle.Union(gridBounds, renderContext.ColumnHeaders);
					if (ShowGroupBox) gridBounds = Rectangle.Union(gridBounds, renderContext.GroupBox);

					if (clip.IntersectsWith(gridBounds))
					{
						using (Region old = g.Clip)
						{
							g.SetClip(gridBounds);
							PaintBackground(g, clip, gridBounds);
							PaintGroupBox(g, renderContext.GroupBox);

							if (renderContext.ColumnHeadersVisible)
							{
								PaintColumnHeaders(g, gridBounds);
							}
							else
							{
								CalculateColumnWidthsProportional();
								CalculateColumnBounds(g);
							}
							AdjustScrollBarsHoriz();
							PaintFilterRow(g);
							rowsClip.Y += 1;
							g.SetClip(rowsClip);
							PaintRows(g);
							g.SetClip(gridBounds);
							if (renderContext.ColumnHeadersVisible && renderContext.RowHeadersVisible)
							{
								Renderer.PaintRowColumnHeaderBackGround(g, renderContext.RowColumnHeader);
								Renderer.PaintRowColumnHeader(g, renderContext.RowColumnHeader);
							}

							if (columnMoving)
							{
								// The ghost is the header moved by the mouse travel since the
								// press. Example: a press at x 150, the mouse at 200 and a header
								// left edge of 120 give x 170.
								Rectangle rect =new Rectangle(mousePosition.X - mousePressPoint.X + currentDragColumn.Bounds.Left, 
									mousePosition.Y - mousePressPoint.Y + currentDragColumn.Bounds.Top, 
									currentDragColumn.Width, 
									currentDragColumn.Bounds.Height);
								Renderer.PaintMovingColumn(g, currentDragColumn, rect);
							}
							g.Clip = old;

							if (vertScrollBar.Visible && horizScrollBar.Visible)
							{
								Rectangle gap = new Rectangle(ClientRectangle.Width - SCROLLBAR_SIZE - 1, ClientRectangle.Bottom - SCROLLBAR_SIZE - 1, SCROLLBAR_SIZE, SCROLLBAR_SIZE);
								Renderer.PaintScrollBarGap(g, gap);
							}
						}
					}
					Rectangle border = ClientRectangle;
					border.Width -= 1;
					border.Height -= 1;
					if (ShowBorder)
						Renderer.PaintBorder(g, border);
					PaintResizeColumnIndicator(g);
					PaintResizeRowIndicator(g);
					textHeight = (int)g.MeasureString("A", Font).Height;
					PaintSummaryRow(g);
					PaintBusyWait(g);
					base.OnPaint(e);
				}
				catch{}
			}

			/// <summary>
			/// Runs before the rows are painted. When the visible columns overflow the data width,
			/// reduced by the vertical bar in non-proportional mode, the data height loses the
			/// horizontal bar's height; the summary row is then placed directly below the data
			/// area.
			/// </summary>
			private void AdjustScrollBarsHoriz()
			{
				if (columns.GetVisibleColumnsWidth() > renderContext.Data.Width - ((vertScrollBar.Visible && 
					ColumnAdjustMode != ColumnAdjustMode.Proportional) ? vertScrollBar.Width : 0))
				{
					renderContext.Data.Height -= horizScrollBar.Height;
				}
				if (!showSummaryRow) return;
				renderContext.SummaryRow.Y = renderContext.Data.Bottom;
			}

			private void PaintDemoBox(Graphics graphics)
			{
				Font font = new Font(Font.FontFamily, 12.0f, FontStyle.Bold);
				int xPos = (Width / 2) - 65;
				int yPos = (Height / 2) - 30;
				int width = 130;
				int height = 50;

				using (Pen pen = new Pen(Color.Red, 3))
				{
					graphics.FillRectangle(Brushes.White, xPos, yPos, width, height);
					graphics.DrawRectangle(pen, xPos, yPos, width, height);
					graphics.DrawString("DEMO-Version", font, Brushes.Red, xPos + 5, yPos + 15);
				}
			}
		#endregion

		#region busy wait
		private void OnFrameChanged(object o, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Disables the control and animates the image. Each new frame invalidates the grid, and
		/// PaintBusyWait draws the indicator through the renderer until StopBusyWait enables and
		/// focuses the control again.
		/// </summary>
		public void StartBusyWait()
		{
			paintingBusyWait = true;
			ImageAnimator.Animate(busyWaitImage, OnFrameChanged);
			Enabled = false;
			Invalidate();
		}

		public void StopBusyWait()
		{
			paintingBusyWait = false;
			ImageAnimator.StopAnimate(busyWaitImage, OnFrameChanged);
			Enabled = true;
			Invalidate();
			Focus();
		}

		private void PaintBusyWait(Graphics g)
		{
			if (!paintingBusyWait) return;

			Renderer.PaintBusyWaitIndicator(g);
		}

		#endregion

		#region databinding
		internal void OnDataSourceChanged(EventArgs eventArgs)
		{
			if (dataBindingMgr == null) return;
			OnDataBindingComplete(ListChangedType.Reset);
		}

		private void OnDataMemberChanged(EventArgs eventArgs)
		{
			if (dataBindingMgr == null) return;
			OnDataBindingComplete(ListChangedType.Reset);
		}

		/// <summary>
		/// A new binding context needs the binding applied again; DataBindingComplete is raised
		/// only once a currency manager exists.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			if (dataBindingMgr == null) return;
			dataBindingMgr.ApplyDataBinding(DataSource, DataMember);
			if (dataBindingMgr.CurrencyManager == null) return;
			OnDataBindingComplete(ListChangedType.Reset);
		}

		/// <summary>
		/// Invalidates the area of the given cell.
		/// </summary>
		/// <param name="cell">The cell to repaint.</param>
		public void Refresh(TreeListCell cell)
		{
			// Only the cell's area is invalidated, and nothing is invalidated when the cell has
			// not been laid out.
			if (cell.Bounds.IsEmpty) return;
			Invalidate(cell.Bounds, false);
		}

		/// <summary>
		/// Should not be called manually. Call <see cref="DataSource"/> instead.
		/// </summary>
		internal void CreateDataBoundColumns()
		{
			// Generated columns replace all current columns, and BoundColumnsGenerated is raised
			// even when no manager or no columns exist. With AutoGenerateBoundColumns off, the
			// columns are left as they are.
			if (!AutoGenerateBoundColumns) return;
			Columns.Clear();
			if (dataBindingMgr != null)
			{
				TreeListColumn[] newColumns = dataBindingMgr.CreateBoundColumns();
				if (newColumns != null)
					foreach (TreeListColumn col in newColumns)
						Columns.Add(col);
			}

			OnBoundColumnsGenerated();
		}
		/// <summary>
		/// Does not call directly. <see cref="DataSource"/> calls this Method internal.
		/// </summary>
		internal void RemoveDataBoundColumns()
		{
			if (!AutoGenerateBoundColumns) return;
			Columns.Clear();
		}
		#endregion

		#region grouping


		private void PaintGroupBox(Graphics g, Rectangle bounds)
		{
			if (!ShowGroupBox) return;
			// The last argument tells the renderer whether grouping columns are set.
			Renderer.PaintGroupBox(g, bounds, Font, GroupBoxText, !(groupingColumns == null));
		}

		#endregion

		#region zeichenstuff
		private bool DisplayRow(TreeListRow row)
		{
			// Only the immediate parent's Visible flag is checked.
			return row.Visible && (row.ParentRow == null || row.ParentRow.Visible);
		}

		/// <summary>
		/// The filter row is painted DEFAULT_ROW_HEIGHT high at the top of its strip, with a row
		/// header when row headers show, and a separator line in the strip's bottom
		/// DEFAULT_FILTERROW_LINEHEIGHT pixels. When the filter row is hidden, its Bounds are
		/// emptied.
		/// </summary>
		private void PaintFilterRow(Graphics g)
		{
			if (ShowFilterRow)
			{
				Rectangle filterRowBounds = renderContext.FilterRow;
				g.SetClip(filterRowBounds);
				Rectangle rectangle = new Rectangle(filterRowBounds.X, filterRowBounds.Y, filterRowBounds.Width, DEFAULT_ROW_HEIGHT);

				filterRow.PositionY = 0;
				filterRow.Bounds = rectangle;
				filterRow.Paint(g, Font, textBrush, rectangle, rowHeadersWidth);
				
				if (ShowRowHeaders)
				{
					Rectangle bounds = default(Rectangle);
					bounds.X = renderContext.RowHeaders.X;
					bounds.Width = RowHeadersWidth;
					bounds.Height = rectangle.Height;
					bounds.Y = rectangle.Y;

					// Resize bounds are emptied, so the filter row has no resize grip.
					filterRow.ResizeBounds = Rectangle.Empty;
					Renderer.PaintRowHeadersBackground(g, filterRow, bounds);
					Renderer.PaintRowHeader(g, filterRow, bounds);
				}
				PaintFilterRowLine(g);
			}
			else
				filterRow.Bounds = Rectangle.Empty;
		}

		private void PaintFilterRowLine(Graphics g)
		{
			Rectangle currentBounds = new Rectangle(renderContext.FilterRow.X - 1,renderContext.FilterRow.Bottom - DEFAULT_FILTERROW_LINEHEIGHT,	renderContext.FilterRow.Width,	DEFAULT_FILTERROW_LINEHEIGHT);
			renderer.PaintFilterRowLine(g,currentBounds);

		}

		/// <summary>
		/// Resets the per-pass counters and VisibleRows, then walks groups when any group exists or
		/// grouping columns are set, and otherwise the row tree. rowsHeight is complete only after
		/// the walk, so AdjustScrollBars must come last.
		/// </summary>
		private void PaintRows(Graphics graphics)
		{
			selectionIndex = 0;
			lastY = 0;
			altIndex = 0;
			firstRowIndex = -1;
			visibleRows = new List<TreeListRow>();
			textBrush.Color = ForeColor;
			rowsHeight = 0;
			// Groups that are present while no grouping columns are set are painted as given.
			if (groups.Count > 0 && groupingColumns == null )
			{
				visibleGroups = new List<TreeListGroup>();
				PaintRowsAndGroups(graphics, groups);
			}
			else if (rows != null)
			{
				if (groupingColumns == null)
					PaintRowsRecursive(graphics, rows);
				else
				{
					visibleGroups = new List<TreeListGroup>();
					PaintRowsAndGroups(graphics, groups);
				}
			}
			AdjustScrollBars();
			OnRowsDisplayed();
		}

		/// <summary>
		/// Groups the rows by the first of groupCols into groups, and the rows of each group by the
		/// rest of groupCols into its Children. Only the groups of the last column hold rows.
		/// </summary>
		static TreeListGroupCollection SuperFastAssignRowsToGroups(TreeListView grid, TreeListGroupCollection groups, IList<TreeListRow> rows,IList<TreeListColumn> groupCols)
		{
			// Rows are split by their cell value in the first column, and null values form one
			// group. Example with three grouping columns: the groups for the second column get
			// Level 1, which is 3 minus the 2 remaining columns.
			foreach (var rowGroup in rows.GroupBy(r => r.Cells[groupCols[0].Index].Value))
			{
				var group = new TreeListGroup(grid) { Value = rowGroup.Key, Level = grid.groupingColumns.Count - groupCols.Count, Column = groupCols[0] };
				if (groupCols.Count > 1)
					SuperFastAssignRowsToGroups(grid, group.Children, rowGroup.ToList(), groupCols.Skip(1).ToList());
				else
				{
					group.RowsArray = rowGroup.ToArray();
					//link up rows with groups
					foreach (TreeListRow row in rowGroup)
						row.ParentGroup = group;
				}
				//display the row count "(123)" next to the group value
				if (grid.ShowRowCountInGroupHeaders && group.Count > 0)
					group.Value = string.Format("{0} ({1})", group.Value, group.Count);
				groups.Add(group);
			}
			return groups;
		}
		/// <summary>
		/// Groups rows level by level: the groups of the first grouping column go into Groups, each
		/// with the groups of the next column in its Children. Level is the column's position in
		/// groupingColumns. With no top-level rows it returns before raising BeforeGrouping and
		/// leaves Groups unchanged.
		/// </summary>
		internal void AssignRowsToGroups()
		{
			lock (Rows)
			{
				// Only top-level rows are grouped.
				var canBeGrouped = Rows.OfType<TreeListRow>().ToArray();
				if (canBeGrouped.Length <= 0) return;
				OnBeforeGrouping();
				// Groups is replaced in full.
				this.groups.Clear();
				SuperFastAssignRowsToGroups(this, this.groups, canBeGrouped, groupingColumns);
				OnAfterGrouping();
			}
		}

		/// <summary>
		/// Each group adds groupHeight to rowsHeight and lastY whether or not it is on screen. It
		/// is painted and added to VisibleGroups only when it overlaps the data area. The indent is
		/// SCROLLBAR_SIZE times the level plus one, so a level-1 group starts 36 px right of the
		/// data's left edge, less the horizontal offset. Collapsed groups skip both their rows and
		/// their child groups.
		/// </summary>
		private void PaintRowsAndGroups(Graphics g, TreeListGroupCollection groups)
		{
			int dataBottom = renderContext.Data.Height + renderContext.Data.Y;
			foreach (TreeListGroup group in groups)
			{

				rowsHeight += groupHeight;
				group.Indent = (SCROLLBAR_SIZE) * (group.Level + 1);
				Rectangle rect = new Rectangle();
				if (!rightToLeft)
				{
					rect.X = renderContext.Data.X + group.Indent - horizontalOffset;
					rect.Width = renderContext.Data.Width - rect.X;
				}
				else
				{
					rect.X = 0;
					rect.Width = renderContext.Data.Width - group.Indent - horizontalOffset;
				}
				rect.Height = groupHeight;
				rect.Y += renderContext.Data.Y + lastY - verticalOffset + 1;
				group.Bounds = rect;
				Rectangle rectExpandButton = new Rectangle();
				rectExpandButton.Width = 16;
				// The 16 by 9 expander sits one bar size left of the group rectangle and is
				// centered vertically; with groupHeight 23 its top is at rect.Y plus 6.
				rectExpandButton.X = rightToLeft ? renderContext.Data.Width - group.Indent : rect.X - SCROLLBAR_SIZE;
				rectExpandButton.Height = 9;
				rectExpandButton.Y += rect.Y + rect.Height / 2 - 5;
				group.ExpansionBounds = rectExpandButton;
				if (rect.Y + rect.Height > 0 && rect.Y < dataBottom)
				{
					Renderer.PaintGroup(g, group, group.Bounds);
					Renderer.PaintGroupExpansionIndicator(g, group, rectExpandButton, group.IsExpanded);
					visibleGroups.Add(group);
				}
				lastY += groupHeight;
				if (group.Rows != null && group.IsExpanded)
					PaintRowsRecursive(g, group.Rows);

				if (group.IsExpanded)
					PaintRowsAndGroups(g, group.Children);
			}
		}

		/// <summary>
		/// Collapsed details take the strip height minus one, which equals ExpansionIndicatorHeight
		/// as OnRowDetailsPaint sets the strip. Expanded details take RowDetails.Height, which
		/// already includes the strip.
		/// </summary>
		private int GetRowDetailsHeight(TreeListRow row)
		{
			if (row.RowDetails == null)return 0;
			if (!row.RowDetails.IsExpanded) return row.DetailsExpansionBounds.Height - 1; 
			return row.RowDetails.Height;
		}
		/// <summary>
		/// The strip height as last laid out by OnRowDetailsPaint; FindRowByY adds it below a row.
		/// </summary>
		private int GetRowDetailsExpansionHeight(TreeListRow row)
		{
			return row.DetailsExpansionBounds.Height;
		}
			
		/// <summary>
		/// Walks rows in order and numbers every row with SelectionIndex, hidden ones included.
		/// Displayed rows are linked to the previous displayed row and add their height and details
		/// to rowsHeight and lastY. They are painted and added to VisibleRows only when they
		/// overlap the data area. Children follow their parent only when the parent is displayed
		/// and expanded.
		/// </summary>
		private void PaintRowsRecursive(Graphics g, TreeListRowCollection rows)
			{
			int dataBottom = renderContext.Data.Height + renderContext.Data.Y;
				foreach (TreeListRow row in rows)
				{
					OnBeforeRowDisplay(row);
					bool display = DisplayRow(row);
					row.SelectionIndex = selectionIndex;
					selectionIndex++;
					if (display)
					{
						if (firstRowIndex == -1)
							firstRowIndex = row.SelectionIndex;
						if (lastRow != null)
						{
							row.PreviousRow = lastRow;
							lastRow.NextRow = row;
						}
						lastRow = row;
						// The first displayed row gets no predecessor, and a NextRow that still
						// points at the first row from an earlier pass is cleared.
						if (row.SelectionIndex == firstRowIndex)
							row.PreviousRow = null;
						if (row.NextRow != null && row.NextRow.SelectionIndex == firstRowIndex)
							row.NextRow = null;
					}
					if (display)
					{
						rowsHeight += row.Height + GetRowDetailsHeight(row);
						altIndex = (altIndex + 1) % 2;
						Color color = row.ForeColor.IsEmpty ? ForeColor : row.ForeColor;
						textBrush.Color = color;
						// In row selection, selected rows and the hot-tracked row use
						// SelectionForeColor.
						if (SelectionType == SelectionType.Row)
							textBrush.Color = row.IsSelected || (HotTracking && row == HoveredRow) ? SelectionForeColor : color;
						Rectangle rect = default(Rectangle);
						rect.X = renderContext.Data.X;
						// Rows inside a group start at the group's x, clipped at 0, and lose that
						// much width.
						if (row.ParentGroup != null && !rightToLeft)
						{
							rect.X = Math.Max(row.ParentGroup.Bounds.X, 0);
						}
						rect.Width = renderContext.Data.Width - renderContext.ScrollbarOffsetX;
						if (rightToLeft)
							rect.X += renderContext.ScrollbarOffsetX;
						if (row.ParentGroup != null)
							rect.Width = rect.Width - Math.Max(row.ParentGroup.Bounds.X, 0);
						rect.Height = row.Height;
						// Example: a data top of 50, lastY 220 and a vertical offset of 200 put
						// the row at y 70, while PositionY keeps the unscrolled 270.
						rect.Y += renderContext.Data.Y + lastY - verticalOffset;
						row.PositionY = renderContext.Data.Y + lastY;
						lastY += row.Height + GetRowDetailsHeight(row);
						bool alt = altIndex == 0;
						if (rect.Y + rect.Height + GetRowDetailsHeight(row) > renderContext.Data.Top && rect.Y < dataBottom)
						{
							row.PaintBackground(g, rect, alt, alternatingRowColorBrush);
							if (GridLines == GridLines.Both || GridLines == GridLines.Horizontal)
								row.PaintGridLines(g, rect);
							row.Bounds = rect;
							row.Paint(g, Font, textBrush, rect, rowHeadersWidth);
							if (ShowFocusRectangle)
								row.PaintFocusRectangle(g, rect);
							visibleRows.Add(row);
							// VisibleIndex is set only when a row is painted, so a row not painted
							// in this pass keeps its last value.
							row.VisibleIndex = visibleRows.Count - 1;
							if (row.RowDetails != null)
								OnRowDetailsPaint(row, g);
							if (ShowRowHeaders)
							{
								Rectangle rectRowHeader = default(Rectangle);
								rectRowHeader.X = renderContext.RowHeaders.X;
								rectRowHeader.Width = RowHeadersWidth;
								rectRowHeader.Height = rect.Height + GetRowDetailsHeight(row);
								rectRowHeader.Y = rect.Y;
								// The resize grip spans from 3 px above to 6 px below the header's
								// bottom edge; OnMouseMove and OnMouseDown test it.
								row.ResizeBounds = Rectangle.FromLTRB(rectRowHeader.Left, rectRowHeader.Bottom - 3, rectRowHeader.Right, rectRowHeader.Bottom + 6);
								Renderer.PaintRowHeadersBackground(g, row, rectRowHeader);
								Renderer.PaintRowHeader(g, row, rectRowHeader);
								PaintRowHeaderText(g, row, rectRowHeader);
							}
							OnAfterRowDisplay(row);
						}
					}
					if (display && row.HasChildren && row.IsExpanded)
						PaintRowsRecursive(g, row.Children);
				}
			}

			/// <summary>
			/// Draws the row's header text centered on one line, trimmed at a character, in the
			/// current textBrush color.
			/// </summary>
			protected virtual void PaintRowHeaderText(Graphics g, TreeListRow row, Rectangle bounds)
			{
				if (string.IsNullOrEmpty(row.RowHeaderText)) return;

				RectangleF rectangle = RectangleF.FromLTRB(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
				using (StringFormat format = new StringFormat
											   {
												   FormatFlags = StringFormatFlags.NoWrap,
												   Trimming = StringTrimming.Character,
												   Alignment = StringAlignment.Center,
												   LineAlignment = StringAlignment.Center
											   })
					g.DrawString(row.RowHeaderText, Font, textBrush, rectangle, format);
			}

			private void PaintRowHeader(Graphics g, TreeListRow row, Rectangle bounds)
			{
				Pen pen = new Pen(Color.FromArgb(203, 199, 183));
				g.DrawLine(pen, bounds.X, bounds.Bottom, bounds.Width - 2, bounds.Bottom);
			}

			private void PaintColumnHeaders(Graphics g, Rectangle data)
			{
				Renderer.PaintColumnHeaderBackGround(g, renderContext.ColumnHeaders);
				CalculateColumnWidthsProportional();
				CalculateColumnBounds(g);
				renderContext.Dirty = false;
			}

			/// <summary>
			/// Lays out and paints headers from left to right, or from the data width leftwards in
			/// right-to-left layout. Without fixed columns the whole row of headers shifts by
			/// horizontalOffset. With fixed columns, those come first and unshifted. Scrolling
			/// columns are dropped whole, getting empty bounds, until their summed width passes the
			/// offset. Example: one fixed column, then columns 100 and 80 wide with an offset of
			/// 120: the first is dropped, and the second follows the fixed column.
			/// </summary>
			private void CalculateColumnBounds(Graphics g)
			{
				int pos = !rightToLeft ? renderContext.Data.X : renderContext.Data.Width;
				if (FixedColumnCount == 0)
				{
					if (!rightToLeft) pos -= horizontalOffset;
					else pos += horizontalOffset;
				}
				int headerPos = 5;
				int sortedFixedCount = 0;
				int scrollingColumnsWidth = 0;

				// Grouping columns are laid out as 100 px chips in the group box, 105 px apart
				// starting at x 5, and painted as headers when headers show.
				if (groupingColumns != null && ShowGroupBox)
				{
					foreach (TreeListColumn tlc in groupingColumns)
					{
						Rectangle rectangle = new Rectangle();
						rectangle.Width = 100;
						rectangle.X = headerPos;
						rectangle.Y = renderContext.GroupBox.Y + 5;
						rectangle.Height = renderContext.ColumnHeaders.Height;
						tlc.Bounds = rectangle;
						headerPos += 105;
						if (renderContext.ColumnHeadersVisible)
							rectangle = PaintColumnHeader(g, tlc, rectangle);
					}
				}
				foreach (TreeListColumn column in columns.SortedColumns)
				{
					if (column.Visible && !column.Grouped)
					{
						if (sortedFixedCount < fixedColumnCount)
						{
							pos = CalculateBoundsAndPaintColumn(g, pos, column);
						}
						else if (fixedColumnCount > 0)
						{
							scrollingColumnsWidth += column.Width;
							if (horizontalOffset < scrollingColumnsWidth)
							{
								pos = CalculateBoundsAndPaintColumn(g, pos, column);
							}
							else
							{
								column.Bounds = Rectangle.Empty;
							}
						}
						else
						{
							pos = CalculateBoundsAndPaintColumn(g, pos, column);
						}
						sortedFixedCount++;
					}
				}
			}
		
			/// <summary>
			/// In right-to-left layout the position moves left before the column is placed,
			/// otherwise right after it; the next position is returned.
			/// </summary>
			private int CalculateBoundsAndPaintColumn(Graphics g, int xPos, TreeListColumn column)
			{
				Rectangle columnHeaderRectangle = new Rectangle();
				if (rightToLeft) xPos -= column.Width;
				columnHeaderRectangle.Width = column.Width;
				columnHeaderRectangle.X = xPos;
				columnHeaderRectangle.Y = renderContext.ColumnHeaders.Y;
				columnHeaderRectangle.Height = renderContext.ColumnHeaders.Height;
				column.Bounds = columnHeaderRectangle;
				if (!rightToLeft) xPos += column.Width;
				if (renderContext.ColumnHeadersVisible)
					PaintColumnHeader(g, column, columnHeaderRectangle);
				return xPos;
			}

			private Rectangle PaintColumnHeader(Graphics g, TreeListColumn column, Rectangle rectColumn)
			{
				bool pressed = column == currentDragColumn;
				Renderer.PaintColumnHeader(g, column, rectColumn, pressed);

				if (column == columnMovingTo)
					Renderer.PaintColumnMoveInidcator(g, columnMoveBefore, columnMovingTo);
				if (column == SortColumn)
					Renderer.PaintColumnSortIndicator(g, column, rectColumn);
				if (column.HasColumnFilter && column.Filter.HasUI)
				{
					// The 16 px filter button sits 19 px from the header's right edge and 3 px
					// down; OnMouseDown opens the filter when a press falls inside it.
					column.FilterBounds = new Rectangle(rectColumn.Right - 19, rectColumn.Top + 3, 16, 16);
					Renderer.PaintColumnFilterIndicator(g, column, rectColumn);
				}
				else
					column.FilterBounds = Rectangle.Empty;
				return rectColumn;
			}

		/// <summary>
		/// Runs only in Proportional mode without fixed columns. The gap between the target width
		/// and the resizable, visible, ungrouped columns is shared equally among those columns,
		/// while visible fixed-width columns reduce the target. Example: a target of 600, one fixed
		/// 100 px column and two resizable 150 px columns give each resizable column floor(200/2) =
		/// 100 more. Math.Floor rounds a shrink toward more: a gap of -5 over 2 columns removes 3
		/// from each.
		/// </summary>
		internal void CalculateColumnWidthsProportional() 
		{

			if (columnAdjustMode != ColumnAdjustMode.Proportional) return;
			if (FixedColumnCount != 0)
			{
				return;
			}
			int targetWidth = renderContext.GetWidthWithoutScrollbar();
			int startWidth = 0;
			int columnCount = 0;
			int index;
			for(index = 0;index < columns.Count;index++)
				{
				TreeListColumn tlc = columns[index];
				if (tlc.Visible &&  tlc.AllowResize && !tlc.Grouped)
				{
					columnCount++;
					startWidth += tlc.Width;
				}
				else if (tlc.Visible && !tlc.AllowResize)
				{
					targetWidth -= tlc.Width;
				}
			}
			int add = 0;
			if (columnCount > 0)
				add = (int)Math.Floor((targetWidth - startWidth) / (double)columnCount);
			foreach (TreeListColumn tlc in columns)
			{
				if (tlc.Visible &&  tlc.AllowResize && !tlc.Grouped)
				{
					tlc.SetWidth(tlc.Width + add);
				}
			}
		}

		protected virtual void PaintBackground(Graphics graphics, Rectangle clipBounds, Rectangle gridBounds)
		{
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(alphaBackColor, backColorContent)))
			{
				graphics.FillRectangle(brush, gridBounds);
			}
		}


			#region intern methods
			/// <summary>
			/// Builds a new RenderContext from the current one. The client area, inset by a 1 px
			/// border, is cut from the top into group box, column headers and filter row. Row
			/// headers come off the left, or the right in right-to-left layout, and the summary
			/// height off the bottom; the rest is Data. Example: a 400 by 300 client with group box
			/// 35, headers 23 and row headers 22 gives Data at x 23, y 59, 376 by 240.
			/// </summary>
			internal void ComputeLayout()
			{
				bool rightToLeft = RightToLeft == RightToLeft.Yes;
				RenderContext rc = new RenderContext(renderContext);
				rc.Inside = ClientRectangle;
				Rectangle data = rc.Inside;
				int borderWidth = 1;
				data.Inflate(-borderWidth, -borderWidth);
				if (data.Height < 0)
					data.Height = 0;
				if (data.Width < 0)
					data.Width = 0;
				Rectangle result = data;
				if (ShowGroupBox)
				{
					Rectangle gb = result;
					gb.Height = GroupBoxHeight;
					result.Y += gb.Height;
					result.Height -= gb.Height;
					rc.GroupBox = gb;
				}
				else
					rc.GroupBox = Rectangle.Empty;
				if (renderContext.ColumnHeadersVisible)
				{
					Rectangle columnHeaders = result;
					columnHeaders.Height = Math.Min(columnHeadersHeight, columnHeaders.Height);
					result.Y += columnHeaders.Height;
					result.Height -= columnHeaders.Height;
					rc.ColumnHeaders = columnHeaders;
				}
				else
					rc.ColumnHeaders = Rectangle.Empty;
				if (ShowFilterRow)
				{
					rc.FilterRow = new Rectangle(
						0,
						rc.ColumnHeaders.Bottom,
						result.Width + 1,
						DEFAULT_FILTERROW_HEIGHT);
					// The offset uses the filter-row height of the previous context, so a change
					// to ShowFilterRow reaches Data only on the following layout; the
					// ShowFilterRow setter lays out once beforehand.
					result.Y += renderContext.FilterRow.Height - 1;
					result.Height -= renderContext.FilterRow.Height;
				}
				else
					rc.FilterRow = Rectangle.Empty;
				if (renderContext.RowHeadersVisible)
				{
					Rectangle rowHeaders = result;
					rowHeaders.Width = Math.Min(rowHeadersWidth, rowHeaders.Width);
					if (!rightToLeft)
						result.X += rowHeaders.Width;
					else
						rowHeaders.X = result.Right - rowHeaders.Width;
					result.Width -= rowHeaders.Width;
					rc.RowHeaders = rowHeaders;
					// The header strip gives its row-header-wide end to the corner cell above the
					// row headers.
					if (renderContext.ColumnHeadersVisible)
					{
						Rectangle columnHeaders = rc.ColumnHeaders;
						Rectangle rowColumnHeader = columnHeaders;
						rowColumnHeader.Width = Math.Min(rowHeadersWidth, rowColumnHeader.Width);
						columnHeaders.Width -= rowColumnHeader.Width;
						if (!rightToLeft)
							columnHeaders.X += rowColumnHeader.Width;
						else
							rowColumnHeader.X = rowHeaders.X;
						rc.ColumnHeaders = columnHeaders;
						rc.RowColumnHeader = rowColumnHeader;
					}
					else
						rc.RowColumnHeader = Rectangle.Empty;
				}
				else
				{
					rc.RowHeaders = Rectangle.Empty;
					rc.RowColumnHeader = Rectangle.Empty;
				}
				// Only width and height are set here; AdjustScrollBarsHoriz sets the summary row's
				// y during painting.
				if (showSummaryRow)
				{
					rc.SummaryRow.Width = ClientRectangle.Width;
					rc.SummaryRow.Height = summaryRowHeight;
					result.Height -= summaryRowHeight;
				}
				rc.Data = result;
				rc.Inside = data;
				renderContext = rc;
			}
			#endregion

		#endregion

		#region settings persistance
		/// <summary>
		/// Writes a CgGridSettings XML string. It holds the assembly version, the sort column (-1
		/// for none), and each column's index, visible index, width, visibility, grouping, sort
		/// direction and group level, plus the header settings. Values are written with ToString so
		/// that LoadSettings can parse them back.
		/// </summary>
		public string SaveSettings()
		{
			string version= Assembly.GetExecutingAssembly().GetName().Version.ToString();
			string sortColumnIndex = SortColumn != null ? SortColumn.Index.ToString() : "-1";
			var sw = new StringWriter();
			var xtw = new XmlTextWriter(sw) {Formatting = Formatting.Indented};

			xtw.WriteStartElement("CgGridSettings");
			xtw.WriteAttributeString("AssemblyVersion", version);

			xtw.WriteStartElement("Columns");
			xtw.WriteAttributeString("Count", columns.Count.ToString());
			xtw.WriteAttributeString("SortColumnIndex", sortColumnIndex);
			xtw.WriteAttributeString("ColumnAdjustMode", ColumnAdjustMode.ToString());
			
			foreach (TreeListColumn cgColumn in columns)
			{
				xtw.WriteStartElement("Column");
				xtw.WriteAttributeString("Index", cgColumn.Index.ToString());
				xtw.WriteAttributeString("VisibleIndex", cgColumn.VisibleIndex.ToString());
				xtw.WriteAttributeString("Width", cgColumn.Width.ToString());
				xtw.WriteAttributeString("Visible", cgColumn.Visible.ToString());
				xtw.WriteAttributeString("Grouped", cgColumn.Grouped.ToString());
				xtw.WriteAttributeString("SortDirection", cgColumn.SortDirection.ToString());
				xtw.WriteAttributeString("GroupLevel", cgColumn.GroupLevel.ToString());
				xtw.WriteEndElement();
			}
			
			xtw.WriteEndElement();

			xtw.WriteStartElement("GlobalSettings");
			xtw.WriteAttributeString("ShowColumnHeaders",ShowColumnHeaders.ToString());
			xtw.WriteAttributeString("ShowRowHeaders", ShowRowHeaders.ToString());
			xtw.WriteAttributeString("ShowGroupBox", ShowGroupBox.ToString());
			xtw.WriteAttributeString("ColumnHeadersHeight", ColumnHeadersHeight.ToString());
			xtw.WriteAttributeString("RowHeadersWidth", RowHeadersWidth.ToString());
			xtw.WriteEndElement();

			xtw.WriteEndElement();
			xtw.Flush();
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// Restores a string written by SaveSettings. It throws ArgumentException when more columns
		/// were saved than exist; absent nodes or attributes and out-of-range indexes throw as
		/// well. The sort column is set first, then each column's width, grouping, visibility
		/// (visible index -1 when hidden) and direction. Header settings go straight into fields
		/// without a repaint.
		/// </summary>
		public void LoadSettings(string xmlSettings)
		{
			// With no resolver, external references in the XML are not fetched.
			var xmlDoc = new XmlDocument { XmlResolver = null };
			xmlDoc.LoadXml(xmlSettings);

			XmlNode cfgColumnNode = xmlDoc.SelectSingleNode("//CgGridSettings/Columns");
			int savedColumnCount = Convert.ToInt32(cfgColumnNode.Attributes["Count"].Value);

			if (savedColumnCount > columns.Count)
			{
				throw new ArgumentException("There are more columns persisted than available");
			}

			int sortColumnIndex = Convert.ToInt32(cfgColumnNode.Attributes["SortColumnIndex"].Value);
			if (sortColumnIndex != -1)
				SortColumn = columns[sortColumnIndex];

			columnAdjustMode = (ColumnAdjustMode)Enum.Parse(typeof(ColumnAdjustMode), cfgColumnNode.Attributes["ColumnAdjustMode"].Value);
			var groupedColumns = new List<TreeListColumn>();

			int colIndex;
			TreeListColumn cgColumn;

			foreach (XmlNode xmlNode in cfgColumnNode.ChildNodes)
			{
				colIndex = Convert.ToInt32(xmlNode.Attributes["Index"].Value);
				cgColumn = columns[colIndex];
				
				cgColumn.SetWidth(Convert.ToInt32(xmlNode.Attributes["Width"].Value));
				cgColumn.Grouped = Convert.ToBoolean(xmlNode.Attributes["Grouped"].Value);
				cgColumn.SetVisible(Convert.ToBoolean(xmlNode.Attributes["Visible"].Value));
				cgColumn.VisibleIndex = cgColumn.Visible ? Convert.ToInt32(xmlNode.Attributes["VisibleIndex"].Value) : -1;

				// Only the ungrouped sort column gets its saved direction; every other column is
				// reset to None.
				if (!cgColumn.Grouped && cgColumn == SortColumn)
					cgColumn.SortDirection = (SortOrder)Enum.Parse(typeof(SortOrder), xmlNode.Attributes["SortDirection"].Value);
				else
					cgColumn.SortDirection = SortOrder.None;

				if (cgColumn.Grouped)
				{
					// Group level may be missing in older settings
					if (xmlNode.Attributes["GroupLevel"] != null)
						cgColumn.GroupLevel = Convert.ToInt32(xmlNode.Attributes["GroupLevel"].Value);
					groupedColumns.Add(cgColumn);
				}
			}

			columns.UpdateColumnCache();

			XmlNode cfgGlobalNode = xmlDoc.SelectSingleNode("//CgGridSettings/GlobalSettings");
			showColumnHeaders = Convert.ToBoolean(cfgGlobalNode.Attributes["ShowColumnHeaders"].Value);
			showRowHeaders = Convert.ToBoolean(cfgGlobalNode.Attributes["ShowRowHeaders"].Value);
			showGroupByBox = Convert.ToBoolean(cfgGlobalNode.Attributes["ShowGroupBox"].Value);
			rowHeadersWidth = Convert.ToInt32(cfgGlobalNode.Attributes["RowHeadersWidth"].Value);
			columnHeadersHeight = Convert.ToInt32(cfgGlobalNode.Attributes["ColumnHeadersHeight"].Value);

			// GroupByColumns runs even when nothing is grouped, so its checks apply: loading
			// throws when TreeMode is on or the restored ShowRowHeaders is true. Grouping follows
			// GroupLevel order.
			if (groupedColumns.Count == 0)
			{
				GroupByColumns(null);
			}
			else
			{
				GroupByColumns(groupedColumns.OrderBy(gc=>gc.GroupLevel).ToList());
			}
			// The rows were sorted when SortColumn was set, before its direction was restored.
			DoSort();
		}
		#endregion

		#region internal helpers

		internal RenderContext GetRenderContext()
		{
			return renderContext;
		}

		/// <summary>
		/// calculates the height as it would when all elements would be shown at all
		/// </summary>
		/// <returns></returns>
		internal int GetHeightOrLimit(int limit)
		{
			// Adds up headers, group box, summary row and visible top-level rows, stopping at
			// limit once reached. Child rows are not counted. The header height is the set one,
			// not the laid-out one, which is empty before the first paint and capped at a small height.
			int height = (ShowColumnHeaders ? ColumnHeadersHeight : 0) + GetRenderContext().GroupBox.Height + GetRenderContext().SummaryRow.Height;
			foreach (TreeListRow row in Rows)
			{
				if (row.Visible) height += row.Height;
				if (height >= limit) return limit;
			}
			return height;
		}

		/// <summary>
		/// Searches top-level rows for a cell holding this very object (reference equality) and
		/// single-selects each matching row in turn, so the last match ends up selected.
		/// </summary>
		internal void SelectByObject(object obj)
		{
			if (obj == null) return;
			SelectedElements.ClearAndRemoveSelection();
			ActiveElement = null;
			foreach (TreeListRow row in Rows)
			{
				foreach (TreeListCell cell in row.Cells)
				{
					if (cell.Value == obj)
					{
						SelectionUtil.ApplySingleRowSelect(this, row);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first column whose DataPropertyName matches, ignoring case, or null if none
		/// does.
		/// </summary>
		public TreeListColumn GetColumnByFieldName(string fieldName)
		{
			for (int i = 0; i < Columns.Count; i++)
			{
				if (Columns[i].DataPropertyName.Equals(fieldName, StringComparison.OrdinalIgnoreCase))
				{
					return Columns[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Resets all rows bound to an object and assigned to the grid to the objects values.
		/// </summary>
		public void RefreshFromDatasource()
		{
			RefreshFromDatasource(CollectionToRows(Rows));
		}

		/// <summary>
		/// Resets the selected rows bound to an object to that objects values.
		/// </summary>
		public void RefreshSelectedRowsFromDatasource()
		{
			RefreshFromDatasource(CollectionToRows(SelectedElements));
		}

		/// <summary>
		/// Resets the given rows bound to an object to that objects values.
		/// </summary>
		/// <param name="rows">The rows to refresh.</param>
		public void RefreshFromDatasource(IList<TreeListRow> rows)
		{
			if (rows != null && rows.Count > 0)
			{
				foreach (TreeListRow row in rows)
				{
					UpdateRowFromDatasource(row);
				}

				Refresh();
			}
		}

		/// <summary>
		/// Resets all rows bound to an object set of objects to those object's values.
		/// </summary>
		/// <param name="updatedObjects">The set of updated objects.</param>
		public void RefreshFromDatasource(IEnumerable<object> updatedObjects)
		{
			foreach (object obj in updatedObjects)
			{
				UpdateRowFromDatasource(obj);
			}
			Refresh();
		}

		/// <summary>
		/// Converts a collection of things to a collected set of TreeListRow elements.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <returns>IList containing the extracted TreeListRow elements.</returns>
		private IList<TreeListRow> CollectionToRows(ICollection collection)
		{
			// Keeps only TreeListRow items; other selected elements, such as cells, are dropped.
			List<TreeListRow> rows = new List<TreeListRow>();

			foreach (object o in collection)
			{
				if (o is TreeListRow)
				{
					rows.Add(o as TreeListRow);
				}
			}

			return rows;
		}

		/// <summary>
		/// Reads each column's DataPropertyName from the bound object by reflection and writes the
		/// value into the cell found by the column's Name. Rows without a bound object and columns
		/// without a matching public property are skipped.
		/// </summary>
		private void UpdateRowFromDatasource(TreeListRow row)
		{
			object obj = row.GetBoundObject<object>();
			if (obj != null)
			{
				foreach (TreeListColumn column in Columns)
				{
					PropertyInfo propertyInfo = obj.GetType().GetProperty(column.DataPropertyName);
					if (propertyInfo != null)
					{
						row.Cells[column.Name].Value = propertyInfo.GetValue(obj, null);
					}
				}
			}
		}

		/// <summary>
		/// Refreshes only the first top-level row whose bound object equals the given one by
		/// Equals.
		/// </summary>
		private void UpdateRowFromDatasource(object updatedObject)
		{
			foreach (TreeListRow row in Rows)
			{
				if (object.Equals(row.GetBoundObject<object>(), updatedObject))
				{
					UpdateRowFromDatasource(row);
					break;
				}
			}
		}

		/// <summary>
		/// Resets the given row's cell values to the bound bject's values.
		/// </summary>
		/// <param name="row">The row to refresh.</param>
		public void RefreshRowFromDatasource(TreeListRow row)
		{
			UpdateRowFromDatasource(row);
			Refresh();
		}

		/// <summary>
		/// Resets the cells of a specific row (based on the <referenceTo cref="updatedObject"/> given)'s cells to the bound object's values.
		/// </summary>
		/// <param name="updatedObject">The updated object.</param>
		public void RefreshRowFromDatasource(object updatedObject)
		{
			UpdateRowFromDatasource(updatedObject);
			Refresh();
		}

		/// <summary>
		/// Resets the active row's cells to the bound object's values.
		/// </summary>
		public void RefreshActiveRowFromDatasource()
		{
			if (ActiveRow != null)
			{
				RefreshRowFromDatasource(ActiveRow);
			}
		}

		/// <summary>
		/// Gets the visible columns.
		/// </summary>
		public List<TreeListColumn> GetVisibleColumns()
		{
			return Columns.ToArray()
				.Where(c => c.Visible)
				.OrderBy(c => c.VisibleIndex)
				.ToList();
		}

		/// <summary>
		/// Resets the visible indexes.
		/// </summary>
		public void ResetVisibleIndexes()
		{
			// Renumbers the visible columns 0, 1, 2 and so on in their current order, closing
			// gaps: indexes 0, 3 and 7 become 0, 1 and 2.
			List<TreeListColumn> visibleCols = GetVisibleColumns();
			for (int i = 0; i < visibleCols.Count; i++)
			{
				visibleCols[i].VisibleIndex = i;
			}
		}

		/// <summary>
		/// Writes ouputFile containing the grid data to the specified file
		/// </summary>
		/// <param name="outputFile">The file to write the data to.</param>
		public void ExportToCSV(string outputFile)
		{
			// Writes the quoted visible column texts, an empty line, then one line per top-level
			// row with each value quoted in its string form; child rows are not written.
			using (StreamWriter sw = new StreamWriter(outputFile))
			{
				List<TreeListColumn> visCols = GetVisibleColumns();

				string line = string.Empty;
				for (int i = 0; i < visCols.Count; i++)
				{
					line += (string.IsNullOrEmpty(line) ? string.Empty : ",") + "\"" + visCols[i].Text + "\"";
				}

				sw.WriteLine(line);
				sw.WriteLine(string.Empty);

				foreach (TreeListRow row in Rows)
				{
					line = string.Empty;

					for (int i = 0; i < visCols.Count; i++)
					{
						// A row without a cell in a column gets an empty field there.
						TreeListCell cell = row.Cells[visCols[i].Index];
						line += (string.IsNullOrEmpty(line) ? string.Empty : ",") + "\"" + (cell == null ? null : cell.Value) + "\"";
					}

					sw.WriteLine(line);
				}
			}
		}

		/// <summary>
		/// Sets allow edit to the specified value for all columns.
		/// </summary>
		/// <param name="allowEdit">The allow edit value.</param>
		public void SetAllColumnsEditMode(bool allowEdit)
		{
			foreach (TreeListColumn cgColumn in Columns)
			{
				cgColumn.AllowEdit = allowEdit;
			}
		}

		/// <summary>
		/// Sets allow edit to the specified boolean on a specific column.
		/// </summary>
		/// <param name="boundPropertyName">Name of the bound property.</param>
		/// <param name="allowEdit">The allow edit value.</param>
		public void SetColumnEditMode(string boundPropertyName, bool allowEdit)
		{
			foreach (TreeListColumn cgColumn in Columns)
			{
				if (cgColumn.DataPropertyName.Equals(boundPropertyName, StringComparison.OrdinalIgnoreCase))
				{
					cgColumn.AllowEdit = allowEdit;
					break;
				}
			}
		}
		#endregion

		#region protected

		/// <summary>
		/// Discards notifications of message 0x0014 (WM_ERASEBKGND).
		/// </summary>
		protected override void OnNotifyMessage(Message m)
		{
			if (m.Msg != 0x0014)
				base.OnNotifyMessage(m);
		}


		#endregion

		/// <summary>
		/// Groups the specified columns.
		/// </summary>
		/// <param name="columns">the columns to group</param>
		public void GroupByColumns(IList<TreeListColumn> columns)
		{
			// Grouping requires list mode without row headers, and both checks run even when
			// columns is null. Groups is replaced by a new collection, and Grouped and GroupLevel
			// (1-based by list position) are reset from the list before rows are regrouped. Null
			// detaches all top-level rows from their groups. The result is sorted and repainted at
			// once.
			if(TreeMode) throw new ArgumentException("grouping in treemode not possible");
			if(ShowRowHeaders) throw new ArgumentException("row-headers when grouping not possible");
			groupingColumns = columns;
			groups = new TreeListGroupCollection(this);
			foreach (TreeListColumn column in this.columns)
				column.Grouped = false;
			if (groupingColumns != null)
			{
				foreach (TreeListColumn column in groupingColumns)
				{
					column.Grouped = true;
					column.GroupLevel = groupingColumns.IndexOf(column) + 1;
				}
				AssignRowsToGroups();
			}
			else
			{
				foreach (TreeListRow row in Rows)
				{
					row.ParentGroup = null;
				}
			}
			DoSort();
			base.Refresh();
		}

		public void AddSummarizer(TreeListColumn column, SummarizerBase summarizer)
		{
			summarizers.AddSummarizer(column, summarizer);
		}

		public void ApplyColumnSummarizers()
		{
			ApplyColumnSummarizers(Rows);
		}

		/// <summary>
		/// Cells are matched to columns by their position in Cells, and only top-level rows are
		/// summed. Summarizers are reset first and calculated after all rows.
		/// </summary>
		private void ApplyColumnSummarizers(TreeListRowCollection rows)
		{
			summarizers.Reset();
			foreach (TreeListRow r in rows)
			{
				int index = 0;
				foreach (TreeListCell c in r.Cells)
				{
					foreach (SummarizerBase s in summarizers.GetSummarizers(Columns[index]))
						s.Summarize(c);
					index++;
				}
			}
			summarizers.Calculate();
		}

		#region visibility and sorting

		/// <summary>
		/// Makes rows visible again and clears their links and SelectionIndex; only the children of
		/// expanded rows are reached.
		/// </summary>
		public void ResetFilters(TreeListRowCollection rows)
		{
			foreach (TreeListRow row in rows)
			{
				row.Visible = true;
				row.PreviousRow = null;
				row.NextRow = null;
				row.SelectionIndex = 0;
				if (row.HasChildren && row.IsExpanded)
				{
					ResetFilters(row.Children);
				}
			}
		}

		public void ApplyGlobalFilter()
		{
			globalFilter.Apply(Rows);
		}

		/// <summary>
		/// Every visible column with an applied filter is applied to the same rows, in column
		/// order.
		/// </summary>
		public void ApplyColumnFilters(TreeListRowCollection rows)
		{
			foreach (TreeListColumn column in Columns)
			{
				if (column.Visible && column.HasColumnFilter && column.Filter.IsApplied)
				{
					column.Filter.Apply(rows, column);
				}
			}
		}

		/// <summary>
		/// Sizes a column to the widest cell among the rows painted in the last pass, so rows
		/// scrolled out of view are ignored. Hidden, grouped or non-resizable columns and an empty
		/// VisibleRows are skipped. The handler is removed before being added, so the timer keeps a
		/// single subscription.
		/// </summary>
		public void SetMatchingWidthForColumn(TreeListColumn column)
		{
			if (visibleRows.Count == 0 || !column.AllowResize || !column.Visible || column.Grouped)
				return;

			widthSetting = true;
			dblClickTimer.Tick -= DblClickTimer_Tick;
			dblClickTimer.Tick += DblClickTimer_Tick;
			dblClickTimer.Interval = 20;
			dblClickTimer.Start();
			int val = 0;
			
			foreach (TreeListRow row in visibleRows)
			{
				val = Math.Max(row.GetCell(column).GetFullWidth(), val);
			}
			column.SetWidth(val);
		}

		private void DblClickTimer_Tick(object sender, EventArgs e)
		{
			dblClickTimer.Stop();
			widthSetting = false;
		}

		public void SetMatchingWidthForAllColumns()
		{
			foreach (TreeListColumn column in Columns)
			{
				SetMatchingWidthForColumn(column);
			}
			Invalidate();
		}

		#endregion

		#region navigation

		/// <summary>
		/// Scrolls the <see cref="TreeListView"/> so that the given row is fully visible. If only the top part
		/// of a row is visible, it will scroll the grid so that this row's top becomes visible.
		/// </summary>
		/// <param name="row">The row to scroll into view.</param>
		public void ScrollIntoView(TreeListRow row)
		{
			// Finds the row's unscrolled y through the groups when any exist, otherwise through
			// the row tree, and scrolls there, clamped to the bar maximum.
			if(!VerticalScrollBar.Visible)
				return;
			int rowY = 0;
			bool hit = false;
			if (groups.Count > 0)
			{
				TreeElementUtil.FindYPosInGroups(row, groups,GroupHeight, ref rowY, ref hit);
			}
			else
			{
				TreeElementUtil.FindYPosInRows(row, rows, ref rowY, ref hit);
			}
			// Clamp position to scrollbar maximum, if needed.
			if(rowY > VerticalScrollBar.Maximum)
				rowY = VerticalScrollBar.Maximum;
			VerticalScrollBar.Value = rowY;
		}
		#endregion

		#region factory methods

		/// <summary>
		/// Factory method that creates a new TreeListRow.
		/// </summary>
		public TreeListRow CreateRow()
		{
			return new TreeListRow(this);
		}

		#endregion

		#region removal methods

		/// <summary>
		/// Removes the specified <see cref="TreeListRow"/> from the <see cref="TreeListView"/>.
		/// </summary>
		/// <param name="row">The row.</param>
		public void Remove(TreeListRow row)
		{
			// Child rows are removed from their parent's Children, and top-level rows from Rows.
			if (row.ParentRow != null)
			{
				row.ParentRow.Children.Remove(row);
			}
			else
			{
				Rows.Remove(row);
			}
		}

		/// <summary>
		/// Refreshes the grouping.
		/// </summary>
		public void RefreshGrouping()
		{
			GroupByColumns(groupingColumns);
		}

		/// <summary>
		/// Removes all the currently selected <see cref="TreeListRow"/>s from the <see cref="TreeListView"/>.
		/// </summary>
		public void RemoveSelectedRows()
		{
			TreeListElementCollection selected = SelectedElements;
			for (int i = selected.Count - 1; i >= 0; i--)
				Remove(selected[i] as TreeListRow);
			Refresh();
		}
		#endregion

		/// <summary>
		/// At most Columns.Count - 1 grouping columns are accepted, so at least one column stays
		/// ungrouped; the new column gets the next GroupLevel.
		/// </summary>
		private void AddGroupingColumn(TreeListColumn column)
		{
			if (groupingColumns == null)
				groupingColumns = new List<TreeListColumn>();
			if (groupingColumns.Count >= Columns.Count - 1)
				return;
			column.GroupLevel = groupingColumns.Count + 1;
			groupingColumns.Add(column);

			GroupByColumns(groupingColumns);
		}

		/// <summary>
		/// Removes the column from grouping, setting groupingColumns to null when it was the last
		/// one, and regroups; with no grouping at all it does nothing.
		/// </summary>
		private void RemoveGroupingColumn(TreeListColumn column)
		{
			if (groupingColumns == null) return;

			if(groupingColumns.Contains(column))
			{
				groupingColumns.Remove(column);
				column.GroupLevel = -1;
				if(groupingColumns.Count == 0)
					groupingColumns = null;
			}
			column.Grouped = false;
			GroupByColumns(groupingColumns);
		}

		/// <summary>
		/// Sorts the Children of groups at level - 1, that is, the groups of the grouping column at
		/// position level. Example: sorting by the second grouping column sorts the children of
		/// every top-level group. Only expanded groups are descended into.
		/// </summary>
		private void SortGroupsInGroup(TreeListGroupCollection groups, int level)
		{
			foreach (TreeListGroup group in groups)
			{
				if (group.Children != null && group.Level == level - 1)
					group.Children.ApplySort();
				if (group.IsExpanded)
				{
					SortGroupsInGroup(group.Children, level);
				}
			}

		}

		private int GetTreeListGroupIndex(TreeListColumn groupingColumn)
		{
			int index = 0;
			foreach (TreeListColumn column in groupingColumns)
			{
				if (column == groupingColumn)
				{
					return index;
				}
				index++;
			}

			return -1;
		}

		/// <summary>
		/// Sorts the rows of each group; only the children of expanded groups are visited.
		/// </summary>
		private void SortRowsInGroup(TreeListGroupCollection groups)
		{
			foreach (TreeListGroup group in groups)
			{
				if (group.Rows != null)
					group.Rows.ApplySort();
				if (group.IsExpanded)
				{
					SortRowsInGroup(group.Children);
				}
			}
		}

		/// <summary>
		/// Ungrouped grids sort Rows. A grouped sort column sorts the groups of its level, and any
		/// other sort column sorts rows within groups. The grid always repaints.
		/// </summary>
		public void DoSort()
		{
			if (SortColumn != null)
			{
				if (!IsGrouped)
				{
					if (rows != null)
					{
						rows.ApplySort();
					}
				}
				else if (SortColumn.Grouped)
				{
					int index = GetTreeListGroupIndex(SortColumn);
					if (index == 0)
						groups.ApplySort();
					else
					{
						SortGroupsInGroup(groups, index);
					}
				}
				else
					SortRowsInGroup(groups);
			}
			Invalidate();
		}

		#region color scheme

		/// <summary>
		/// The Metro scheme is applied once the handle exists, and again whenever MetroColorScheme
		/// changes.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			ApplyColorScheme();
		}

		private void ApplyColorScheme()
		{
			if (renderer is MetroTreeListRenderer)
			{
				(renderer as MetroTreeListRenderer).ApplyColorScheme(colorScheme);
				(renderer.GetScrollBarRenderer() as ScrollBarExRendererMetro).ApplyColorScheme(colorScheme);
			}
		}

		#endregion

		#region summary
		/// <summary>
		/// Selects the specified <see cref="TreeListElement"/>, making it the active element as a result.
		/// </summary>
		/// <param name="element">The <see cref="TreeListElement"/> to select.</param>
		public void SelectElement(TreeListElement element)
		{
			if (element == null) return;
			SelectionUtil.SelectElement(element, true, true);
		}
		/// <summary>
		/// Recurses over all child rows, expanded or not.
		/// </summary>
		private void SetNewRowHeightForAllRows(TreeListRowCollection rows)
		{
			foreach (TreeListRow row in rows)
			{
				row.Height = rowHeight;
				if (row.HasChildren)
					SetNewRowHeightForAllRows(row.Children);
			}
		}

		#endregion

		/// <summary>
		/// Classifies a point using the layout of the last paint. The areas are the group box (a
		/// grouping chip or the empty box), the corner cell, a column header, the data area (groups
		/// first when grouped, then rows), a row header, or the filter row above its line. When
		/// several group chips contain the point, the last one wins.
		/// </summary>
		public HitTestData HitTest(int x, int y)
		{
			var hitTestData = new HitTestData();
			if (renderContext.GroupBox.Contains(x, y))
			{
				if (groupingColumns == null)
				{
					hitTestData.ElementType = TreeListElementType.GroupHeader;
					hitTestData.Element = null;
				}
				else
				{
					foreach (TreeListColumn tlc in groupingColumns)
					{
						if (tlc.Bounds.Contains(x, y))
						{
							hitTestData.ElementType = TreeListElementType.GroupHeader;
							hitTestData.Element = tlc;
						}
					}
				}
			}
			if (renderContext.RowColumnHeader.Contains(x, y))
			{
				hitTestData.Element = null;
				hitTestData.ColIndex = -1;
				hitTestData.RowIndex = -1;
				hitTestData.ElementType = TreeListElementType.RowColumnHeader;
			}
			else if (renderContext.ColumnHeaders.Contains(x, y))
			{
				TreeListColumn tlc = columns.GetColumnByXCoord(x);
				if (tlc != null)
				{
					hitTestData.Element = tlc;
					hitTestData.ColIndex = tlc.Index;
					hitTestData.RowIndex = -1;
					hitTestData.ElementType = TreeListElementType.ColumnHeader;
				}
			}
			else if (renderContext.Data.Contains(x, y))
			{
				if (!IsGrouped)
					FindRowByY(x, y, hitTestData);
				else
				{
					if(FindGroupByY(x,y,hitTestData))
						hitTestData.ElementType = TreeListElementType.Group;
					else
						FindRowByY(x, y, hitTestData);
				}
			}
			else if (renderContext.RowHeaders.Contains(x, y))
			{
				FindRowHeaderByY(x, y, hitTestData);
				hitTestData.ElementType = TreeListElementType.RowHeader;
			}
			else if (renderContext.FilterRow.Contains(x, y) && y < renderContext.FilterRow.Bottom - DEFAULT_FILTERROW_LINEHEIGHT)
			{
				hitTestData.ElementType = TreeListElementType.Row;
				FindFilterRowByY(x,y,hitTestData);
			}
			return hitTestData;
		}

		private void FindFilterRowByY(int x, int y, HitTestData result)
		{
			TreeListColumn column = Columns.GetColumnByXCoord(x);
			result.ColIndex = column != null ? column.Index : -1;
			result.Element = filterRow;
		}

		/// <summary>
		/// A row spans from its top through its height plus the details strip, inclusive; expanded
		/// details below the strip are not part of it. The last matching row wins, and a point
		/// inside the strip reports RowDetailsExpansionIndicator.
		/// </summary>
		private void FindRowByY(int x, int y, HitTestData result)
		{
			if (visibleRows == null) return;
			foreach (TreeListRow row in visibleRows)
			{
				bool rowDetailsShown = row.RowDetails != null;
				int bottom = row.Bounds.Y + row.Height + GetRowDetailsExpansionHeight(row) - 1;
				if (y >= row.Bounds.Y && y <= bottom)
				{
					result.RowIndex = row.SelectionIndex;
					TreeListColumn column = Columns.GetColumnByXCoord(x);
					result.ColIndex = column != null ? column.Index : -1;
					result.Element = row;
					result.ElementType = TreeListElementType.Row;
					if (rowDetailsShown)
					{
						if (row.DetailsExpansionBounds.Contains(x, y))
							result.ElementType = TreeListElementType.RowDetailsExpansionIndicator;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first visible group whose band contains y, bottom edge included; x is not
		/// checked.
		/// </summary>
		private bool FindGroupByY(int x, int y,HitTestData result)
		{
			foreach(TreeListGroup group in visibleGroups)
			{
				if (y >= group.Bounds.Y)
				{
					if (y <= group.Bounds.Y + group.Bounds.Height)
					{
						result.Element = group;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike FindRowByY, RowIndex here is the row's VisibleIndex.
		/// </summary>
		private void FindRowHeaderByY(int x, int y, HitTestData result)
		{
			if (visibleRows == null) return;
			foreach (TreeListRow row in visibleRows)
			{
				if (y >= row.Bounds.Y && y <= row.Bounds.Y + row.Height)
				{
					result.RowIndex = row.VisibleIndex;
					result.Element = row;
				}
			}
		}

		/// <summary>
		/// Keeps the same row or cell using age but swaps the element out with the one at VisibleRows[visibleRowIndex]
		/// </summary>
		/// <param name="visibleRowIndex">The visible row index.</param>
		public void SelectVisibleRowOrCell(int visibleRowIndex)
		{
			// Cell mode keeps the active cell's column. An index outside VisibleRows throws inside
			// the try, and the selection stays as it was.
			if (SelectionType == SelectionType.Cell)
			{
				TreeListCell curCell = ActiveElement as TreeListCell;
				if (curCell == null)
					return;
				try
				{
					SelectionUtil.ApplySingleCellSelect(this, VisibleRows[visibleRowIndex].GetCell(curCell.ParentColumn.Index));
				}
				catch{}
			}
			else if (SelectionType == SelectionType.Row)
			{
				if (!(ActiveElement is TreeListRow)) return;
				try
				{
					SelectionUtil.ApplySingleRowSelect(this, VisibleRows[visibleRowIndex]);
				}
				catch { }
			}
		}

		/// <summary>
		/// After a page scroll, selects whatever is now painted at the active row's old
		/// VisibleIndex, which keeps the selection at the same screen position.
		/// </summary>
		private void SelectRowOrCellAtPage()
		{
			if (SelectionType == SelectionType.Cell)
			{
				TreeListCell curCell = ActiveElement as TreeListCell;
				if (curCell == null)
					return;
				try
				{
					SelectionUtil.ApplySingleCellSelect(this, VisibleRows[curCell.ParentRow.VisibleIndex].GetCell(curCell.ParentColumn.Index));
				}
				catch{}
			}
			else if (SelectionType == SelectionType.Row)
			{
				TreeListRow curRow = ActiveElement as TreeListRow;
				if (curRow == null)
					return;
				try
				{
					SelectionUtil.ApplySingleRowSelect(this, VisibleRows[curRow.VisibleIndex]);
				}
				catch{}
			}
		}

		/// <summary>
		/// The sum of the painted rows' heights, which the paging methods use as one page.
		/// </summary>
		public int GetVisibleRowsHeight()
		{
			int height = 0;
			foreach (TreeListRow row in VisibleRows)
			{
				height += row.Bounds.Height;
			}
			return height;
		}

		/// <summary>
		/// At the bottom, the last painted row is selected. Otherwise the offset grows by one page,
		/// clamped to the maximum: a value of 100, a page of 300 and a maximum of 350 give 350.
		/// Update repaints so that VisibleRows matches before the row is selected again.
		/// </summary>
		public void ScrollPageDown()
		{
			if (!vertScrollBar.Visible) return;
			if (vertScrollBar.Value == vertScrollBar.Maximum)
				SelectVisibleRowOrCell(VisibleRows.Count - 1);
			else
			{
				int value = vertScrollBar.Value + GetVisibleRowsHeight();
				vertScrollBar.Value = value <= vertScrollBar.Maximum ? value : VerticalScrollBar.Maximum;
				Update();
				SelectRowOrCellAtPage();
			}
			Refresh();
		}

		public void ScrollPageUp()
		{
			if (!vertScrollBar.Visible) return;
			if (vertScrollBar.Value == vertScrollBar.Minimum)
				SelectVisibleRowOrCell(0);
			else
			{
				int value = vertScrollBar.Value - GetVisibleRowsHeight();
				vertScrollBar.Value = value >= vertScrollBar.Minimum ? value : VerticalScrollBar.Minimum;
				Update();
				SelectRowOrCellAtPage();
			}
			Refresh();
		}

		public TreeListColumn GetLastVisibleColumn()
		{
			for(int i=columns.Count - 1;i >= 0;i--)
			{
				TreeListColumn column = columns.SortedColumns[i];
				if (column.Visible)
					return column;
			}
			return null;
		}

		public TreeListColumn GetFirstVisibleColumn()
		{
			foreach (TreeListColumn column in Columns)
				if (column.Visible)
					return column;
			return null;
		}

		public TreeListRow GetFirstUnfilteredRow()
		{
			foreach (TreeListRow row in Rows)
				if (row.Visible)
					return row;
			return null;
		}

		public TreeListRow GetFirstVisibleRow()
		{
			if (visibleRows == null) return null;
			return visibleRows.Count == 0 ? null : visibleRows[0];
		}

		public TreeListRow GetLastVisibleRow()
		{
			return visibleRows.Count == 0 ? null : visibleRows[visibleRows.Count - 1];
		}

		public bool IsFirstVisibleRow(TreeListRow row)
		{
			return row.VisibleIndex == 0;
		}

		public bool IsLastVisibleRow(TreeListRow row)
		{
			if (visibleRows.Count == 0) return false;
			return row == visibleRows[visibleRows.Count - 1];
		}
		/// <summary>
		/// Does nothing when no editor is open.
		/// </summary>
		public void CancelEdit()
		{
			ITreeListEditor editor = this.editor as ITreeListEditor;
			if (editor == null) return;
			editor.CancelEdit();
		}
			#region editing
			/// <summary>
			/// Opens an editor for the cell hit at mouse-down (when mouse is true) or for the
			/// active cell. The cell is scrolled into view and painted first, so its bounds are
			/// current, and OnEdit is called even for non-editable columns. Then an editor of the
			/// column's type (FilterRowEditor for the filter row) is placed over the cell,
			/// initialized with a controller, announced by EditorInitialized, filled with the cell
			/// value, shown and focused.
			/// </summary>
			public void BeginEdit(bool mouse)
			{
                HideEditor();
				TreeListRow row;
				TreeListColumn column;
				TreeListCell cell;
				if (mouse)
				{
					row = mouseDownHitTestData.Element as TreeListRow;
					if (row == null || mouseDownHitTestData.ColIndex == -1) return;
					column = Columns[mouseDownHitTestData.ColIndex];
					cell = row.Cells[column.Index];
				}
				else
				{
					cell = ActiveElement as TreeListCell;
					if (cell == null) return;
					row = cell.ParentRow;
					column = cell.ParentColumn;
				}

				// Image and check-box cells toggle themselves and take no editor.
				if(cell is ImageCell || cell is CheckBoxCell)
                    return;

				if (keyboardInput.ScrollAlignLeft(cell) || keyboardInput.ScrollAlignTop(cell))
					Update();
				cell.OnEdit();

				if(column == null || !column.AllowEdit) return;

				ITreeListEditor editor = Activator.CreateInstance((row is TreeListFilterRow) ? column.FilterRowEditor : column.Editor) as ITreeListEditor;
				this.editor = editor as Control;
				if (this.editor == null) return;
				this.editor.RightToLeft = RightToLeft;
				editorHost.Bounds = Rectangle.FromLTRB(column.Bounds.Left, row.Bounds.Top + 1, column.Bounds.Right - 1, row.Bounds.Bottom);
				editorHost.Font = Font;
				editorHost.Editor = editor;
				
				EditorController controller = new EditorController(this, cell, editorHost);
				editor.Initialize(controller);
				OnEditorInitialized(new EditorEventArgs(controller));
				editor.Data = controller.Cell.Value;
				editorHost.Visible = true;
				
				this.editor.Focus();
				inEditMode = true;

				editor.BeginEdit();
			}

			/// <summary>
			/// Raises BeforeCellValueChange with the editor's value. A non-empty Error shows an
			/// icon at the editor and leaves it open. Otherwise the editor applies its value unless
			/// the change was cancelled, OnAfterCellValueChange writes to the bound source, and the
			/// editor closes.
			/// </summary>
			public void ApplyEdit()
			{
				errorProviderCells.Clear();
				if (editor != null)
				{
					ITreeListEditor treeListEditor = editor as ITreeListEditor;
					// The negative padding places the error icon inside the editor's bounds.
					errorProviderCells.SetIconPadding(editor, -20);
					CellCancelEventArgs args = new CellCancelEventArgs(treeListEditor.Cell, treeListEditor.Data);
					OnBeforeCellValueChange(args);

					if (!string.IsNullOrEmpty(args.Error))
					{
						errorProviderCells.SetError(editor, args.Error);
						return;
					}
					
					if (!args.Cancel)
					{
						(editor as ITreeListEditor).ApplyEdit();
					}
					OnAfterCellValueChange(args);
				}
				inEditMode = false;
				HideEditor();
			}

			public ITreeListEditor GetCurrentEditor()
			{
				return editor as ITreeListEditor;
			}

			/// <summary>
			/// Disposes the open editor, clears the host and returns focus to the grid; inEditMode
			/// is cleared even when no editor is open.
			/// </summary>
			public void HideEditor()
			{
				inEditMode = false;
				if (editor == null) return;
				editorHost.BorderStyle = BorderStyle.None;
				editorHost.Controls.Clear();
				editor.Dispose();
				editor = null;
				editorHost.Visible = false;
				SetStyle(ControlStyles.Selectable, true);
				Focus();
			}

			public IFilterControl GetCurrentColumnFilter()
			{
				return columnFilterControl;
			}

			/// <summary>
			/// Creates the filter's control, places it under the column header and opens it.
			/// Example: with a data width of 500, a column from 400 to 480 and a 200 px control,
			/// only 101 px remain to the right, so the control is right-aligned at x 280.
			/// </summary>
			public void ShowColumnFilter(TreeListColumn column)
			{
				HideColumnFilter();
				
				columnFilterControl = Activator.CreateInstance(column.Filter.ControlType) as IFilterControl;
				Control c = columnFilterControl as Control;
				if (columnFilterControl == null) return;
				columnFilterControl.Initialize(this, column);
				Rectangle columnBounds = column.Bounds;
				int xPosFilterControl = columnBounds.Left - 1;
				OnColumnFilterInitialized(new ColumnFilterEventArgs(columnFilterControl, column));
				//if filtercontrol is too long compared to current datagrid width
				if (c.Width > renderContext.Data.Width - xPosFilterControl)
				{
					//we should right align this filtercontrol to datagrid width.
					xPosFilterControl = columnBounds.Right - c.Width;
				}

				filterHost.Bounds = Rectangle.FromLTRB(xPosFilterControl, columnBounds.Bottom, xPosFilterControl + c.Width, columnBounds.Bottom + c.Height);
				filterHost.Font = Font;
				filterHost.Filter = columnFilterControl;
				filterHost.Visible = true;
				c.Focus();
				inFilterMode = true;
			}

			/// <summary>
			/// Closes and disposes any open filter control and returns focus to the grid; without
			/// one, only inFilterMode is cleared.
			/// </summary>
			public void HideColumnFilter()
			{
				inFilterMode = false;
				
				if(columnFilterControl !=null)
				{
					filterHost.BorderStyle = BorderStyle.None;
					filterHost.Controls.Clear();
					Control c = columnFilterControl as Control;
					if (c != null)
						c.Dispose();
					columnFilterControl = null;
					filterHost.Visible = false;
					SetStyle(ControlStyles.Selectable, true);
					Focus();
				}
			}
			#endregion
	}
}
