/*
 * Writes a TreeListView to a workbook in the .xls format using NPOI's HSSF model. ExportFile
 * creates the workbook and the bold and normal styles that the helpers share through fields. It
 * writes an optional bold header row 0 and a blank row 1, then the data from row 2 (or from row 0
 * without headers). The data is either nested group captions with their rows or a flat list of
 * visible rows. Outline groups and automatic column widths are applied after all rows exist, and
 * the file is written last and optionally opened. The helpers rely on fields set earlier in
 * ExportFile, so they only work inside that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using NPOI;
using NPOI.HSSF;
using NPOI.HSSF.UserModel;

using SYSALIN.Controls.Grid.Data;

using NPOI.SS;
using NPOI.SS.UserModel;

namespace SYSALIN.Controls.Grid.Export
{
    public class XLExport
    {
            #region Private Fields
        private bool showColumnHeaders = true;
        private bool openAfterExport = true;
        private bool createGroups = true;
        /// <summary>
        /// Set at the start of ExportFile and cleared at its end; WriteToFile writes this workbook.
        /// </summary>
        private HSSFWorkbook currentWorkBook;

        private IFont boldFont;
        private IFont normalFont;
        /// <summary>
        /// Styles are rebuilt for each export because NPOI styles and fonts belong to the workbook
        /// that created them.
        /// </summary>
        private ICellStyle boldStyle;
        private ICellStyle normalStyle;
        #endregion

        #region Public Properties
        public bool ShowColumnHeaders
        {
            set { showColumnHeaders = value; }
            get { return showColumnHeaders; }
        }

        public bool OpenAfterExport
        {
            set { openAfterExport = value; }
            get { return openAfterExport; }
        }

        public bool CreateGroups
        {
            set { createGroups = value; }
            get { return createGroups; }
        }
        #endregion

        #region Structures
        /// <summary>
        /// Zero-based, inclusive sheet row indexes of one group's rows, later passed to
        /// ISheet.GroupRow.
        /// </summary>
        private struct RowRange
        {
            public int FromRowIndex;
            public int ToRowIndex;

            public RowRange(int fromIndex, int toIndex)
            {
                FromRowIndex = fromIndex;
                ToRowIndex = toIndex;
            }
        }
        #endregion

        #region Public Methods
        public void ExportFile(TreeListView tree, string filePath, string sheetName)
        {
            currentWorkBook = new HSSFWorkbook(); 
            ISheet sheet = currentWorkBook.CreateSheet(sheetName);

            boldFont = currentWorkBook.CreateFont();
            boldFont.IsBold = true;
            normalFont = currentWorkBook.CreateFont();
            normalFont.IsBold = false;

            boldStyle = currentWorkBook.CreateCellStyle();
            boldStyle.SetFont(boldFont);
            normalStyle = currentWorkBook.CreateCellStyle();
            normalStyle.SetFont(normalFont);

            if (ShowColumnHeaders)
                ColumnsToExcel(tree, sheet);
            List<RowRange> groupRowRanges = new List<RowRange>();
            // Rows 0 and 1 hold the headers and the blank spacer, so data starts at 2; every row
            // written advances indexRow.
            int indexRow = ShowColumnHeaders ? 2 : 0;
            TreeToExcel(tree, sheet, ref indexRow, groupRowRanges);
            GroupRows(sheet, groupRowRanges);
            SetColumnWidths(tree.Columns.SortedColumns, sheet);

            // The workbook field is cleared only after a successful write; an exception here
            // leaves it set until the next export replaces it.
            WriteToFile(filePath);

            // clear
            currentWorkBook = null;
        }

        #endregion

        #region Private Methods
        private void GroupRows(ISheet sheet, List<RowRange> groupRowRanges)
        {
            // When CreateGroups is off, TreeToExcel writes rows flat and collects no ranges, so
            // there is nothing to outline.
            if (!CreateGroups)
                return;

            foreach(RowRange rowRange in groupRowRanges)
            {
                sheet.GroupRow(rowRange.FromRowIndex, rowRange.ToRowIndex);
            }
        }

        private void SetColumnWidths(TreeListColumn[] columns, ISheet sheet)
        {
            int indexColumn = 0;
            foreach (TreeListColumn column in columns)
            {
                // Visible and grouping columns count, so the index lines up with the cells written,
                // which skip hidden columns but hold every grouping column.
                if(column.Visible || column.Grouped)
                    sheet.AutoSizeColumn(indexColumn++);
            }
        }

        /// <summary>
        /// Header order is grouping columns first, then visible non-grouped columns in sorted
        /// order, the same order AddCellsForRow fills. For example, one grouping column G and
        /// visible columns A and B give headers G, A, B in cells 0 to 2.
        /// </summary>
        private void ColumnsToExcel(TreeListView treeView, ISheet sheet)
        {
            IRow headers = sheet.CreateRow(0);
            List<TreeListColumn> columns = new List<TreeListColumn>();

            if (treeView.GroupingColumns != null)
            {
                foreach (TreeListColumn column in treeView.GroupingColumns)
                {
                    columns.Add(column);
                }
            }

            foreach (TreeListColumn column in treeView.Columns.SortedColumns)
            {
                if (column.Visible && column.Grouped == false)
                {
                    columns.Add(column);
                }
            }

            int columnCount = 0;
            foreach (TreeListColumn column in columns)
            {
                ICell cell  = headers.CreateCell(columnCount++);
                cell.SetCellValue(column.Text);
                cell.CellStyle = boldStyle;
            }
            
            // Creates the empty spacer row 1 that the starting index of 2 in ExportFile skips.
            sheet.CreateRow(1); //blank row
        }

        private void WriteToFile(string filePath)
        {
            FileStream outStream = null;
            // FileMode.Create replaces any existing file; the stream is closed before the path is
            // handed to Process.Start.
            using (outStream = new FileStream(filePath, FileMode.Create))
            {
                currentWorkBook.Write(outStream);
            }

            if (!OpenAfterExport)
                return;

            Process.Start(filePath);
        }

        private void TreeToExcel(TreeListView treeView, ISheet sheet, ref int indexRow, List<RowRange> groupRowRangeList)
        {
            TreeListColumn[] columns = treeView.Columns.SortedColumns;
            // Group layout is used only when the view has groups and CreateGroups is on; otherwise
            // every visible row in Rows is written flat, with grouping values in the leading
            // columns.
            if (treeView.Groups.Count > 0 && CreateGroups) //group formatted
            {
                foreach (TreeListGroup group  in treeView.Groups)
                {
                    AddGroup(sheet, ref indexRow, group, groupRowRangeList, treeView);
                }
            }
            else //not grouped
            {
                foreach (TreeListRow row in treeView.Rows)
                {
                    if (row.Visible)
                    {
                        AddCellsForRow(sheet, ref indexRow, row, treeView);
                    }
                }
            }
        }

        private void AddGroup(ISheet sheet, ref int indexRow, TreeListGroup group, List<RowRange> groupRowRangeList, TreeListView treeView)
        {
            // The caption row holds the group's value in the column matching its Level, so a
            // level-0 caption goes in column 0 and a level-1 caption in column 1.
            IRow excelRow = sheet.CreateRow(indexRow++);
            ICell cell = excelRow.CreateCell(group.Level);
            cell.SetCellValue(group.Value.ToString());

            cell.CellStyle = boldStyle;

            int visibleChildCount = 0;
            // Counts only the group's own visible rows, not those of child groups; the count is
            // taken before any rows are written.
            GetVisibleChildCount(group.Rows, ref visibleChildCount);
            // Captured after the caption row, so the outline range excludes the caption itself.
            int firstRowIndex = indexRow;
            if(group.Children.Count > 0)
            {
                // Child groups are written depth-first before this group's rows, so their captions
                // and rows fall inside this group's range too.
                foreach (TreeListGroup childGroup in group.Children)
                {
                    AddGroup(sheet, ref indexRow, childGroup, groupRowRangeList, treeView);
                }
            }
            // The range starts at the first row after the caption and ends at the last of the
            // group's own visible rows, which follow the rows of its child groups. For example,
            // with the caption at row 2, no child groups and 3 visible rows, rows 3 to 5 are
            // outlined. With no rows at all the range ends before it starts.
            groupRowRangeList.Add(new RowRange(firstRowIndex, indexRow + visibleChildCount - 1));
            foreach (TreeListRow row in group.Rows)
            {
                if (row.Visible)
                {
                    AddCellsForRow(sheet, ref indexRow, row, treeView);
                }
            }
        }


        private void AddCellsForRow(ISheet sheet, ref int indexRow, TreeListRow row, TreeListView treeView)
        {
            IRow excelRow = sheet.CreateRow(indexRow++);
            int columnCount = 0;

            if(treeView.GroupingColumns != null)
            {
                // Data cells start to the right of the grouping columns, lining up with the header
                // row. Rows written flat carry their grouping values there, as no group caption
                // shows them.
                columnCount = treeView.GroupingColumns.Count;
                if (!(treeView.Groups.Count > 0 && CreateGroups))
                {
                    for (int i = 0; i < columnCount; i++)
                    {
                        ICell cell = excelRow.CreateCell(i);
                        object cellValue = row.GetCell(treeView.GroupingColumns[i].Index).Value;
                        cell.SetCellValue(cellValue == null ? string.Empty : cellValue.ToString());
                        cell.CellStyle = normalStyle;
                    }
                }
            }

            foreach (TreeListColumn column in treeView.Columns.SortedColumns)
            {
                if (column.Visible && column.Grouped == false)
                {
                    ICell cell = excelRow.CreateCell(columnCount++);
                    // Cells are read by the column's Index, while placement follows sorted order;
                    // null values become empty strings and others use ToString.
                    object cellValue = row.GetCell(column.Index).Value;
                    cell.SetCellValue(cellValue == null ? string.Empty : cellValue.ToString());
                    cell.CellStyle = normalStyle;
                }
            }
        }

        /// <summary>
        /// Adds to the value passed in rather than resetting it, so the caller must start it at
        /// zero.
        /// </summary>
        private void GetVisibleChildCount(TreeListRowCollection treeListRowCollection, ref int childCount)
        {
            foreach (TreeListRow row in treeListRowCollection)
            {
                if (row.Visible)
                    childCount = childCount + 1;
            }
        }

        #endregion

    }
}
