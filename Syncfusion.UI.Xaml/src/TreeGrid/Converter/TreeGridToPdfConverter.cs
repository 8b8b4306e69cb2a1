/*
 * Turns an SfTreeGrid into a PDF table. ExportToPdf builds the table with ExportToPdfGrid, lets an
 * optional handler add page headers and footers, then draws the table on the first page.
 * ExportToPdfGrid fills in the column list, then creates the PDF columns, then the header rows,
 * then one row per tree node in depth-first order. When AllowIndentColumn is set, narrow indent
 * columns come first, and each row's first value is moved left to its node's depth. The maxlevel
 * and PropertyAccessProvider fields are set during an export and read by the later steps, so the
 * steps must run in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.TreeGrid;
using System;
using System.Linq;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents SfTreeGrid to PdfDocument converter
    /// </summary>
    public class TreeGridToPdfConverter
    {
        /// <summary>
        /// Deepest tree level found by GetMaxLevel, which is also the number of indent columns
        /// placed before the data columns. Only GetMaxLevel raises it, and it never lowers it.
        /// </summary>
        private int maxlevel = 0;
        /// <summary>
        /// PDF column where the header and stacked-header rows begin. Its cell gets ColumnSpan =
        /// index + 1, so when indent columns come first it reaches across them to the first data
        /// column.
        /// </summary>
        int startColIndex;
        /// <summary>
        /// Set in ExportToPdfGrid and used by ExportCellToPdf to read cell values, so cell export
        /// depends on ExportToPdfGrid having run first.
        /// </summary>
        protected IPropertyAccessProvider PropertyAccessProvider;


        /// <summary>
        /// Creates PdfDocument, and exports SfTreeGrid content to PdfDocument
        /// </summary>
        /// <param name="treeGrid">SfTreeGrid to export</param>
        /// <param name="pdfExportingOptions">Options used in export</param>
        /// <returns>Exported document</returns>
        public virtual PdfDocument ExportToPdf(SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            PdfDocument document = new PdfDocument();
            PdfPage page = document.Pages.Add();

            // The table is built before the header/footer handler runs. The handler gets the page
            // and the document template.
            PdfGrid pdfGrid = ExportToPdfGrid(treeGrid, pdfExportingOptions);

            TreeGridPdfHeaderFooterEventHandler pageHeaderFooterEventHandler = pdfExportingOptions.PageHeaderFooterEventHandler;
            if (pageHeaderFooterEventHandler != null)
            {
                TreeGridPdfHeaderFooterEventArgs pdfHeaderFooterEventArgs = new TreeGridPdfHeaderFooterEventArgs(treeGrid, page, document.Template);
                pageHeaderFooterEventHandler(document, pdfHeaderFooterEventArgs);
            }
            // Drawing comes after the handler, so anything the handler put on the page or template
            // is already there when the grid is laid out from the page origin.
            pdfGrid.Draw(page, new PointF(), pdfExportingOptions.PdfGridLayoutFormat);
            return document;
        }

        /// <summary>
        /// Walks the whole tree and loads the child nodes of each parent. For a parent at level L,
        /// maxlevel becomes at least L + 1. Example: root (0) → child (1) → leaf (2) gives maxlevel
        /// 2, the level of the deepest node. Leaves change nothing.
        /// </summary>
        protected virtual void GetMaxLevel(TreeNodes nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.HasChildNodes)
                {
                    node.PopulateChildNodes();
                    if (maxlevel < node.Level + 1)
                        maxlevel = node.Level + 1;
                    GetMaxLevel(node.ChildNodes);
                }
            }
        }

        /// <summary>
        /// Creates PdfGrid and exports SfTreeGrid content to it
        /// </summary>
        /// <param name="treeGrid">SfTreeGrid to export</param>
        /// <param name="pdfExportingOptions">Options used in export</param>
        /// <returns>Grid with content exported from SfTreeGrid</returns>
        public virtual PdfGrid ExportToPdfGrid(SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            var pdfGrid = new PdfGrid();
            PropertyAccessProvider = treeGrid.View.GetPropertyAccessProvider();
            // This flag goes on the options' style object, which is assigned to the grid just
            // below. Columns wider than the page then overflow sideways instead of being fitted
            // into one page width.
            if (!pdfExportingOptions.FitAllColumnsInOnePage)
                pdfExportingOptions.PdfGridStyle.AllowHorizontalOverflow = true;
            if (pdfExportingOptions.PdfGridStyle != null)
            {
                pdfGrid.Style = pdfExportingOptions.PdfGridStyle;
            }
            TreeNodes nodes = treeGrid.View.Nodes.RootNodes;
            // Columns is rebuilt on every export from the grid's columns, in grid order, minus any
            // excluded mapping names. Later steps index cells by their place in this list.
            pdfExportingOptions.Columns = treeGrid.Columns
                .Where(column => !pdfExportingOptions.ExcludeColumns.Contains(column.MappingName))
                .Select(column => column.MappingName).ToList();
            // If every column is excluded, the result is an empty grid with no columns, headers or
            // rows.
            if (pdfExportingOptions.Columns.Count <= 0)
                return pdfGrid;
            if (pdfExportingOptions.RepeatHeaders)
                pdfGrid.RepeatHeader = true;
            // ExportStackedHeaderToPdf reads RowIndex as the header row it is filling, and
            // ExportHeadersToPdf advances it. It must start at 0 for each export.
            pdfExportingOptions.RowIndex = 0;
            // Columns must exist before header and node rows are added, because each row gets one
            // cell per column.
            CreateColumnsForPdfGrid(treeGrid,nodes, pdfGrid, pdfExportingOptions);
            ExportHeadersToPdf(treeGrid, pdfGrid, pdfExportingOptions);
            ExportNodesToPdf(treeGrid, nodes, pdfGrid, pdfExportingOptions);
            return pdfGrid;
        }

        void CreateColumnsForPdfGrid(SfTreeGrid treeGrid, TreeNodes nodes, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Example: with 3 exported columns and a maxlevel of 2, this adds 5 columns. Columns
            // 0–1 are 14 wide indent columns, and the data goes in columns 2–4.
            if (pdfExportingOptions.AllowIndentColumn)
            {
                GetMaxLevel(nodes);
                pdfGrid.Columns.Add(pdfExportingOptions.Columns.Count + maxlevel);
                for (int i = 0; i < maxlevel; i++)
                    pdfGrid.Columns[i].Width = 14;
            }
            else
                pdfGrid.Columns.Add(pdfExportingOptions.Columns.Count);
            // Grid widths are copied only when neither automatic widths nor fit-to-one-page is
            // requested. Otherwise the PDF library sizes the columns.
            if (!pdfExportingOptions.AutoColumnWidth && !pdfExportingOptions.FitAllColumnsInOnePage)
                SetColumnWidth(treeGrid, pdfGrid, pdfExportingOptions);
        }

        /// <summary>
        /// It exports Indent  columns to PDF.
        /// </summary>
        void ExportIndentColumns(TreeNode node, PdfGridRow row, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Spans from the node's own level through the first data column, at maxlevel. Both
            // branches give maxlevel - Level + 1. Example: with maxlevel 2, a level-1 node's cell
            // 1 spans columns 1–2, and a level-0 node's cell 0 spans columns 0–2.
            if (node.Level > 0)
                row.Cells[node.Level].ColumnSpan = maxlevel - node.Level + 1;
            else
                row.Cells[node.Level].ColumnSpan = maxlevel + 1;
            if (pdfExportingOptions.RecordCellStyle != null)
                row.Cells[node.Level].Style = pdfExportingOptions.RecordCellStyle;
            // The first column's value is moved into the spanning cell, so the text starts at the
            // node's depth and the tree shows as indented.
            row.Cells[node.Level].Value = row.Cells[maxlevel].Value;
        }

        /// <summary>
        /// Exports grid's row height to PDF row height
        /// </summary>
        /// <param name="treeGrid">Tree grid, that determines height</param>
        /// <param name="row">PDF row that's declared height will be changed</param>
        protected virtual void ExportRowHeight(SfTreeGrid treeGrid, PdfGridRow row, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Converts grid pixels to PDF row height. Example: RowHeight 24 gives about 17.1.
            // Header rows use 1.38 instead.
            if (!pdfExportingOptions.AutoRowHeight)
                row.Height = (float)(treeGrid.RowHeight / 1.4);
        }

        /// <summary>
        /// Sets width to the given <see cref="PdfGrid"/> instance columns
        /// </summary>
        /// <param name="treeGrid">treeGrid which width sets to the <see cref="PdfGrid"/> column</param>
        /// <param name="pdfGrid">The pdf Grid with columns of given width</param>
        protected virtual void SetColumnWidth(SfTreeGrid treeGrid, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Width assignment starts after the indent columns, whose width of 14 is already set.
            int index = pdfExportingOptions.AllowIndentColumn ? maxlevel : 0;
            foreach (var column in pdfExportingOptions.Columns)
            {
                // A column whose ActualWidth is NaN keeps its PDF default width. The index still
                // advances, so later columns stay aligned.
                if (!double.IsNaN(treeGrid.Columns[column].ActualWidth))
                {
                    // Example: an ActualWidth of 150 becomes a PDF width of 100.
                    float actualWidth = (float)(treeGrid.Columns[column].ActualWidth / 1.5);
                    pdfGrid.Columns[index].Width = actualWidth;
                }
                index++;
            }
        }

        /// <summary>
        /// Exports collection of nodes into given <see cref="PdfGrid"/>
        /// </summary>
        /// <param name="nodes">The collection of nodes that should be exported</param>
        /// <param name="pdfGrid"><see cref="PdfGrid"/> that will be export the given <see cref="TreeNodes"/></param>
        protected virtual void ExportNodesToPdf(SfTreeGrid treeGrid, TreeNodes nodes, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Writes rows depth-first: each node's row comes straight before the rows of all its
            // descendants. Children are populated first, so parents with unloaded children are
            // still exported in full.
            for (int count = 0; count < nodes.Count; count++)
            {
                TreeNode node = nodes[count];
                if (node.HasChildNodes)
                    node.PopulateChildNodes();
                ExportNodeToPdf(treeGrid, node, pdfGrid, pdfExportingOptions);
                if (node.HasChildNodes)
                    ExportNodesToPdf(treeGrid,node.ChildNodes, pdfGrid, pdfExportingOptions);

            }
        }

        /// <summary>
        /// Exports <see cref="TreeNode"/> to the pdf grid 
        /// </summary>
        /// <param name="node">The <see cref="TreeNode"/> that needed to be exported.</param>
        /// <param name="pdfGrid">The <see cref="PdfGrid"/> which help to export the <paramref name="node"/>.</param>
        protected void ExportNodeToPdf(SfTreeGrid treeGrid, TreeNode node, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            List<string> columns = pdfExportingOptions.Columns;
            PdfGridRow pdfGridRow = pdfGrid.Rows.Add();
            int index;
            ExportRowHeight(treeGrid, pdfGridRow, pdfExportingOptions);
            if (pdfExportingOptions.AllowIndentColumn)
            {
                // A level-0 row has no leading gap. For deeper rows, cell 0 spans the indent
                // columns above the node's depth, with invisible borders, to leave a blank indent.
                // Example: a level-2 node's cell 0 spans columns 0–1.
                if (node.Level != 0)
                {
                    pdfGridRow.Cells[0].Style.Borders.All = new PdfPen(PdfBrushes.Transparent);
                    pdfGridRow.Cells[0].ColumnSpan = node.Level;
                }
                // Data cells always start at maxlevel. ExportIndentColumns afterwards moves the
                // first value left to the node's level.
                index = maxlevel;
            }
            else
                index = 0;
            foreach (string column in columns)
            {
                TreeGridColumn gridColumn = treeGrid.Columns[column];
                PdfGridCell pdfGridCell = pdfGridRow.Cells[index];
                ExportCellToPdf(treeGrid,node, gridColumn, pdfGridCell, pdfExportingOptions);
                index++;
            }

            if (pdfExportingOptions.AllowIndentColumn)            
                ExportIndentColumns(node, pdfGridRow, pdfGrid, pdfExportingOptions);        
        }

        /// <summary>
        /// Export cell into PDF table's cell
        /// </summary>
        /// <param name="node">SfTreeGrid's node as a source</param>
        /// <param name="column">SfTreeGrid's column as a source</param>
        /// <param name="pdfGridCell">PDF cell as a desctination</param>
        protected void ExportCellToPdf(SfTreeGrid treeGrid,TreeNode node, TreeGridColumn column, PdfGridCell pdfGridCell, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // The shared record style is set before the handler runs, so a cell the handler marks
            // as handled still keeps it.
            if (pdfExportingOptions.RecordCellStyle != null)
                pdfGridCell.Style = pdfExportingOptions.RecordCellStyle;
            object exportCellValue = null;
            // ExportFormat chooses between the column's formatted display value and the raw
            // property value.
            if (pdfExportingOptions.ExportFormat)
                exportCellValue = PropertyAccessProvider.GetFormattedValue(node.Item, column.MappingName);
            else
                exportCellValue = PropertyAccessProvider.GetValue(node.Item, column.MappingName);

            TreeGridCellPdfExportingEventHandler cellsExportingEventHandler =
                pdfExportingOptions.CellsExportingEventHandler;
            TreeGridCellPdfExportingEventArgs args = null; 
            if (cellsExportingEventHandler != null)
            {
                args = new TreeGridCellPdfExportingEventArgs(treeGrid,pdfGridCell, TreeGridCellType.RecordCell, exportCellValue, column.MappingName);
                cellsExportingEventHandler(treeGrid,args);
                // A handled cell keeps whatever the handler wrote. Otherwise the handler's
                // CellValue replaces the read value.
                if (args.Handled)
                    return;
                exportCellValue = args.CellValue;
            }
            bool IsHyperLinkColumn = column is TreeGridHyperlinkColumn;

            // Plain text is written when the column is not a hyperlink column or hyperlink export
            // is off. A null value becomes an empty string.
            if (!IsHyperLinkColumn || !pdfExportingOptions.CanExportHyperLink)
            {
                pdfGridCell.Value = exportCellValue != null ? exportCellValue.ToString() : string.Empty;
                return;
            }

            PdfTextWebLink link = new PdfTextWebLink();
            var exportCell = exportCellValue;


            // When display and value bindings use different paths, the link text is the exported
            // value and the URL is the formatted value read by MappingName. When the paths match,
            // the same text serves as both.
            if ((column.DisplayBinding as System.Windows.Data.Binding).Path !=
                    (column.ValueBinding as System.Windows.Data.Binding).Path)
            {
                link.Text = exportCell != null ? exportCell.ToString() : string.Empty;
                var attributevalue = PropertyAccessProvider.GetFormattedValue(node.Item, column.MappingName);
                if (attributevalue != null)
                    link.Url = attributevalue.ToString();
            }

            else
            {
                link.Text = exportCell != null ? exportCell.ToString() : string.Empty;
                link.Url = exportCell != null ? exportCell.ToString() : string.Empty;
            }

            // The style is cloned, or created if missing, before the blue underline is applied.
            // Otherwise the shared RecordCellStyle would change for every record cell that uses
            // it.
            pdfGridCell.Style = pdfGridCell.Style == null ? new PdfGridCellStyle() : pdfGridCell.Style.Clone() as PdfGridCellStyle;
            pdfGridCell.Style.TextBrush = PdfBrushes.Blue;
            var font = new Font("Segoe UI", 9, FontStyle.Underline);
            pdfGridCell.Style.Font = new PdfTrueTypeFont(font);

           
                // The cell holds the link object, not a string, so the PDF renders it as a
                // clickable web link.
                pdfGridCell.Value = link;
        }

        /// <summary>
        /// Exports SfTreeGrid's StackedHeaderRow to PDF table's row
        /// </summary>
        /// <param name="treeGrid">SfTreeGrid for which export is done</param>
        /// <param name="pdfGrid">PDF table, where header row should be added</param>
        /// <param name="stackedHeaderRow">Represents a StackedHeaderRow cell</param>
        protected virtual void ExportStackedHeaderToPdf(SfTreeGrid treeGrid, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions, StackedHeaderRow stackedHeaderRow)
        {
            int right;
            int left;
            int headerSpan;
            int row;
            int index;

            // index is the first data column: maxlevel with indent columns, otherwise 0.
            if (pdfExportingOptions.AllowIndentColumn)
                index = maxlevel;
            else
                index = 0;
            // RowIndex is the header row that belongs to this stacked header row, advanced by
            // ExportHeadersToPdf after each call.
            row = pdfExportingOptions.RowIndex;
            PdfGridRow pdfGridRow = pdfGrid.Headers[row];
            if (startColIndex != index)
                pdfGrid.Headers[row].Cells[startColIndex].ColumnSpan = index + 1;
            if (pdfExportingOptions.StackedHeaderCellStyle != null)
            {
                pdfGridRow.ApplyStyle(pdfExportingOptions.StackedHeaderCellStyle);
            }
            foreach (StackedColumn stackedColumn in stackedHeaderRow.StackedColumns)
            {
                stackedHeaderRow.StackedColumns.IndexOf(stackedColumn);
                // Sorted grid column indexes under this stacked column. Indexes the helper reports
                // as intersecting other stacked columns in this row are removed.
                var childSequence = StackedHeadersHelper.GetChildSequence(treeGrid, stackedColumn, row);
                childSequence.Sort();
                childSequence = childSequence.Except(StackedHeadersHelper.IntersectedChildColumn(treeGrid, childSequence, stackedHeaderRow, stackedColumn)).ToList();
                // The first stacked row has no row above it. Lower rows keep only the indexes that
                // also pass the helper's check against the previous stacked row.
                if (row - 1 >= 0)
                {
                    var previousChildSequence = StackedHeadersHelper.CheckChildSequence(treeGrid, childSequence, treeGrid.StackedHeaderRows[row - 1], stackedColumn);
                    childSequence = previousChildSequence.Intersect(childSequence).ToList();
                }
                // Splits the sorted indexes into runs of consecutive numbers. Each index is keyed
                // by the last number of the consecutive run that starts at it. Example:
                // [2,3,4,7,8] gives the groups {2,3,4} and {7,8}, so one stacked column split by a
                // gap gets one PDF cell per run.
                foreach (var seq in childSequence
                    .GroupBy(num =>
                        (
                        from consecutive in childSequence
                        where consecutive >= num
                        orderby consecutive ascending
                        select consecutive).TakeWhile((candidate, index) => candidate == num + index)
                        .Last()).Select(seq => seq.OrderBy(num => num)))
                {
                    var seqList = seq.ToList();
                    // Grid indexes are moved into PDF column space by adding the resolver's offset
                    // for column 0 and the indent column count.
                    right = seqList.Max() + TreeGridIndexResolver.ResolveToScrollColumnIndex(treeGrid, 0) + maxlevel;
                    left = seqList.Min() + TreeGridIndexResolver.ResolveToScrollColumnIndex(treeGrid, 0) + maxlevel;
                    // A run that starts at the first data column is anchored at startColIndex, so
                    // it also covers the indent columns. The row-header branch below steps both
                    // ends back by one.
                    int startIndex = left == index ? startColIndex : left;
                    int endIndex = right;
                    if (treeGrid.ShowRowHeader)
                    {
                        startIndex = startIndex - 1 != index ? startIndex = startIndex - 1 : startIndex = startColIndex;
                        endIndex -= 1;
                    }
                    // Example: left 1, right 2 with no row header gives startIndex 1 and a span of
                    // 2.
                    headerSpan =endIndex - startIndex + 1;
                    if (pdfExportingOptions.ExcludeColumns.Count > 0)
                    {
                        int columncount = 0;
                        var colIndics = pdfExportingOptions.ExcludeColumns.Select(col =>
                                treeGrid.Columns.IndexOf(treeGrid.Columns[col]) +
                                TreeGridIndexResolver.ResolveToScrollColumnIndex(treeGrid, 0) + maxlevel);
                        if (startIndex > 0)
                        {
                            // Excluded columns have no PDF column, so the start moves left by the
                            // number of excluded indexes in [0, left), never below 0. Example: one
                            // excluded column at 0 moves a start of 2 to 1.
                            columncount = colIndics.Count(index => Enumerable.Range(0, left).Contains(index));
                            startIndex = (startIndex - columncount) <= 0 ? 0 : (startIndex - columncount);
                        }
                        if (startIndex != 0 && (startIndex - TreeGridIndexResolver.ResolveToScrollColumnIndex(treeGrid, 0)) <= 0)
                        {
                            startIndex = 0;
                            headerSpan = headerSpan + TreeGridIndexResolver.ResolveToScrollColumnIndex(treeGrid, 0);
                        }
                        // Excluded indexes in [left, right) shorten the span. The half-open range
                        // leaves out right itself.
                        columncount = colIndics.Count(index =>
                               Enumerable.Range(left, right - left).Contains(index));
                        headerSpan -= columncount;
                        if (left == index && headerSpan - left <= 0)
                        {
                            headerSpan = 0;
                        }
                    }
                    // A run whose span drops to zero or below, for example one made only of
                    // excluded columns, gets no cell.
                    if (headerSpan > 0)
                    {
                        var cell = pdfGridRow.Cells[startIndex];
                        // If the helper reports rows above with nothing covering this range, the
                        // caption goes that many rows higher and spans down to this row.
                        int count = StackedHeadersHelper.GetHeightIncrementationLimit(treeGrid, new CoveredCellInfo(left - maxlevel, right - maxlevel, 0, 0), row - 1);
                        if (count > 0)
                        {
                            cell = pdfGrid.Headers[row - count].Cells[startIndex];
                            cell.RowSpan = count + 1;
                        }
                        cell.ColumnSpan = headerSpan;
                        string cellValue = stackedColumn.HeaderText;
                        TreeGridCellPdfExportingEventHandler cellsExportingEventHandler =
                                pdfExportingOptions.CellsExportingEventHandler;
                        if (cellsExportingEventHandler != null)
                        {
                            TreeGridCellPdfExportingEventArgs args =
                                new TreeGridCellPdfExportingEventArgs(treeGrid, cell, TreeGridCellType.StackedHeaderCell, cellValue, string.Empty);
                            cellsExportingEventHandler(treeGrid, args);
                            // A handled stacked cell keeps its span but gets no caption from here.
                            // The loop moves on to the next run.
                            if (args.Handled)
                                continue;
                        }

                        cell.Value = cellValue != null ? cellValue.ToString() : string.Empty;

                    }
                }
            }
        }

        /// <summary>
        /// Exports headers for generated table using headers of SfTreeGrid
        /// </summary>
        /// <param name="treeGrid">SfTreeGrid with headers to be exported</param>
        /// <param name="pdfGrid">PdfGrid which headers should be exported into</param>
        protected virtual void ExportHeadersToPdf(SfTreeGrid treeGrid, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            List<string> columns = pdfExportingOptions.Columns;
            int noOfRows = 1;
            int index;
            if (pdfExportingOptions.AllowIndentColumn)
                index = maxlevel;
            else
                index = 0;
            int firstIndex = index;
            // One header row per grid stacked header row when they are exported, plus the row of
            // column captions, which is always last.
            if (pdfExportingOptions.ExportStackedHeaders && treeGrid.StackedHeaderRows.Count > 0)
                noOfRows =treeGrid.StackedHeaderRows.Count + 1;
            pdfGrid.Headers.Add(noOfRows);
            for (int rowIndex = 0; rowIndex < noOfRows; rowIndex++)
            {
                PdfGridRow pdfGridRow = pdfGrid.Headers[rowIndex];
                if (!pdfExportingOptions.AutoRowHeight)
                    pdfGridRow.Height = (float)(treeGrid.RowHeight / 1.38);
                if (pdfExportingOptions.ExportStackedHeaders && rowIndex < treeGrid.StackedHeaderRows.Count)
                {
                    ExportStackedHeaderToPdf(treeGrid, pdfGrid,pdfExportingOptions, treeGrid.StackedHeaderRows[rowIndex]);
                    // Stacked rows only fill their own row and advance RowIndex. The caption code
                    // below runs only for the last row.
                    pdfExportingOptions.RowIndex++;
                    continue;
                }
                else if (!pdfExportingOptions.ExportStackedHeaders && treeGrid.StackedHeaderRows.Count > 0)
                    pdfExportingOptions.RowIndex += treeGrid.StackedHeaderRows.Count;
                // As in the stacked rows, the start cell spans the indent columns plus the first
                // data column.
                if (startColIndex != index)
                    pdfGrid.Headers[rowIndex].Cells[startColIndex].ColumnSpan = index + 1;
                // Style for the whole row. Each caption cell's own style is also set to
                // HeaderCellStyle below, even when it is null.
                if (pdfExportingOptions.HeaderCellStyle != null)
                    pdfGridRow.ApplyStyle(pdfExportingOptions.HeaderCellStyle);
                foreach (string columnmap in columns)
                {
                    TreeGridColumn column = treeGrid.Columns[columnmap];
                    // index equals firstIndex only on the first pass, so the first caption goes in
                    // the spanning start cell and later captions go at their own index.
                    int columnIndex = index == firstIndex ? startColIndex : index;
                    PdfGridCell pdfGridCell = pdfGrid.Headers[rowIndex].Cells[columnIndex];
                   
                    if (pdfExportingOptions.ExportStackedHeaders && treeGrid.StackedHeaderRows.Count > 0)
                    {
                        // When stacked rows above leave this column uncovered, the caption moves
                        // count rows up and spans down. The first caption also keeps its span over
                        // the indent columns.
                        int actualColumnIndex = treeGrid.Columns.IndexOf(column) + TreeGridIndexResolver.ResolveToScrollColumnIndex(treeGrid, 0);
                        int count = StackedHeadersHelper.GetHeightIncrementationLimit(treeGrid, new CoveredCellInfo(actualColumnIndex, actualColumnIndex, 0, 0), rowIndex - 1);
                        if (count > 0)
                       { 
                            pdfGridCell = pdfGrid.Headers[rowIndex - count].Cells[columnIndex];
                            pdfGridCell.RowSpan = count + 1;
                            if (index == firstIndex)
                                pdfGridCell.ColumnSpan = index + 1;
                        }
                    }
                    pdfGridCell.Style = pdfExportingOptions.HeaderCellStyle;

                    // A missing HeaderText falls back to the column's MappingName.
                    string cellValue = column.HeaderText ?? column.MappingName;
                    TreeGridCellPdfExportingEventHandler cellsExportingEventHandler =
                        pdfExportingOptions.CellsExportingEventHandler;
                    if (cellsExportingEventHandler != null)
                    {
                        TreeGridCellPdfExportingEventArgs args =
                            new TreeGridCellPdfExportingEventArgs(treeGrid, pdfGridCell, TreeGridCellType.HeaderCell, cellValue, column.MappingName);
                        cellsExportingEventHandler(treeGrid, args);
                        cellValue = args.CellValue.ToString();
                        if (args.Handled)
                        {
                            // The handler filled this cell; the next caption still goes to the next column.
                            index++;
                            continue;
                        }
                    }
                    // The caption is the handler's CellValue when a handler ran; index then
                    // advances to the next PDF column.
                    pdfGridCell.Value = cellValue != null ? cellValue : string.Empty;
                    index++;
                }
            }
        }
    }
}
