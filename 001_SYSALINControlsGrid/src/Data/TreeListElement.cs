/*
 * Shared base for rows and cells, holding layout rectangles, vertical position, selection index
 * and the selection flag. Assigning IsSelected sets the flag, marks the related header elements,
 * and adds the element to or removes it from the view's SelectedElements. SetSelection changes
 * only the flag and the header marks and leaves that collection alone. Derived classes supply the
 * owning view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace SYSALIN.Controls.Grid.Data
{
	/// <summary>
	/// Base class for rows and cells. Provides basic properties and methods
	/// </summary>
	public abstract class TreeListElement
	{
		private bool isSelected = false;
		protected Rectangle bounds;
		protected Rectangle expansionBounds;
		protected int selectionIndex = 0;
		protected int positionY = 0;


		public TreeListElement()
		{
			isSelected = false;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract TreeListView TreeListView { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Rectangle Bounds
		{
			get { return bounds; }
			set
			{
				bounds = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Rectangle ExpansionBounds
		{
			get { return expansionBounds; }
			set
			{
				expansionBounds = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int SelectionIndex
		{
			get { return selectionIndex; }
			internal set
			{
				selectionIndex = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual int PositionY
		{
			get { return positionY; }
			set
			{
				positionY = value;
			}
		}

		internal bool IsHovered
		{
			get
			{
				// The check compares against the view's hovered row, and only while the view uses
				// row selection with hot tracking on.
				if (TreeListView == null || TreeListView.SelectionType != SelectionType.Row || !TreeListView.HotTracking)
					return false;
				return (this == TreeListView.HoveredRow);
			}
		}

		/// <summary>
		/// If selected, the element is painted with its selection colors. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				// Assigning the current value returns early, so the collection is never updated
				// twice.
				if (isSelected == value)
					return;
				SetSelection(value);

				if (TreeListView == null)
					return;

				// Exceptions from the collection are caught and ignored; the flag and header marks
				// set above remain.
				try
				{
					if (value)
						TreeListView.SelectedElements.Add(this);
					else
						TreeListView.SelectedElements.Remove(this);
				}

				catch { }
			}
		}

		internal void SetSelection(bool selected)
		{
			isSelected = selected;

			if (TreeListView == null)
				return;

			// A row marks its own header, while a cell marks both its column and its row header. A
			// row that is not an IHeaderElement casts to null, which SetHeaderSelection ignores.
			// Without a view, only the flag changes.
			if (this is TreeListRow)
			{
				SetHeaderSelection(this as IHeaderElement, selected);
			}
			else if (this is TreeListCell)
			{
				SetHeaderSelection((this as TreeListCell).ParentColumn, selected);
				SetHeaderSelection((this as TreeListCell).ParentRow, selected);
			}
		}

		private void SetHeaderSelection(IHeaderElement headerElement, bool value)
		{
			if (headerElement == null)
				return;

			headerElement.IsHeaderSelected = value;
		}
	}
}
