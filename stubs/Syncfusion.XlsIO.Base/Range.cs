// Stand-in for Syncfusion.XlsIO's cell range: reads and writes the cells of its worksheet.
using System;
using System.Globalization;

namespace Syncfusion.XlsIO
{
    public class Range : IRange
    {
        protected readonly Worksheet m_Sheet;
        protected int m_Row;
        protected int m_Column;
        protected int m_LastRow;
        protected int m_LastColumn;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            m_Sheet = sheet;
            m_Row = row;
            m_Column = column;
            m_LastRow = lastRow;
            m_LastColumn = lastColumn;
        }

        public IWorksheet Worksheet
        {
            get { return m_Sheet; }
        }

        public int Row
        {
            get { return m_Row; }
        }

        public int Column
        {
            get { return m_Column; }
        }

        public int LastRow
        {
            get { return m_LastRow; }
        }

        public int LastColumn
        {
            get { return m_LastColumn; }
        }

        public string Text
        {
            get
            {
                CellData cell = m_Sheet.GetCell(m_Row, m_Column);
                return cell != null ? cell.GetText(m_Sheet.GetNumberFormat(cell)) : string.Empty;
            }
            set { ForEachCell(cell => cell.Value = value); }
        }

        public string Value
        {
            get
            {
                CellData cell = m_Sheet.GetCell(m_Row, m_Column);
                return cell != null ? Convert.ToString(cell.Value, CultureInfo.CurrentCulture) : string.Empty;
            }
            set
            {
                double number;
                object stored = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number)
                    ? number
                    : value;
                ForEachCell(cell => cell.Value = stored);
            }
        }

        public IStyle CellStyle
        {
            get { return new RangeStyle(this); }
        }

        public string CellStyleName
        {
            get
            {
                CellData cell = m_Sheet.GetCell(m_Row, m_Column);
                return cell != null ? cell.StyleName : null;
            }
            set { ForEachCell(cell => cell.StyleName = value); }
        }

        public ExcelVAlign VerticalAlignment
        {
            get
            {
                CellData cell = m_Sheet.GetCell(m_Row, m_Column);
                return cell != null ? cell.VerticalAlignment : default(ExcelVAlign);
            }
            set { ForEachCell(cell => cell.VerticalAlignment = value); }
        }

        public ExcelHAlign HorizontalAlignment
        {
            get
            {
                CellData cell = m_Sheet.GetCell(m_Row, m_Column);
                return cell != null ? cell.HorizontalAlignment : default(ExcelHAlign);
            }
            set { ForEachCell(cell => cell.HorizontalAlignment = value); }
        }

        public bool IsMerged
        {
            get { return m_Sheet.FindMerge(m_Row, m_Column) != null; }
        }

        public IRange MergeArea
        {
            get { return m_Sheet.FindMerge(m_Row, m_Column); }
        }

        public IRange this[int row, int column]
        {
            get { return new Range(m_Sheet, row, column, row, column); }
        }

        public IRange this[int row, int column, int lastRow, int lastColumn]
        {
            get { return new Range(m_Sheet, row, column, lastRow, lastColumn); }
        }

        /// <summary>
        /// Merges the block into one cell; a single cell stays as it is.
        /// </summary>
        public void Merge()
        {
            if (m_Row != m_LastRow || m_Column != m_LastColumn)
                m_Sheet.AddMerge(new Range(m_Sheet, m_Row, m_Column, m_LastRow, m_LastColumn));
        }

        public void Group(ExcelGroupBy groupBy)
        {
            for (int row = m_Row; row <= m_LastRow; row++)
                m_Sheet.RowOutlineLevels[row] = m_Sheet.GetRowOutlineLevel(row) + 1;
        }

        public void CollapseGroup(ExcelGroupBy groupBy)
        {
            for (int row = m_Row; row <= m_LastRow; row++)
                m_Sheet.CollapsedRows.Add(row);
        }

        internal void ForEachCell(Action<CellData> action)
        {
            for (int row = m_Row; row <= m_LastRow; row++)
            {
                for (int column = m_Column; column <= m_LastColumn; column++)
                    action(m_Sheet.GetOrCreateCell(row, column));
            }
        }

        internal CellData FirstCell
        {
            get { return m_Sheet.GetCell(m_Row, m_Column); }
        }
    }
}
