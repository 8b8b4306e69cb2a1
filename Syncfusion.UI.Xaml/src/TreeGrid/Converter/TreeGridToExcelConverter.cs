/*
 * Writes the nodes of an SfTreeGrid into an XlsIO worksheet. The public ExportToExcel overloads
 * pick or create a workbook and sheet, and all of them lead into ExportToExcelWorksheet. That
 * method resets the shared cursors from the options, measures the tree depth and builds styles
 * through the exporting handler. It then fixes the exported column list and writes indent column
 * widths, header rows, node rows and finally data column widths, in that order. The fields
 * excelRowIndex and excelColumnIndex form a write cursor that each step advances, and maxlevel
 * shifts every data column right by the number of indent columns.
 */
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Exports the Excel from <see cref="SfTreeGrid"/> with specified exporting options.
    /// </summary>
    public class TreeGridToExcelConverter
    {
        /// <summary>
        /// Row cursor for the next write. Every worksheet export replaces its starting value with
        /// ExcelStartRowIndex. Header writing leaves it on the header row, and each node row is
        /// written after pre-incrementing it.
        /// </summary>
        private int excelRowIndex = 1;
        protected int ExcelRowIndex
        {
            get
            {
                return excelRowIndex;
            }
            set
            {
                excelRowIndex = value;
            }
        }

        /// <summary>
        /// Column cursor. It is reset to ExcelStartColumnIndex per export. For each node row it is
        /// moved to the first data column, and ExportCellToExcel advances it once per cell.
        /// </summary>
        private int excelColumnIndex = 0;

        protected int ExcelColumnIndex
        {
            get { return this.excelColumnIndex; }
            set { this.excelColumnIndex = value; }
        }

        /// <summary>
        /// Number of indent columns placed left of the data. It is 0 unless AllowIndentColumn is
        /// set, in which case it is the depth GetMaxLevel finds. Headers, cells, widths and stacked
        /// headers are all offset by it.
        /// </summary>
        private int maxlevel = 0;

        /// <summary>
        /// Set from the tree grid view before any row is written; GetCellValue returns null while
        /// it is null.
        /// </summary>
        protected IPropertyAccessProvider PropertyAccessProvider;

        /// <summary>
        /// Excel number format per column mapping name, filled on a column's first cell and reused
        /// for its later cells; it is not cleared between exports made with the same instance.
        /// </summary>
        protected Dictionary<string, string> ColumnFormat = new Dictionary<string, string>();

        /// <summary>
        /// Exports the <see cref="SfTreeGrid"/> to Excel.
        /// </summary>
        /// <param name="treeGrid"> <see cref="SfTreeGrid"/>.</param>
        /// <param name="excelExportingOptions"> <see cref="TreeGridExcelExportingOptions"/> to control the Excel exporting options.</param>
        /// <returns>Returns the <see cref="Syncfusion.XlsIO.ExcelEngine"/>.</returns>
        public virtual Syncfusion.XlsIO.ExcelEngine ExportToExcel(SfTreeGrid treeGrid, TreeGridExcelExportingOptions excelExportingOptions)
        {
            // Load the TreeGrid  Data in Excel file.
            ExcelEngine excelEngine = new ExcelEngine();
            // The returned engine owns this workbook, so the caller keeps it alive while saving
            // and disposes it afterwards.
            var workbook = excelEngine.Excel.Workbooks.Create();
            workbook.Version = excelExportingOptions.ExcelVersion;
            ExportToExcel(treeGrid, workbook, excelExportingOptions);
            return excelEngine;
        }

        /// <summary>
        /// Exports the <see cref="SfTreeGrid"/> to Excel.
        /// </summary>
        /// <param name="treeGrid"> <see cref="SfTreeGrid"/>.</param>
        /// <param name="workbook"><see cref="Syncfusion.XlsIO.IWorkbook"/>.</param>
        /// <param name="excelExportingOptions"> <see cref="TreeGridExcelExportingOptions"/> to control the Excel export options.</param>
        public virtual void ExportToExcel(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorkbook workbook, TreeGridExcelExportingOptions excelExportingOptions)
        {
            // A workbook without sheets gets one so that index 0 exists; the export always targets
            // the first worksheet, whatever other sheets the workbook holds.
            if (workbook.Worksheets.Count == 0)
            {
                workbook.Worksheets.Create();
            }
            ExportToExcelWorksheet(treeGrid, workbook.Worksheets[0], excelExportingOptions);
        }

        /// <summary>
        /// Exports the <see cref="SfTreeGrid"/> to <see cref="Syncfusion.XlsIO.IWorksheet"/>.
        /// </summary>
        /// <param name="treeGrid"> <see cref="SfTreeGrid"/>.</param>
        /// <param name="sheet"><see cref="Syncfusion.XlsIO.IWorksheet"/>.</param>
        /// <param name="excelExportingOptions"> <see cref="TreeGridExcelExportingOptions"/> to control the Excel exporting options.</param>
        public virtual void ExportToExcel(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            ExportToExcelWorksheet(treeGrid, sheet, excelExportingOptions);
        }

        /// <summary>
        /// Walks the whole tree depth-first, loading children on the way, and raises maxlevel to
        /// Level + 1 for every node that has children; leaves never raise it. Example: a parent at
        /// level 2 with one child makes maxlevel at least 3. The value only grows, so callers reset
        /// it to 0 first.
        /// </summary>
        protected void GetMaxLevel(TreeNodes nodes, ref int maxlevel)
        {
            foreach (var node in nodes)
            {
                if (node.HasChildNodes)
                {
                    node.PopulateChildNodes();
                    if (maxlevel < node.Level + 1)
                        maxlevel = node.Level + 1;
                    GetMaxLevel(node.ChildNodes, ref maxlevel);
                }
            }
        }

        /// <summary>
        /// The steps below depend on their order: maxlevel must be known before any column is laid
        /// out, and SetColumnWidth runs last so its widths replace the fixed indent width on the
        /// column shared with the first data column.
        /// </summary>
        protected virtual void ExportToExcelWorksheet(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            // Tells Excel the outline summary row sits above its group, which matches parent node
            // rows being written before their children.
            sheet.PageSetup.IsSummaryRowBelow = false;
            sheet.IsGridLinesVisible = excelExportingOptions.IsGridLinesVisible;
            // Without a view there are no nodes to write; gridline visibility has still been
            // applied.
            if (treeGrid.View == null)
                return;

            this.PropertyAccessProvider = treeGrid.View.GetPropertyAccessProvider();
            excelRowIndex = excelExportingOptions.ExcelStartRowIndex;
            excelColumnIndex = excelExportingOptions.ExcelStartColumnIndex;
            var nodes = treeGrid.View.Nodes.RootNodes;
            // Reset so that a reused converter carries no depth from an earlier export; with
            // indenting off it stays 0 and no indent columns are reserved.
            maxlevel = 0;
            if (excelExportingOptions.AllowIndentColumn)
                GetMaxLevel(nodes, ref maxlevel);
            this.InitializeCellStyle(treeGrid, sheet, excelExportingOptions);

            // Replaces any Columns list on the options with the grid's mapping names in grid
            // order, minus ExcludeColumns; headers, cells and widths all iterate this list.
            excelExportingOptions.Columns = treeGrid.Columns.Where(column => !excelExportingOptions.ExcludeColumns.Contains(column.MappingName)).Select(column => column.MappingName).ToList();

            // If every column is excluded the export stops here, after the styles were already
            // created, and the sheet gets no headers or rows.
            if (excelExportingOptions.Columns.Count <= 0)
                return;

            this.ExportIndentColumn(sheet, excelExportingOptions);
            this.ExportHeadersToExcel(treeGrid, sheet, excelExportingOptions);
            this.ExportNodesToExcel(treeGrid, nodes, sheet, excelExportingOptions);
            this.SetColumnWidth(treeGrid, sheet, excelExportingOptions);

        }



        /// <summary>
        /// Writes nodes in pre-order, each parent row before its descendants. With
        /// AllowOutliningGroups, the rows of a node's descendants become one Excel row group. That
        /// group is collapsed when the node is collapsed in the grid or the mode is CollapseAll,
        /// and never collapsed under ExpandAll.
        /// </summary>
        protected virtual void ExportNodesToExcel(SfTreeGrid treeGrid, TreeNodes nodes, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                // Children are loaded before the node row is written, so HasChildNodes and
                // ChildNodes below reflect the full subtree.
                if (node.HasChildNodes)
                    node.PopulateChildNodes();
                this.ExportNodeToExcel(treeGrid, node, sheet, excelExportingOptions);
                if (node.HasChildNodes)
                {
                    // First descendant row; after the recursive call, excelRowIndex is the last
                    // descendant row. Example: a parent on row 5 with three leaf children writes
                    // them on rows 6 to 8, and those rows are grouped.
                    var nodeStartRowindex = excelRowIndex + 1;
                    this.ExportNodesToExcel(treeGrid, node.ChildNodes, sheet, excelExportingOptions);
                    if (excelExportingOptions.AllowOutliningGroups)
                    {
                        // Skipped when the recursion wrote no rows, which would give an inverted
                        // range; grouping by rows needs only column 1 because it acts on whole
                        // rows.
                        if (excelRowIndex >= nodeStartRowindex)
                            sheet.Range[nodeStartRowindex, 1, excelRowIndex, 1].Group(ExcelGroupBy.ByRows);
                        if (excelExportingOptions.NodeExpandMode != NodeExpandMode.ExpandAll)
                        {
                            if (!node.IsExpanded || excelExportingOptions.NodeExpandMode == NodeExpandMode.CollapseAll)
                                sheet.Range[nodeStartRowindex, 1, excelRowIndex, 1].CollapseGroup(ExcelGroupBy.ByRows);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advances the row cursor and moves the column cursor past the indent columns, then styles
        /// the row and writes each exported column from left to right.
        /// </summary>
        protected void ExportNodeToExcel(SfTreeGrid treeGrid, TreeNode node, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            excelRowIndex++;
            this.ExcelColumnIndex = excelExportingOptions.ExcelStartColumnIndex + maxlevel;
            var columns = excelExportingOptions.Columns;
            this.ExportRecordStyleToExcel(node, columns, sheet, excelExportingOptions);
            foreach (var column in columns)
            {
                // The range is taken at the current cursor before ExportCellToExcel advances it,
                // so cells land on consecutive columns starting at ExcelStartColumnIndex +
                // maxlevel.
                var range = sheet.MigrantRange[this.ExcelRowIndex, this.ExcelColumnIndex];
                ExportCellToExcel(treeGrid, node, column, sheet, range, excelExportingOptions);
            }
            if (excelExportingOptions.AllowIndentColumn)
            {
                // Merges the indent cells from the node's level through the first data column, so
                // deeper nodes start further right. Example: start column 1, maxlevel 2, level 1
                // merges columns 2 to 3, and column 3 is the first data cell.
                sheet.MigrantRange[ExcelRowIndex, excelExportingOptions.ExcelStartColumnIndex + node.Level, ExcelRowIndex, excelExportingOptions.ExcelStartColumnIndex + maxlevel].Merge();
                // The leading indent cells are merged separately; at level 0 or 1 that span would
                // be empty or a single cell, so it is skipped.
                if (node.Level > 1)
                    sheet.MigrantRange[ExcelRowIndex, excelExportingOptions.ExcelStartColumnIndex, ExcelRowIndex, excelExportingOptions.ExcelStartColumnIndex + node.Level - 1].Merge();
            }
            sheet.SetRowHeight(this.ExcelRowIndex, excelExportingOptions.DefaultRowHeight);
        }

        /// <summary>
        /// Reads the raw or formatted value according to the export mode, and lets
        /// CellsExportingEventHandler replace the value or mode or take over the cell. It then
        /// writes by column type: dates and numbers as typed values with a cached number format,
        /// hyperlinks as links, and anything else as a plain value.
        /// </summary>
        protected void ExportCellToExcel(SfTreeGrid treeGrid, TreeNode node, string columnName, Syncfusion.XlsIO.IWorksheet sheet, Syncfusion.XlsIO.IRange excelrange, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var column = treeGrid.Columns[columnName];
            // Advanced first because the caller already resolved the target range; a handled cell
            // still uses up its column.
            excelColumnIndex++;
            var cellsExportingEventHandler = excelExportingOptions.CellsExportingEventHandler;
            var exportMode = excelExportingOptions.TreeGridExportMode;
            var cellValue = this.GetCellValue(column, node.Item, exportMode);
            if (cellsExportingEventHandler != null)
            {
                var eventArgs = new TreeGridCellExcelExportingEventArgs(excelrange, TreeGridCellType.RecordCell, cellValue, node.Item, column.MappingName, treeGrid, excelExportingOptions.TreeGridExportMode);
                cellsExportingEventHandler.Invoke(treeGrid, eventArgs);
                // When the handler marks the cell handled, nothing is written here and the cell is
                // left to the handler.
                if (eventArgs.Handled)
                    return;
                exportMode = eventArgs.ExportMode;
                cellValue = eventArgs.CellValue;
            }

            // Text mode writes the formatted string for every column type except hyperlinks, which
            // still get a link.
            if (exportMode == TreeGridExportMode.Text && !(column is TreeGridHyperlinkColumn))
            {
                excelrange.Text = cellValue != null ? cellValue.ToString() : string.Empty;
                return;
            }
            if (column is TreeGridDateTimeColumn)
            {
                if (cellValue != null)
                {
                    // MigrantRange is the worksheet's single reusable range, so it is pointed at
                    // this cell's row and column before its value is set.
                    excelrange.Worksheet.MigrantRange.ResetRowColumn(excelrange.Row, excelrange.Column);
                    DateTime dateTime;
                    // When the string does not parse as a DateTime no value is written, but the
                    // column's number format is still applied.
                    if (DateTime.TryParse(cellValue.ToString(), out dateTime))
                        excelrange.Worksheet.MigrantRange.SetValue(dateTime);
                    this.ExportNumberFormatToExcel(excelrange, column, dateTime);
                }
            }
            else if (column is TreeGridCurrencyColumn || column is TreeGridPercentColumn || column is TreeGridNumericColumn)
            {
                excelrange.Worksheet.MigrantRange.ResetRowColumn(excelrange.Row, excelrange.Column);
                if (cellValue != null)
                {
                    // A NaN value becomes an empty cell rather than the text NaN.
                    if (cellValue.ToString() == "NaN")
                        excelrange.Value = string.Empty;
                    else
                        excelrange.Worksheet.MigrantRange.Value = cellValue.ToString();
                }
                else
                    excelrange.Value = string.Empty;
                this.ExportNumberFormatToExcel(excelrange, column, cellValue);
            }
            else if (column is TreeGridMaskColumn)
            {
                excelrange.Worksheet.MigrantRange.ResetRowColumn(excelrange.Row, excelrange.Column);
                excelrange.Worksheet.MigrantRange.Value = cellValue != null ? cellValue.ToString() : string.Empty;
                this.ExportNumberFormatToExcel(excelrange, column, cellValue);
            }
            else if (column is TreeGridHyperlinkColumn)
            {
                if (!excelExportingOptions.CanExportHyperLink)
                {
                    excelrange.Text = cellValue != null ? cellValue.ToString() : string.Empty;
                    return;
                }
                var hyperLink = excelrange.Worksheet.HyperLinks.Add(excelrange);
                hyperLink.Type = ExcelHyperLinkType.Url;
                // When the display and value bindings use different paths, the link shows the
                // formatted display text and points at the value read through the property access
                // provider. Otherwise one value serves as both text and address.
                if ((column.DisplayBinding as System.Windows.Data.Binding).Path != (column.ValueBinding as System.Windows.Data.Binding).Path)
                {
                    var textValue = GetCellValue(column, node.Item, TreeGridExportMode.Text);
                    hyperLink.TextToDisplay = textValue != null ? textValue.ToString() : string.Empty;
                    var hyperLinkValue = this.PropertyAccessProvider.GetValue(node.Item, column.MappingName, true);
                    if (hyperLinkValue != null)
                        hyperLink.Address = hyperLinkValue.ToString();
                }
                else
                {
                    hyperLink.TextToDisplay = cellValue != null ? cellValue.ToString() : string.Empty;
                    hyperLink.Address = cellValue != null ? cellValue.ToString() : string.Empty;
                }
            }
            else
            {
                excelrange.Worksheet.MigrantRange.ResetRowColumn(excelrange.Row, excelrange.Column);
                excelrange.Worksheet.MigrantRange.Value = cellValue != null ? cellValue.ToString() : string.Empty;
            }

        }

        /// <summary>
        /// Sets a fixed width of 20 pixels on maxlevel + 1 columns starting at
        /// ExcelStartColumnIndex. The last of these is also the first data column, and
        /// SetColumnWidth later overwrites its width. With maxlevel 0, only that one column is
        /// touched.
        /// </summary>
        protected virtual void ExportIndentColumn(Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var startColumn = excelExportingOptions.ExcelStartColumnIndex;
            var endColumn = startColumn + maxlevel;
            for (int i = startColumn; i <= endColumn; i++)
            {
                sheet.SetColumnWidthInPixels(i, 20);
            }
        }

        /// <summary>
        /// Sizes each exported column at its position after the indent columns. It uses the grid
        /// column's ActualWidth when ExportColumnWidth is on and the width is a number, and
        /// DefaultColumnWidth otherwise. Both are truncated to whole pixels, so 80.7 becomes 80.
        /// </summary>
        protected virtual void SetColumnWidth(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var columnindex = excelExportingOptions.ExcelStartColumnIndex;

            foreach (string column in excelExportingOptions.Columns)
            {
                if (excelExportingOptions.ExportColumnWidth && !double.IsNaN(treeGrid.Columns[column].ActualWidth))
                {
                    int width = (int)treeGrid.Columns[column].ActualWidth;
                    sheet.SetColumnWidthInPixels(columnindex + maxlevel, width);
                }
                else
                {
                    int defaultColumnWidth = (int)excelExportingOptions.DefaultColumnWidth;
                    sheet.SetColumnWidthInPixels(columnindex + maxlevel, defaultColumnWidth);
                }
                columnindex++;
            }
        }

        /// <summary>
        /// Builds or reuses the three workbook styles before any row is written and stores them on
        /// the options, where the header, stacked header and record writers read them; a null style
        /// leaves those cells with their default look.
        /// </summary>
        protected virtual void InitializeCellStyle(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            excelExportingOptions.HeaderCellStyle = this.RaiseExportingHandler(treeGrid, sheet, excelExportingOptions, TreeGridCellType.HeaderCell);
            excelExportingOptions.StackedHeaderCellStyle = this.RaiseExportingHandler(treeGrid, sheet, excelExportingOptions, TreeGridCellType.StackedHeaderCell);
            excelExportingOptions.RecordCellStyle = this.RaiseExportingHandler(treeGrid, sheet, excelExportingOptions, TreeGridCellType.RecordCell);
        }

        /// <summary>
        /// The first cell of a column converts the grid column's format once; later cells with the
        /// same mapping name reuse the cached string.
        /// </summary>
        protected virtual void ExportNumberFormatToExcel(Syncfusion.XlsIO.IRange excelrange, TreeGridColumn treeGridColumn, object cellValue)
        {
            if (this.ColumnFormat.ContainsKey(treeGridColumn.MappingName))
                excelrange.CellStyle.NumberFormat = this.ColumnFormat[treeGridColumn.MappingName];
            else
            {
                excelrange.CellStyle.NumberFormat = GridFormatConversionHelper.ConvertNumberFormatToExcel(treeGridColumn);
                this.ColumnFormat.Add(treeGridColumn.MappingName, excelrange.CellStyle.NumberFormat);
            }
        }

        /// <summary>
        /// Writes one stacked header row. Each stacked column's child column indexes are filtered
        /// against overlaps and against the row above, then split into runs of consecutive indexes.
        /// Each run becomes one merged, centered cell that spans upward as many rows as the helper
        /// reports, and the row cursor moves down once after the whole row.
        /// </summary>
        protected virtual void ExportStackedHeaderToExcel(SfTreeGrid grid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions exportingOptions, StackedHeaderRow stackedHeaderRow)
        {
            int columnIndex = exportingOptions.ExcelStartColumnIndex + this.maxlevel;

            TreeGridCellExcelExportingEventHandler cellsExportingEventHandler = exportingOptions.CellsExportingEventHandler;
            foreach (StackedColumn stackedColumn in stackedHeaderRow.StackedColumns)
            {
                var index = stackedHeaderRow.StackedColumns.IndexOf(stackedColumn);
                var rowIndex = grid.StackedHeaderRows.IndexOf(stackedHeaderRow);
                // Indexes of the grid columns covered by this stacked column, sorted next so that
                // consecutive runs can be found.
                List<int> childSequence = Syncfusion.UI.Xaml.Grid.Helpers.StackedHeadersHelper.GetChildSequence(grid, stackedColumn, rowIndex);
                childSequence.Sort();
                childSequence = childSequence.Except(Syncfusion.UI.Xaml.Grid.Helpers.StackedHeadersHelper.IntersectedChildColumn(grid, childSequence, stackedHeaderRow, stackedColumn)).ToList();
                // Reads grid.StackedHeaderRows at rowIndex - 1, so this filter runs
                // only when that index is 0 or more.
                if (rowIndex - 1 >= 0)
                {
                    List<int> columnIndexList = Syncfusion.UI.Xaml.Grid.Helpers.StackedHeadersHelper.CheckChildSequence(grid, childSequence, grid.StackedHeaderRows[rowIndex - 1], stackedColumn);
                    childSequence = columnIndexList.Intersect(childSequence).ToList();
                }
                // Groups the sorted indexes into consecutive runs. Each number is keyed by the
                // last value of the unbroken sequence that starts at it, and all members of one
                // run share that key. Example: 1,2,3,5,6 gives keys 3,3,3,6,6, so the runs are 1-3
                // and 5-6.
                foreach (IOrderedEnumerable<int> seqGroup in childSequence.GroupBy(num => childSequence.Where(candidate => candidate >= num).OrderBy(candidate => candidate).TakeWhile((candidate, position) => candidate == num + position).Last()).Select(seq => seq.OrderBy(num => num)))
                {
                    List<int> columnIndexes = seqGroup.ToList();
                    // Both bounds are moved into the same column space as columnIndex by adding
                    // the scroll column offset and the indent columns.
                    int right = columnIndexes.Max() + TreeGridIndexResolver.ResolveToScrollColumnIndex(grid, 0) + this.maxlevel;
                    int left = columnIndexes.Min() + TreeGridIndexResolver.ResolveToScrollColumnIndex(grid, 0) + this.maxlevel;

                    //Here "left + exportingOptions.ExcelStartColumnIndex" will be (left - maxlevel)+ excelstartcolumnindex + this.maxlevel
                    int definedLeft = (ExcelColumnIndex == 0 ? (left + 1 < columnIndex ? columnIndex : left + 1) : left + columnIndex);

                    //Here right + exportingOptions.ExcelStartColumnIndex will be (right - maxlevel)+ excelstartcolumnindex + this.maxlevel
                    int definedright = ExcelColumnIndex == 0 ? right + 1 : right + columnIndex;

                    // When a row header is shown, both bounds shift one column left, and the left
                    // bound never drops below the first data column.
                    if(grid.ShowRowHeader)
                    {
                        definedLeft = (definedLeft - 1) >= columnIndex ? (definedLeft -1) : columnIndex;
                        definedright--;
                    }

                    //Removed columns from stacked header
                    if (exportingOptions.ExcludeColumns.Count > 0)
                    {
                        int excludeCount = 0;
                        var columnIndexToExclude = exportingOptions.ExcludeColumns.Select(col => grid.Columns.IndexOf(grid.Columns[col]) + TreeGridIndexResolver.ResolveToScrollColumnIndex(grid, 0) + this.maxlevel);

                        // Excluded columns left of this run shift both bounds left by their count,
                        // clamped to the first data column. Excluded columns inside the run, from
                        // left up to right - 1, only pull the right bound in.
                        if (definedLeft > columnIndex)
                        {
                            //For reduce count in Left Index
                            excludeCount = columnIndexToExclude.Count(excludeIndex => Enumerable.Range(0, left).Contains(excludeIndex));
                            //It reduces the count from the Index Count
                            definedLeft = ((definedLeft - excludeCount) < columnIndex) ? columnIndex : definedLeft - excludeCount;
                            definedright = ((definedright - excludeCount) < columnIndex) ? columnIndex : definedright - excludeCount;
                        }
                        excludeCount = columnIndexToExclude.Count(excludeIndex => Enumerable.Range(left, right - left).Contains(excludeIndex));
                        definedright -= excludeCount;
                    }

                    // A run whose columns were all excluded ends with left past right, and it is
                    // not written.
                    if (definedLeft <= definedright)
                    {
                        int heightIncrementationCount = Syncfusion.UI.Xaml.Grid.Helpers.StackedHeadersHelper.GetHeightIncrementationLimit(grid, new CoveredCellInfo(left - this.maxlevel, right - this.maxlevel, 0, 0), exportingOptions.ExcelStartRowIndex - 1);
                        // If the start cell lies inside a merge, its merge area is taken so that
                        // the new range begins at that area's first column.
                        var definedRange = sheet[excelRowIndex, (index == 0 ? definedLeft - 2 * this.maxlevel : definedLeft - this.maxlevel)];
                        definedRange = definedRange.IsMerged ? definedRange.MergeArea : definedRange;
                        // Extends heightIncrementationCount rows above the current row, as the
                        // helper reports, and ends on the current row.
                        var range = sheet[excelRowIndex - heightIncrementationCount, definedRange.Column, excelRowIndex, definedright - this.maxlevel];
                        range.Merge();
                        range.VerticalAlignment = ExcelVAlign.VAlignCenter;
                        range.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                        this.ExportRowStyle(range, exportingOptions.StackedHeaderCellStyle);
                        // The style is applied before the event. A handler that marks the cell
                        // handled, or supplies a null value, leaves the merged cell without text.
                        if (cellsExportingEventHandler != null)
                        {
                            var eventArgs = new TreeGridCellExcelExportingEventArgs(range, TreeGridCellType.StackedHeaderCell, stackedColumn.HeaderText, null, string.Empty, grid, exportingOptions.TreeGridExportMode);
                            cellsExportingEventHandler(grid, eventArgs);
                            if (!eventArgs.Handled && eventArgs.CellValue != null)
                                range.Text = eventArgs.CellValue.ToString();
                        }
                        else
                            range.Text = stackedColumn.HeaderText;
                    }
                }
            }
            // One row per stacked header row, so the column header row lands below all of them.
            excelRowIndex++;
        }

        internal void ExportStackedHeaderToExcel(SfTreeGrid grid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions exportingOptions)
        {
            foreach (StackedHeaderRow stackedHeaderRow in grid.StackedHeaderRows)
            {
                this.ExportStackedHeaderToExcel(grid, sheet, exportingOptions, stackedHeaderRow);
            }
        }

        /// <summary>
        /// Writes the column header row at the current cursor without advancing it;
        /// ExportNodeToExcel's pre-increment puts the first node below it. When stacked headers are
        /// exported, they are written first and push this row down.
        /// </summary>
        protected virtual void ExportHeadersToExcel(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {

            int columnIndex = excelExportingOptions.ExcelStartColumnIndex + this.maxlevel;
            var columns = excelExportingOptions.Columns;

            if (excelExportingOptions.ExportStackedHeaders && treeGrid.StackedHeaderRows.Count > 0)
                this.ExportStackedHeaderToExcel(treeGrid, sheet, excelExportingOptions);
            else
                excelExportingOptions.ExcelStartRowIndex += treeGrid.StackedHeaderRows.Count;

            // The header style covers exactly the exported columns, from the first data column to
            // the last.
            var range = sheet[excelRowIndex, columnIndex, excelRowIndex, columnIndex + (columns.Count() > 0 ? columns.Count() - 1 : 0)];
            this.ExportRowStyle(range, excelExportingOptions.HeaderCellStyle);
            TreeGridCellExcelExportingEventHandler cellsExportingEventHandler = excelExportingOptions.CellsExportingEventHandler;
            foreach (var column in columns)
            {
                var gridColumn = treeGrid.Columns[column];
                var excelrange = sheet.MigrantRange[excelRowIndex, columnIndex];
                // Falls back to the mapping name when no header text is set.
                var text = gridColumn.HeaderText ?? gridColumn.MappingName;
                excelrange.VerticalAlignment = ExcelVAlign.VAlignCenter;
                excelrange.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                if (cellsExportingEventHandler != null)
                {
                    var eventArgs = new TreeGridCellExcelExportingEventArgs(excelrange, TreeGridCellType.HeaderCell, text, null, text, treeGrid, excelExportingOptions.TreeGridExportMode);
                    cellsExportingEventHandler.Invoke(treeGrid, eventArgs);
                    // Unlike record cells, a handled header still receives its original text; an
                    // unhandled one takes the handler's value.
                    if (!eventArgs.Handled)
                        excelrange.Text = eventArgs.CellValue.ToString();
                    else
                        excelrange.Text = text.ToString();
                }
                else
                    excelrange.Text = text.ToString();
                columnIndex++;
            }
            // Here excelColumnIndex still equals ExcelStartColumnIndex, so this merges the indent
            // header cells with the first header cell. Example: start column 1 and maxlevel 2
            // merge columns 1 to 3.
            sheet.MigrantRange[excelRowIndex, excelColumnIndex, excelRowIndex, excelColumnIndex + maxlevel].Merge();
            sheet.SetRowHeight(this.excelRowIndex, excelExportingOptions.DefaultRowHeight);
        }

        /// <summary>
        /// Text mode reads the formatted value and any other mode reads the raw value; both return
        /// null when no provider has been set.
        /// </summary>
        internal virtual object GetCellValue(TreeGridColumn gridColumn, object record, TreeGridExportMode exportMode)
        {
            object value = null;
            if (this.PropertyAccessProvider != null)
            {
                if (exportMode == TreeGridExportMode.Text)
                    value = this.PropertyAccessProvider.GetFormattedValue(record, gridColumn.MappingName);
                else
                    value = this.PropertyAccessProvider.GetValue(record, gridColumn.MappingName);
            }
            return value;
        }

        /// <summary>
        /// Styles the node's row from its first visible cell to its last data column; with
        /// indenting on, the indent cells left of the node's level stay unstyled. ExcelColumnIndex
        /// must already point at the first data column when this runs.
        /// </summary>
        private void ExportRecordStyleToExcel(TreeNode node, IList gridColumns, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            Syncfusion.XlsIO.IRange range;
            if (!excelExportingOptions.AllowIndentColumn)
                range = sheet[this.ExcelRowIndex, excelExportingOptions.ExcelStartColumnIndex, this.ExcelRowIndex, this.ExcelColumnIndex + gridColumns.Count - 1];
            else
                range = sheet[this.ExcelRowIndex, excelExportingOptions.ExcelStartColumnIndex + node.Level, this.ExcelRowIndex, this.ExcelColumnIndex + gridColumns.Count - 1];
            this.ExportRowStyle(range, excelExportingOptions.RecordCellStyle, node);
        }

        /// <summary>
        /// Applies the style by name, and only when it exists and is initialized, so a null from
        /// RaiseExportingHandler leaves the range unchanged.
        /// </summary>
        protected virtual void ExportRowStyle(Syncfusion.XlsIO.IRange excelRange, Syncfusion.XlsIO.IStyle style, TreeNode node = null)
        {
            if (style == null || !style.IsInitialized)
                return;
            excelRange.CellStyleName = style.Name;
        }

        /// <summary>
        /// Returns null when no exporting handler is set. A style named after the cell type that
        /// already exists in the workbook is reused without raising the event again. Otherwise the
        /// style is added and the event is raised. The style is returned only when the handler
        /// marks it handled, but it stays in the workbook either way.
        /// </summary>
        private Syncfusion.XlsIO.IStyle RaiseExportingHandler(SfTreeGrid treeGrid, Syncfusion.XlsIO.IWorksheet sheet, TreeGridExcelExportingOptions excelExportingOptions, TreeGridCellType exportCellType)
        {
            TreeGridExcelExportingEventHandler exportingEventHandler = excelExportingOptions.ExportingEventHandler;
            Syncfusion.XlsIO.IStyle excelStyle = null;
            if (exportingEventHandler != null)
            {
                if (sheet.Workbook.Styles.Contains("TreeGrid" + exportCellType.ToString() + "Style"))
                    excelStyle = sheet.Workbook.Styles["TreeGrid" + exportCellType.ToString() + "Style"];
                else
                {
                    excelStyle = sheet.Workbook.Styles.Add("TreeGrid" + exportCellType.ToString() + "Style");
                    TreeGridExcelExportingEventArgs eventArgs = new TreeGridExcelExportingEventArgs(sheet, exportCellType, excelStyle, treeGrid);
                    excelExportingOptions.ExportingEventHandler.Invoke(treeGrid, eventArgs);
                    if (!eventArgs.Handled)
                        return null;
                }
            }
            return excelStyle;
        }
    }
}
