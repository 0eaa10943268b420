// Stand-in for Microsoft Excel: a range of cells, over a ClosedXML range, implementing the
// program's own Range and Interior interfaces.
using System;
using System.Collections;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class RangeClass : Range
    {
        private readonly IXLRange m_xlRange;

        public RangeClass(IXLRange xlRange)
        {
            m_xlRange = xlRange;
        }

        /// <summary>
        /// The cell at [row, column] counted from this range's top-left cell; the column is a
        /// number or letters ("A" is the range's first column).
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get { return cellAt(RowIndex, ColumnIndex); }
            set { cellAt(RowIndex, ColumnIndex).Value = value; }
        }

        private RangeClass cellAt(object RowIndex, object ColumnIndex)
        {
            int column = ColumnIndex is string letters
                ? XLHelper.GetColumnNumberFromLetter(letters)
                : Convert.ToInt32(ColumnIndex);
            return new RangeClass(m_xlRange.Cell(Convert.ToInt32(RowIndex), column).AsRange());
        }

        /// <summary>
        /// Numbers read back as double, text as the string written, a blank cell as null.
        /// </summary>
        public dynamic Value
        {
            get
            {
                XLCellValue cellValue = m_xlRange.FirstCell().Value;
                switch (cellValue.Type)
                {
                    case XLDataType.Blank: return null;
                    case XLDataType.Boolean: return cellValue.GetBoolean();
                    case XLDataType.Number: return cellValue.GetNumber();
                    case XLDataType.Text: return cellValue.GetText();
                    case XLDataType.DateTime: return cellValue.GetDateTime();
                    default: return cellValue.ToString();
                }
            }
            set { m_xlRange.Value = XLCellValue.FromObject(value); }
        }

        public dynamic Value2
        {
            get { return Value; }
            set { Value = value; }
        }

        // Excel resolves late-bound names without regard to case, so ".value" reaches Value.
        public dynamic value
        {
            get { return Value; }
            set { Value = value; }
        }

        public object get_Value(object RangeValueDataType)
        {
            return Value;
        }

        public void set_Value(object RangeValueDataType, object p1)
        {
            Value = p1;
        }

        public object Formula
        {
            get
            {
                IXLCell cell = m_xlRange.FirstCell();
                return cell.HasFormula ? "=" + cell.FormulaA1 : Convert.ToString(Value);
            }
            set { Value = value; }
        }

        public Range Cells => this;

        // One cell a column, so its Count is the number of columns.
        public Range Columns => new RangeClass(m_xlRange.FirstRow().AsRange());

        public int Count => m_xlRange.RowCount() * m_xlRange.ColumnCount();

        public int Row => m_xlRange.RangeAddress.FirstAddress.RowNumber;

        public Interior Interior => new InteriorClass(m_xlRange);

        /// <summary>
        /// Excel scrolls its window to the range; there is no window here.
        /// </summary>
        public object Show()
        {
            return true;
        }

        /// <summary>
        /// Only xlCellTypeLastCell: the cell at the last used row and last used column, A1 on an
        /// empty sheet.
        /// </summary>
        public Range SpecialCells(XlCellType Type, object Value)
        {
            IXLWorksheet xlWorksheet = m_xlRange.Worksheet;
            IXLRow lastRow = xlWorksheet.LastRowUsed();
            IXLColumn lastColumn = xlWorksheet.LastColumnUsed();
            return new RangeClass(xlWorksheet.Cell(lastRow?.RowNumber() ?? 1, lastColumn?.ColumnNumber() ?? 1).AsRange());
        }

        /// <summary>
        /// Inserts as many cells as the range holds above it, shifting it and the cells under it
        /// down (xlShiftDown, the only shift the program uses).
        /// </summary>
        public object Insert(object Shift, object CopyOrigin)
        {
            m_xlRange.InsertRowsAbove(m_xlRange.RowCount());
            return true;
        }

        /// <summary>
        /// Copies values, formulas and formats to the range whose top-left cell is Destination's.
        /// </summary>
        public object Copy(object Destination)
        {
            ((RangeClass)Destination).m_xlRange.FirstCell().CopyFrom(m_xlRange);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (IXLCell cell in m_xlRange.Cells())
            {
                yield return new RangeClass(cell.AsRange());
            }
        }
    }

    public class InteriorClass : Interior
    {
        private readonly IXLRange m_xlRange;

        public InteriorClass(IXLRange xlRange)
        {
            m_xlRange = xlRange;
        }

        /// <summary>
        /// The fill as an XlRgbColor value (BGR); a cell with no fill reads as white.
        /// </summary>
        public object Color
        {
            get
            {
                IXLFill fill = m_xlRange.FirstCell().Style.Fill;
                if (fill.PatternType == XLFillPatternValues.None)
                    { return (double)XlRgbColor.rgbWhite; }
                System.Drawing.Color rgb = fill.BackgroundColor.Color;
                return (double)(rgb.R | rgb.G << 8 | rgb.B << 16);
            }
            set
            {
                int bgr = Convert.ToInt32(value);
                m_xlRange.Style.Fill.BackgroundColor = XLColor.FromArgb(bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
            }
        }
    }
}
